/*
 * Formats a bool with the invariant culture, giving "True" or "False".
 */
using System.Globalization;

namespace ElvoRio
{
    public static class ExtensionBool
    {
        public static string ToStringInvariant(this bool value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
