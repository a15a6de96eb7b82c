/*
 * Holds shared character lists for whitespace, line breaks and folder separators, plus a
 * string-append helper. The three readonly arrays are the source data. Each ...Set property and
 * each combined-array property builds a new collection from them on every access. A caller that
 * changes a returned set or combined array leaves the shared arrays untouched, but a caller
 * reading these in a loop pays for a new allocation each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElvoRio
{
    // ####################################################

    public static class BFStrings
    {
        // ################################################

        public static readonly char[] LineBreakChars = { '\n', '\v', '\f', '\r', (char)0x2028, (char)0x2029 };

        public static HashSet<char> LineBreakCharsSet => new HashSet<char>(LineBreakChars);

        public static readonly char[] WhitespaceChars =
        {
            '\t', '\v', '\f', (char)0x20, (char)0x85, (char)0xA0, (char)0x1680, (char)0x2000, (char)0x2001, (char)0x2002, (char)0x2003, (char)0x2004, (char)0x2005, (char)0x2006, (char)0x2007, (char)0x2008,
            (char)0x2009, (char)0x200A, (char)0x200B, (char)0x3000, (char)0xFEFF
        };

        public static HashSet<char> WhitespaceCharsSet => new HashSet<char>(WhitespaceChars);

        public static readonly char[] FolderSeparatorChars = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        public static HashSet<char> FolderSeparatorCharsSet => new HashSet<char>(FolderSeparatorChars);

        // ################################################

        public static char[] WhitespaceChars_and_LineBreakChars
        {
            // Whitespace entries come first, then line breaks; '\v' and '\f' are in both arrays,
            // so they appear twice in the result.
            get
            {
                var l = new List<char>();
                l.AddRange(WhitespaceChars);
                l.AddRange(LineBreakChars);
                return l.ToArray();
            }
        }

        // ################################################

        public static char[] WhitespaceChars_and_FolderSeparatorChars
        {
            get
            {
                var l = new List<char>();
                l.AddRange(WhitespaceChars);
                l.AddRange(FolderSeparatorChars);
                return l.ToArray();
            }
        }

        // ################################################

        [Obsolete("This is SLOW! Use the StringBuilder.AppendWithSeparator version of this instead.")]
        public static void AppendWithSeparator(ref string main, string separator, string value)
        {
            // Any null argument, or an empty value, leaves main unchanged. The separator goes in
            // only when main already has text, so main "" with value "b" gives "b", while main "a"
            // with separator "," and value "b" gives "a,b".
            if (main == null || separator == null || value == null)
                return;
            if (value.Length == 0)
                return;

            if (main.Length > 0)
                main += separator;
            main += value;
        }
    }
}
