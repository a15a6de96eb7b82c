namespace ElvoRio
{
    public static class ExtensionULong
    {
        public static string ToStringInvariant(this ulong value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The pattern shows at least one digit, so 0 gives "0".
        /// </summary>
        public static string ToStringInvariantWithCommas(this ulong value)
        {
            return value.ToString("###,###,###,###,###,##0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
