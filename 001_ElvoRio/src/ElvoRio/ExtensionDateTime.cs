/*
 * Formats a DateTime with the invariant culture, and tests it against the DateTime minimum and
 * maximum.
 */
using System;
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionDateTime
    {
        public static string ToStringInvariant(this DateTime value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static bool IsMinValue(this DateTime value)
        {
            // DateTime equality compares ticks only, so the Kind is ignored.
            return value == DateTime.MinValue;
        }

        public static bool IsMaxValue(this DateTime value)
        {
            return value == DateTime.MaxValue;
        }
    }
}
