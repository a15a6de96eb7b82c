/*
 * Formats ints in the invariant culture, with an optional thousands-separated form, and checks
 * whether an index falls inside an array or list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionInt
    {
        public static string ToStringInvariant(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToStringInvariant(this int? value)
        {
            // Null becomes an empty string.
            return value?.ToString(CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// Converts int to string with commas. If int equals 0 '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this int value)
        {
            return value.ToStringInvariantWithCommas("");
        }

        /// <summary>
        /// Converts int to string with commas. If int equals 0 '-' is returned.
        /// </summary>
        public static string ToStringInvariantWithCommas(this int value, string suffix)
        {
            if (value == 0)
            {
                return "-";
            }
            else
            {
                // 1234567 becomes "1,234,567" and -1234 becomes "-1,234". Zero, handled above,
                // returns "-" and drops the suffix.
                return value.ToString("###,###,###,###,###,##0", CultureInfo.InvariantCulture) + suffix;
            }
        }

        /// <summary>
        /// Valid indices run from 0 to Length - 1, so an empty or null array rejects every index.
        /// For a multi-dimensional array, Length counts all elements.
        /// </summary>
        public static bool IsIndexValidForArray(this int index, Array array)
        {
            if (array == null)
            {
                return false;
            }

            if (index >= 0 && index < array.Length)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same range rule against Count. It accepts any non-generic IList, including
        /// arrays and List&lt;T&gt;.
        /// </summary>
        public static bool IsIndexValidForList(this int index, IList list)
        {
            if (list == null)
            {
                return false;
            }

            if (index >= 0 && index < list.Count)
            {
                return true;
            }

            return false;
        }
    }
}
