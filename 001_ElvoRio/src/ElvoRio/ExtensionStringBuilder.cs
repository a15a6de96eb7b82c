/*
 * Adds chainable StringBuilder helpers for writing small HTML lines, trimming and scrubbing
 * whitespace, line breaks and tabs, stripping tags, and case-insensitive search and replace. Most
 * methods change the builder in place and return it, so calls can be chained. The whitespace and
 * line-break routines test characters against the sets in BFStrings. The three case-insensitive
 * methods share one character-by-character match that compares upper-invariant forms and backs up
 * after a partial match.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElvoRio
{
   public static class ExtensionStringBuilder
    {
        /// <summary>
        /// Null, empty or whitespace-only text leaves the builder untouched, so optional values can
        /// be appended without checking them first.
        /// </summary>
        public static StringBuilder AppendLineIfValue(this StringBuilder sb, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return sb;
            }
            return sb.AppendLine(text);
        }

        public static StringBuilder AppendLineDiv(this StringBuilder sb, string text = "")
        {
            return sb.AppendLine("<div>" + text + "</div>");
        }

        /// <summary>
        /// With title "Size" and text "10" the line written is "&lt;div&gt;&lt;b&gt;Size:&lt;/b&gt;
        /// 10&lt;/div&gt;".
        /// </summary>
        public static StringBuilder AppendLineDivWithTitle(this StringBuilder sb, string title, string text)
        {
            return sb.AppendLine("<div><b>" + title + ":</b> " + text + "</div>");
        }

        public static StringBuilder AppendLineDivWithStyle(this StringBuilder sb, string text, string cssStyle)
        {
            return sb.AppendLine("<div style=\"" + cssStyle + "\">" + text + "</div>");
        }

        public static StringBuilder AppendLineP(this StringBuilder sb, string text)
        {
            return sb.AppendLine("<p>" + text + "</p>");
        }

        public static StringBuilder AppendLineLI(this StringBuilder sb, string text)
        {
            return sb.AppendLine("<li>" + text + "</li>");
        }

        public static StringBuilder AppendLine(this StringBuilder sbMain, StringBuilder sb)
        {
            return sbMain.AppendLine(sb.ToString());
        }

        /// <summary>
        /// As an extension method this can be called on a null reference; null then gives an empty
        /// string rather than an exception.
        /// </summary>
        public static string ToStringTrimmed(this StringBuilder sb)
        {
            if (sb == null)
            {
                return "";
            }
            return sb.ToString().Trim();
        }

        public static string ToStringTrimmedEnd(this StringBuilder sb)
        {
            if (sb == null)
            {
                return "";
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Removes the whitespace at the start of every line. Example with '\n' as a line break and
        /// ' ' as whitespace: "  a\n  b" is first trimmed to "a\n  b", the scan stops at index 2,
        /// and the two spaces there are removed to give "a\nb".
        /// </summary>
        public static StringBuilder ScrubWhitespaceWithinBefore(this StringBuilder sb)
        {
            ScrubWhitespaceBefore(sb);
            int i = 0;
            while (true)
            {
                bool wasLineBreakFound = false;
                for (; i < sb.Length; i++)
                {
                    // Once a break is seen, the scan runs past any further line-break characters
                    // and stops on the first character of the next line, so a run of breaks counts
                    // as one boundary.
                    if (wasLineBreakFound)
                    {
                        if (!BFStrings.LineBreakCharsSet.Contains(sb[i]))
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (BFStrings.LineBreakCharsSet.Contains(sb[i]))
                        {
                            wasLineBreakFound = true;
                        }
                    }
                }
                if (!wasLineBreakFound)
                {
                    break;
                }
                // If the line breaks ran to the end, i equals Length and nothing is removed; the
                // next pass then finds no break and stops.
                while ((sb.Length > 0) && (sb.Length > i) && (BFStrings.WhitespaceCharsSet.Contains(sb[i])))
                {
                    sb.Remove(i, 1);
                }
            }
            return sb;
        }

        /// <summary>
        /// Mirror of ScrubWhitespaceWithinBefore: trims the end, then walks backwards and removes
        /// the whitespace just before each run of line breaks. Example: "a  \nb" stops at index 2
        /// and the two spaces go, giving "a\nb".
        /// </summary>
        public static StringBuilder ScrubWhitespaceWithinAfter(this StringBuilder sb)
        {
            ScrubWhitespaceAfter(sb);
            int i = (sb.Length - 1);
            while (true)
            {
                bool wasLineBreakFound = false;
                for (; i >= 0; i--)
                {
                    if (wasLineBreakFound)
                    {
                        if (!BFStrings.LineBreakCharsSet.Contains(sb[i]))
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (BFStrings.LineBreakCharsSet.Contains(sb[i]))
                        {
                            wasLineBreakFound = true;
                        }
                    }
                }
                if (!wasLineBreakFound)
                {
                    break;
                }
                // The i > 0 guard means whitespace at index 0 is never removed here. The earlier
                // trim has usually cleared it already. Each removal shifts the line break into i,
                // so i steps back to the character before it.
                while ((sb.Length > 0) && (i > 0) && (BFStrings.WhitespaceCharsSet.Contains(sb[i])))
                {
                    sb.Remove(i, 1);
                    i--;
                }
            }
            return sb;
        }

        public static StringBuilder ScrubWhitespaceBefore(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (BFStrings.WhitespaceCharsSet.Contains(sb[0])))
            {
                sb.Remove(0, 1);
            }
            return sb;
        }

        public static StringBuilder ScrubWhitespaceAfter(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (BFStrings.WhitespaceCharsSet.Contains(sb[sb.Length - 1])))
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb;
        }

        /// <summary>
        /// Removes every occurrence anywhere in the text, not just at the ends, with one Replace
        /// pass per character in BFStrings.WhitespaceChars.
        /// </summary>
        public static StringBuilder ScrubWhitespace(this StringBuilder sb)
        {
            foreach (var c in BFStrings.WhitespaceChars)
            {
                sb.Replace(c.ToString(), "");
            }
            return sb;
        }

        public static StringBuilder ScrubLineBreaksBefore(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (BFStrings.LineBreakCharsSet.Contains(sb[0])))
            {
                sb.Remove(0, 1);
            }
            return sb;
        }

        public static StringBuilder ScrubLineBreaksAfter(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (BFStrings.LineBreakCharsSet.Contains(sb[sb.Length - 1])))
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb;
        }

        public static StringBuilder ScrubLineBreaks(this StringBuilder sb)
        {
            foreach (var c in BFStrings.LineBreakChars)
            {
                sb.Replace(c.ToString(), "");
            }
            return sb;
        }

        public static StringBuilder ScrubTabsBefore(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (sb[0] == '\t'))
            {
                sb.Remove(0, 1);
            }
            return sb;
        }

        public static StringBuilder ScrubTabsAfter(this StringBuilder sb)
        {
            while ((sb.Length > 0) && (sb[sb.Length - 1] == '\t'))
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb;
        }

        public static StringBuilder ScrubTabs(this StringBuilder sb)
        {
            return sb.Replace("\t", "");
        }

        /// <summary>
        /// Drops everything between '&lt;' and '&gt;' and keeps the rest. Example: a&lt;b
        /// title="x&gt;y"&gt;c gives "ac", because the '&gt;' between the quotes does not end the
        /// tag.
        /// </summary>
        public static StringBuilder ScrubHtml(this StringBuilder stringBuilder, bool isIgnorningEmptyTags)
        {
            StringBuilder modifiedOutput = new StringBuilder();
            bool insideAngleBrackets = false;
            // Holds the quote character that opened an attribute value, or '\0' outside quotes;
            // while it is set, '<' and '>' do not open or close a tag.
            char insideQuotes = '\0';
            bool isCurrentTagEmpty = false;
            // The output is built separately from this snapshot and then swapped into the caller's
            // builder, so the same instance is returned.
            var strBuilder = stringBuilder.ToString();
            for (int i = 0; i < strBuilder.Length; i++)
            {
                char currChar = strBuilder[i];
                if (currChar.Equals('<'))
                {
                    if (insideQuotes.Equals('\0'))
                    {
                        insideAngleBrackets = true;
                        isCurrentTagEmpty = true;
                    }
                }
                else if (currChar.Equals('>'))
                {
                    if (insideQuotes.Equals('\0'))
                    {
                        // With isIgnorningEmptyTags set, a '<' followed directly by '>' is kept as
                        // a literal "<>" instead of being dropped like other tags.
                        if (insideAngleBrackets && isCurrentTagEmpty && isIgnorningEmptyTags)
                        {
                            modifiedOutput.Append("<>");
                        }
                        insideAngleBrackets = false;
                    }
                    isCurrentTagEmpty = false;
                }
                else
                {
                    isCurrentTagEmpty = false;
                    if (insideAngleBrackets)
                    {
                        if (insideQuotes.Equals('\0'))
                        {
                            if (currChar.Equals('"') || currChar.Equals('\''))
                            {
                                insideQuotes = currChar;
                            }
                        }
                        else
                        {
                            if (currChar.Equals(insideQuotes))
                            {
                                insideQuotes = '\0';
                            }
                        }
                    }
                    else
                    {
                        modifiedOutput.Append(currChar);
                    }
                }
            }
            return stringBuilder.Clear().Append(modifiedOutput);
        }

        /// <summary>
        /// Produces C# source that rebuilds the text line by line. Example: the line say "hi"
        /// becomes sb.AppendLine("say \"hi\"");
        /// </summary>
        public static string ConvertTextToStringBuilderCode(string text)
        {
            var lines = text.Split(new string[] { Environment.NewLine, "\r\n", "\n" }, StringSplitOptions.None);
            StringBuilder output = new StringBuilder();
            output.AppendLine("StringBuilder sb = new StringBuilder();");
            foreach (var line in lines)
            {
                // Backslashes are doubled before quotes are escaped; in the other order the
                // backslash added before each quote would be doubled as well.
                var escapedLine = line.Replace(@"\", @"\\").Replace("\"", "\\\"");
                if (escapedLine.Length == 0)
                {
                    // An empty line becomes a bare sb.AppendLine(); followed by a blank line in
                    // the generated code.
                    output.AppendLine("sb.AppendLine();");
                    output.AppendLine();
                }
                else
                {
                    output.AppendLine("sb.AppendLine(\"" + escapedLine + "\");");
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// The separator goes in only when the builder already has content, so appending "a" then
        /// "b" with ", " to an empty builder gives "a, b". A null separator or a null or empty
        /// value changes nothing.
        /// </summary>
        public static void AppendWithSeparator(this StringBuilder sb, string separator, string value)
        {
            if (separator == null) { return; }
            if (value == null) { return; }
            if (value.Length == 0) { return; }
            if (sb.Length > 0)
            {
                sb.Append(separator);
            }
            sb.Append(value);
        }

        public static string SubstringSafe(this StringBuilder sb, int startIndex, int count)
        {
            return ExtensionString.SubstringSafe(sb.ToString(), startIndex, count);
        }

        /// <summary>
        /// Returns the start of the first match at or after startIndex, or -1 for an empty search
        /// or a start outside the builder.
        /// </summary>
        public static int IndexOfOrdinalIgnoreCase(this StringBuilder sb, string search, int startIndex)
        {
            if ((search == null) || (search.Length == 0))
            {
                return -1;
            }
            if ((startIndex < 0) || (startIndex >= sb.Length))
            {
                return -1;
            }
            int searchIndex = 0;
            for (int i = startIndex; i < sb.Length; i++)
            {
                if (!Char.ToUpperInvariant(sb[i]).Equals(Char.ToUpperInvariant(search[searchIndex])))
                {
                    // On a mismatch, i moves back to the start of the partial match and the loop's
                    // i++ retries one character later. Example: "ab" in "aab" fails at index 1,
                    // restarts at 1 and returns 1.
                    i -= searchIndex;
                    searchIndex = 0;
                    continue;
                }
                searchIndex++;
                if (searchIndex == search.Length)
                {
                    return (i - search.Length + 1);
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds a match that ends at or before startIndex by comparing the search string from its
        /// last character backwards, and returns where that match begins. Example: "ab" in "abab"
        /// from index 3 returns 2.
        /// </summary>
        public static int IndexOfBackwardsOrdinalIgnoreCase(this StringBuilder sb, string search, int startIndex)
        {
            if ((search == null) || (search.Length == 0))
            {
                return -1;
            }
            if ((startIndex < 0) || (startIndex >= sb.Length))
            {
                return -1;
            }
            int searchIndex = search.Length;
            for (int i = startIndex; i >= 0; i--)
            {
                if (!Char.ToUpperInvariant(sb[i]).Equals(Char.ToUpperInvariant(search[(searchIndex - 1)])))
                {
                    // Moves i forward by the characters already matched; the loop's i-- then
                    // retries one position left of the previous attempt's end.
                    i += (search.Length - searchIndex);
                    searchIndex = search.Length;
                    continue;
                }
                searchIndex -= 1;
                if (searchIndex == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Replaces every case-insensitive match in place. Scanning resumes after each inserted
        /// replacement, so replacement text containing the search string is not matched again.
        /// Example: "Cat cat" with "cat" to "dog" gives "dog dog".
        /// </summary>
        public static StringBuilder ReplaceOrdinalIgnoreCase(this StringBuilder sb, string search, string replace)
        {
            if ((search == null) || (search.Length == 0))
            {
                return sb;
            }
            if (replace == null)
            {
                return sb;
            }
            int searchIndex = 0;
            for (int i = 0; i < sb.Length; i++)
            {
                if (!Char.ToUpperInvariant(sb[i]).Equals(Char.ToUpperInvariant(search[searchIndex])))
                {
                    i -= searchIndex;
                    searchIndex = 0;
                    continue;
                }
                searchIndex++;
                if (searchIndex == search.Length)
                {
                    i = i - search.Length + 1;
                    sb.Remove(i, search.Length);
                    sb.Insert(i, replace);
                    // The loop's i++ moves i just past the replacement.
                    i = i + replace.Length - 1;
                    if (i >= sb.Length)
                    {
                        break;
                    }
                    searchIndex = 0;
                }
            }
            return sb;
        }

        /// <summary>
        /// Non-positive counts change nothing and counts at or past the length empty the builder.
        /// Example: "abcde" with 2 gives "abc".
        /// </summary>
        public static StringBuilder RemoveFromEnd(this StringBuilder sb, int count)
        {
            if (count <= 0)
            {
                return sb;
            }
            if (count >= sb.Length)
            {
                sb.Clear();
                return sb;
            }
            sb.Remove(sb.Length - count, count);
            return sb;
        }
    }
}
