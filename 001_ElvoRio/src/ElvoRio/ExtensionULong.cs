namespace ElvoRio
{
    public static class ExtensionULong
    {
        public static string ToStringInvariant(this ulong value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The pattern shows at least one digit, so 0 gives "0". Group separators follow the
        /// current culture.
        /// </summary>
        public static string ToStringInvariantWithCommas(this ulong value)
        {
            return value.ToString("###,###,###,###,###,##0");
        }
    }
}
