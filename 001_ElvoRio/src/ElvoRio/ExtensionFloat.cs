using System;
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionFloat
    {
        public static string ToStringInvariant(this float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this float to a string with commas.
        /// </summary>
        public static string ToStringInvariantWithCommas(this float value)
        {
            // Float precision limits the digits that are meaningful, whatever fraction
            // placeholders the format has.
            return value.ToString("###,###,###,###,###,##0.##################", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts this float to a string with commas. If this float is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this float value, int decimalPlaces)
        {
            return value.ToStringInvariantWithCommas(decimalPlaces, "");
        }

        /// <summary>
        /// Converts this float to a string with commas. If this float is zero '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this float value, int decimalPlaces, string suffix)
        {
            // Zero is shown as a dash; the result otherwise follows the double version.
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

            // The float widens to double for Math.Round, so a value like 0.1f may round
            // differently than it reads.
            return Math.Round(value, decimalPlaces).ToString("###,###,###,##0" + places, CultureInfo.InvariantCulture) + suffix;
        }
    }
}
