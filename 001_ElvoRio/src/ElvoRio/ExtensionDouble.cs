using System;
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionDouble
    {
        public static string ToStringInvariant(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this double to a string with commas.
        /// </summary>
        public static string ToStringInvariantWithCommas(this double value)
        {
            // Trailing fraction zeros are dropped.
            return value.ToString("###,###,###,###,###,##0.##################", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this double to a string with commas. If this double is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this double value, int decimalPlaces)
        {
            return value.ToStringInvariantWithCommas(decimalPlaces, "");
        }

        /// <summary>
        /// Converts this double to a string with commas. If this double is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this double value, int decimalPlaces, string suffix)
        {
            // Only exact zero becomes a dash; a value that rounds to zero is shown as 0.
            if (value == 0)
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

            // Math.Round on a double can be off by binary representation: 2.675 with 2 places can
            // give 2.67.
            return Math.Round(value, decimalPlaces).ToString("###,###,###,##0" + places, CultureInfo.InvariantCulture) + suffix;
        }
    }
}
