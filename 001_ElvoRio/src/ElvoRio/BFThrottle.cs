/*
 * Rate-limits calls: each IsAllowed call answers whether an action may run now. It counts calls in
 * one-second windows and can also require a minimum gap since the last allowed call. Two timers
 * carry the state between calls, one for the window and one for the gap. Each outcome is recorded
 * with BFMetrics.Add under a key built from Name.
 */
namespace ElvoRio
{
    public class BFThrottle
    {
        // ################################################

        public readonly string Name = "";

        public readonly int LimitPerSecond = 20;

        public readonly bool UseIntervalLimitAlso = true;

        // ################################################

        public readonly int LimitIntervalMS;

        // ################################################

        private readonly BFSafeTimer TimerThrottle = new BFSafeTimer();
        private readonly BFSafeTimer TimerInterval = new BFSafeTimer();

        private int CurrentPerSecond = 0;

        // ################################################

        public BFThrottle(string name, int limitPerSecond, bool useIntervalLimitAlso)
        {
            Name = name;

            LimitPerSecond = limitPerSecond;
            if (LimitPerSecond < 1)
                throw new System.Exception("LimitPerSecond must be higher than 0.");

            UseIntervalLimitAlso = useIntervalLimitAlso;

            // The gap is 60% of the even spacing: a limit of 20 gives 1000 / 20 * 0.6 = 30ms, and
            // a limit of 3 gives 333.33 * 0.6 = 200ms.
            LimitIntervalMS = (int)System.Math.Round(1000.0M / LimitPerSecond * 0.6M);
        }

        public override string ToString()
        {
            return Name + ", Limit: " + LimitPerSecond.ToStringInvariant() + ", Interval: " + LimitIntervalMS.ToStringInvariant() + "ms";
        }

        // ################################################

        public bool IsAllowed()
        {
            // ################################################

            if (UseIntervalLimitAlso && TimerInterval.IsUnderMS(LimitIntervalMS))
            {
                BFMetrics.Add("BFThrottle:" + Name + ":Prevented:Interval");
                return false;
            }

            // ################################################

            if (TimerThrottle.IsOverMS(1000))
            {
                CurrentPerSecond = 0;
                TimerThrottle.StartWithReset();
            }

            // The count rises before the check, so calls refused for count still use up the
            // window, while calls refused by the gap check above never reach this point.
            CurrentPerSecond++;
            if (CurrentPerSecond > LimitPerSecond)
            {
                BFMetrics.Add("BFThrottle:" + Name + ":Prevented:Count");
                return false;
            }

            // ################################################

            BFMetrics.Add("BFThrottle:" + Name + ":Allowed");
            // The gap timer restarts only on allowed calls, so the gap is measured from the last
            // success.
            if (UseIntervalLimitAlso)
                TimerInterval.StartWithReset();

            // ################################################

            return true;
        }

        // ################################################
    }
}
