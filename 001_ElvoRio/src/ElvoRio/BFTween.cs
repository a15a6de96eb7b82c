/*
 * Interpolates linearly from a start value to a target value, either by elapsed time against a
 * total time or, in Tween, by a fraction given directly. The Int and Byte versions go through the
 * decimal version and truncate the result. The colour version blends each channel on its own. Any
 * exception is logged and the target is returned.
 */
using System;
using System.Drawing;

namespace ElvoRio
{
    public static class BFTween
    {
        public static Color GetTweenValueColour(Color start, Color target, decimal timeCurrentMS, decimal timeMaxMS)
        {
            try
            {
                // A total of zero or less, or a current time at or past the total, goes straight
                // to the target, which also avoids dividing by zero.
                if (timeMaxMS <= 0 || timeCurrentMS >= timeMaxMS)
                    return target;
                var percent = timeCurrentMS / timeMaxMS;
                // Negative elapsed time clamps to 0, so the start value is returned.
                if (percent < 0M)
                    percent = 0M;
                if (percent >= 1M)
                    return target;
                // Each channel is blended and truncated; an alpha going from 0 to 255 at half time
                // gives 127.5, stored as 127.
                var ValueA = (int)(start.A + ((target.A - start.A) * percent));
                var ValueR = (int)(start.R + ((target.R - start.R) * percent));
                var ValueG = (int)(start.G + ((target.G - start.G) * percent));
                var ValueB = (int)(start.B + ((target.B - start.B) * percent));
                return Color.FromArgb(ValueA, ValueR, ValueG, ValueB);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFTween", "GetTweenValueColour", ex, nameof(GetTweenValueColour));
                return target;
            }
        }

        public static decimal GetTweenValueDecimal(decimal start, decimal target, decimal timeCurrentMS, decimal timeMaxMS)
        {
            try
            {
                if (timeMaxMS <= 0 || timeCurrentMS >= timeMaxMS)
                    return target;
                var percent = timeCurrentMS / timeMaxMS;
                if (percent < 0M)
                    percent = 0M;
                if (percent >= 1M)
                    return target;
                var v = target - start;
                // From 0 to 100 at 250 of 1000ms gives 0 + 100 * 0.25 = 25.
                return start + (v * percent);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFTween", "GetTweenValueDecimal", ex, nameof(GetTweenValueDecimal));
                return target;
            }
        }

        public static int GetTweenValueInt(int start, int target, decimal timeCurrentMS, decimal timeMaxMS)
        {
            try
            {
                return (int)GetTweenValueDecimal(start, target, timeCurrentMS, timeMaxMS);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFTween", "GetTweenValueInt", ex, nameof(GetTweenValueInt));
                return target;
            }
        }

        public static byte GetTweenValueByte(byte start, byte target, decimal timeCurrentMS, decimal timeMaxMS)
        {
            try
            {
                // The result lies between start and target, both within 0..255, so the truncating
                // cast stays in range.
                return (byte)GetTweenValueDecimal(start, target, timeCurrentMS, timeMaxMS);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFTween", "GetTweenValueByte", ex, nameof(GetTweenValueByte));
                return target;
            }
        }

        ////////////////////////////////////////////////////// Maths //////////////////////////////////////////////////////

        public static decimal Tween(decimal start, decimal target, decimal percent)
        {
            try
            {
                if (percent < 0M)
                    percent = 0M;
                // Unlike the time-based versions, this takes percent already computed; values of 1
                // or more give the target, and negative values give the start.
                if (percent >= 1M)
                    return target;
                return start + ((target - start) * percent);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFTween", "Tween", ex, nameof(Tween));
                return target;
            }
        }
    }
}
