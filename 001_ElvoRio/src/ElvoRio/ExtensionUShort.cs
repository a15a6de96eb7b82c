/*
 * Turns ushort values into culture-invariant text, plain digits or grouped with commas, whatever
 * the current thread culture.
 */
namespace ElvoRio
{
   public static class ExtensionUShort
    {
        public static string ToStringInvariant(this ushort value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The ushort maximum of 65535 gives "65,535".
        /// </summary>
        public static string ToStringInvariantWithCommas(this ushort value)
        {
            return value.ToString("###,###,###,###,###,##0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
