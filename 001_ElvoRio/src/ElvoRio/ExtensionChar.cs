/*
 * Formats a char as a one-character invariant string, and compares a char to a string ignoring
 * case.
 */
using System;
using System.Globalization;

namespace ElvoRio
{
    /// <summary>
    /// These Char extensions are safe.
    /// </summary>
    public static class ExtensionChar
    {
        public static string ToStringInvariant(this char value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Matches only when other is exactly one character equal to value ignoring case. 'a' with
        /// "A" is true, but 'a' with "ab" or null is false.
        /// </summary>
        public static bool EqualsOrdinalIgnoreCase(this char value, string other)
        {
            try
            {
                string v = value.ToStringInvariant();

                if (v == null || other == null)
                {
                    return false;
                }

                return v.Equals(other, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return false;
            }
        }
    }
}
