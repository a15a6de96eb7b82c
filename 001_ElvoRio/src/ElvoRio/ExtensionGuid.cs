/*
 * Formats GUIDs as lowercase hyphenated text, with null nullable GUIDs giving an empty string. The
 * safe-JS variant passes that lowercase text to ConvertToAlphaNumericSafeJS.
 */
using System;

namespace ElvoRio
{
    public static class ExtensionGuid
    {
        public static string ToStringLowerInvariant(this Guid g)
        {
            return g.ToString().ToLowerInvariant();
        }

        public static string ToStringLowerInvariant(this Guid? g)
        {
            if (g == null)
            {
                return "";
            }
            else
            {
                return ((Guid)g).ToString().ToLowerInvariant();
            }
        }

        public static string ToStringSafeJS(this Guid g)
        {
            return g.ToString().ToLowerInvariant().ConvertToAlphaNumericSafeJS();
        }
    }
}
