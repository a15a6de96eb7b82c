/*
 * Wraps a millisecond timeout in which uint.MaxValue means no limit; Infinite returns a new
 * instance holding that value, and ToString prints "Infinite" for it instead of a number.
 */
namespace ElvoRio
{
    public class BFTimeoutMS
    {
        public readonly uint TimeoutMS;

        public bool IsTimeoutInfinite => TimeoutMS == uint.MaxValue;

        public static BFTimeoutMS Infinite => new BFTimeoutMS(uint.MaxValue);

        public BFTimeoutMS(uint timeoutMS)
        {
            TimeoutMS = timeoutMS;
        }

        public override string ToString()
        {
            if (IsTimeoutInfinite)
                return "Infinite";

            return TimeoutMS.ToStringInvariant() + "ms";
        }
    }
}
