/*
 * Formats uint values as culture-invariant text, plain or with comma grouping, and checks a uint
 * index against an array's or list's bounds.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
    public static class ExtensionUInt
    {
        public static string ToStringInvariant(this uint value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// For example, 1234567 becomes "1,234,567".
        /// </summary>
        public static string ToStringInvariantWithCommas(this uint value)
        {
            return value.ToString("###,###,###,###,###,##0", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool IsIndexValidForArray(this uint index, Array array)
        {
            if (array == null)
            {
                return false;
            }
            // A uint is never negative, so only the upper bound decides; a null array gives false.
            return ((index >= 0) && (index < (array.Length)));
        }

        public static bool IsIndexValidForList(this uint index, System.Collections.IList list)
        {
            if (list == null)
            {
                return false;
            }
            return ((index >= 0) && (index < (list.Count)));
        }
    }
}
