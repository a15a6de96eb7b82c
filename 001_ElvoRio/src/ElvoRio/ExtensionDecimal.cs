using System;
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionDecimal
    {
        public static string ToStringInvariant(this decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this decimal to a string with commas.
        /// </summary>
        public static string ToStringInvariantWithCommas(this decimal value)
        {
            // Trailing fraction zeros are dropped: 1234.50 becomes 1,234.5.
            return value.ToString("###,###,###,###,###,##0.##################", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this decimal to a string with commas. If this decimal is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this decimal value, int decimalPlaces)
        {
            return value.ToStringInvariantWithCommas(decimalPlaces, "");
        }

        /// <summary>
        /// Converts this decimal to a string with commas. If this decimal is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this decimal value, int decimalPlaces, string suffix)
        {
            // Zero is shown as a dash, which the overload without places never does.
            if (value == decimal.Zero)
            {
                return "-";
            }

            string places = "";

            for (int loop = 0; loop < decimalPlaces; loop++)
            {
                places += "#";
            }

            if (places.Length > 0)
            {
                places = "." + places;
            }

            // Round first, then the # placeholders drop trailing zeros: 1234.5 with 2 places
            // becomes 1,234.5. Math.Round uses banker's rounding, so 2.5 with 0 places becomes 2.
            return Math.Round(value, decimalPlaces).ToString("###,###,###,##0" + places, CultureInfo.InvariantCulture) + suffix;
        }
    }
}
