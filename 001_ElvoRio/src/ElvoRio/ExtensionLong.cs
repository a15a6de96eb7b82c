using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionLong
    {
        public static string ToStringInvariant(this long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts long to string with commas. If long equals 0 '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this long value)
        {
            return value.ToStringInvariantWithCommas("");
        }

        /// <summary>
        /// Converts long to string with commas. If long equals 0 '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this long value, string suffix)
        {
            // Zero is shown as a dash with no suffix.
            if (value == 0)
            {
                return "-";
            }
            else
            {
                return value.ToString("###,###,###,###,###,##0", CultureInfo.InvariantCulture) + suffix;
            }
        }
    }
}
