/*
 * Formats a byte as invariant decimal digits, e.g. 255 becomes "255".
 */
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionByte
    {
        public static string ToStringInvariant(this byte value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
