/*
 * Measures frames per second from AddFrame calls and turns the result into a speed factor against
 * a target rate. CalculateFPS runs on each frame and also from ToString. It only updates FPS once
 * at least five frames and 150ms have gathered. TimeScale then divides the target rate by the
 * measured rate.
 */
namespace ElvoRio
{
    public class BFTimeScaleFPS
    {
        // ################################################

        private decimal FrameCount;

        private decimal LastTimeMS;

        public decimal FPS { get; private set; } = 0;

        public decimal TimeScale
        {
            get
            {
                if (FPS <= 0)
                    return 1.0M;

                // The scale is clamped to 0.1..10. For example, a target of 60 at a measured 30
                // gives 2; at a measured 3 it would give 20 but returns 10.
                var scale = TargetFPS / FPS;

                if (scale < 0.1M)
                    scale = 0.1M;

                if (scale > 10.0M)
                    scale = 10.0M;

                return scale;
            }
        }

        public readonly decimal TargetFPS = 60.0M;

        // ################################################

        private readonly BFSafeTimer Timer = new BFSafeTimer();

        // ################################################

        public BFTimeScaleFPS(decimal targetFPS)
        {
            TargetFPS = targetFPS;
            if (TargetFPS <= 1.0M)
                throw new System.Exception("TargetFPS is Invalid.");
        }

        // ################################################

        public void AddFrame()
        {
            FrameCount += 1.0M;
            CalculateFPS();
        }

        private void CalculateFPS()
        {
            try
            {
                if (FrameCount < 5M)
                    return;
                var t = (decimal)Timer.AgeMS;
                var delta = t - LastTimeMS;
                if (delta < 150)
                    return;
                var p = FPS;
                // Each new reading is averaged with the previous one: 10 frames over 200ms gives
                // 50, and with a previous value of 60 the stored FPS is 55. The first reading is
                // averaged with 0, so it is halved.
                FPS = FrameCount * (1000M / delta);
                FPS = (FPS + p) / 2M;
                LastTimeMS = t;
                FrameCount = 0M;
            }
            catch (System.Exception ex)
            {
                BFLog.Write("BFTimeScaleFPS", "CalculateFPS", ex, nameof(CalculateFPS));
            }
        }

        public override string ToString()
        {
            CalculateFPS();
            return FPS.ToString("###,##0.00") + " / " + TargetFPS.ToString("###,##0.00") + " [Scale: " + TimeScale.ToString("###,##0.0000") + "]";
        }
    }
}
