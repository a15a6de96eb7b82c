/*
 * Static helpers that detect, strip or add HTML markup in plain strings, keeping no state between
 * calls. RemoveHTML can first turn <br> tags into newlines and links into "text [href]" before
 * deleting every remaining tag, while FormatHTML goes the other way and turns newlines into <br/>.
 * Each method catches its own exceptions, logs them through BFLog and returns false or an empty
 * string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;


namespace ElvoRio
{
    public static class BFHTML
    {
        public static bool ContainsHTML(string value)
        {
            try
            {
                if (value == null)
                {
                    return (false);
                }
                // Cheap ordinal check, so strings without any "<" skip building and running the
                // regex.
                if (!value.ContainsOrdinalIgnoreCase("<"))
                {
                    return (false);
                }

                // A tag needs at least one character between the brackets, so "<>" does not count
                // but "a < b > c" does.
                Regex html = new Regex(@"<[^>]+>", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

                return (html.IsMatch(value));

            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return (false);
            }
        }

        public static bool ContainsBBCode(string value)
        {
            try
            {
                if (value == null)
                {
                    return (false);
                }
                // Matches "[" followed by one or more characters other than ">" and a later "]",
                // so both "[b]" and "see [1]" count.
                Regex html = new Regex(@"\[[^>]+\]", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

                return (html.IsMatch(value));

            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return (false);
            }
        }


        /// <summary>
        /// Steps run in a fixed order: trim, optional &lt;br&gt; replacement, optional link
        /// rewriting, removal of all tags, optional removal of stray angle brackets, final trim.
        /// Null input gives "".
        /// </summary>
        public static string RemoveHTML(string html, bool removeAngleBrackets, bool replaceBRWithNewLine, bool formatLinksWithSquareBrackets = false)
        {
            try
            {
                if (html == null)
                {
                    return ("");
                }

                html = html.Trim();

                //  <br > or <br />

                if (replaceBRWithNewLine)
                {
                    // String.Replace is case-sensitive, so "<BR>" is not turned into a newline
                    // here and is later deleted as an ordinary tag.
                    html = html.Replace("<br>", "\n");
                    html = html.Replace("<br/>", "\n");
                    html = html.Replace("<br >", "\n");
                    html = html.Replace("<br />", "\n");
                    html = html.Replace("<br  />", "\n");
                }

                if (formatLinksWithSquareBrackets)
                {
                    string sourceHtml = html;

                    try
                    {
                        // Each rewrite changes the string's length while match positions still
                        // refer to the unmodified string, so this running delta maps an original
                        // index onto the current one.
                        int offsetReplace = 0;

                        foreach (Match match in Regex.Matches(html, @"<a[^>]*?>(?<text>.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                        {
                            if (match != null)
                            {
                                html = html.Remove(match.Index + offsetReplace, match.Length);

                                html = html.Insert(match.Index + offsetReplace, match.Groups["text"].Value);

                                // Only a double-quoted href is appended. A missing or
                                // single-quoted value leaves just the link text.
                                int iHref = match.Value.IndexOfOrdinalIgnoreCase("href", 0);

                                if (iHref > 0)
                                {
                                    int hrefOpenQuote = match.Value.IndexOfOrdinalIgnoreCase("\"", iHref);

                                    if ((hrefOpenQuote > 0) && (hrefOpenQuote < (match.Value.Length - 1)))
                                    {
                                        int hrefCloseQuote = match.Value.IndexOfOrdinalIgnoreCase("\"", hrefOpenQuote + 1);

                                        if (hrefCloseQuote > 0)
                                        {
                                            string add = " [" + match.Value.Substring(hrefOpenQuote + 1, hrefCloseQuote - hrefOpenQuote - 1).Trim() + "]";

                                            // The bracketed href goes right after the inserted
                                            // link text. Example: in `see <a href="x">X</a> now`
                                            // the 17-character match at 4 becomes "X", " [x]" goes
                                            // in at 5, and the delta ends at 4 - 17 + 1 = -12,
                                            // giving "see X [x] now".
                                            html = html.Insert(match.Index + offsetReplace + match.Groups["text"].Value.Length, add);

                                            offsetReplace += (add.Length);
                                        }
                                    }
                                }

                                offsetReplace -= match.Length;
                                offsetReplace += match.Groups["text"].Value.Length;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        BFLog.Write("Failed to format links.", ex);
                        // On any failure the whole link step is undone, falling back to the text
                        // as it stood after the <br> step.
                        html = sourceHtml;
                    }

                }

                // (.|\n) lets a tag span line breaks, and the lazy *? stops at the first ">".
                html = Regex.Replace(html, @"<(.|\n)*?>", ""); //remove all HTML tags

                // Removes unmatched "<" or ">" left by the tag regex, as in "a < b".
                if (removeAngleBrackets)
                {
                    html = html.Replace("<", "");
                    html = html.Replace(">", "");
                }
                return html.Trim();
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return ("");
            }
        }

        public static string FormatHTML(string value)
        {
            try
            {
                if (value == null)
                {
                    return ("");
                }

                value = value.Trim();
                
                // Dropping carriage returns first makes "\r\n" yield one <br/>, so "a\r\nb"
                // becomes "a<br/>\nb". Trimming beforehand means leading and trailing newlines get
                // no tag.
                value = value.Replace("\r", "");

                value = value.Replace("\n", "<br/>\n");
                
                return (value);
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return ("");
            }
        }
        public static bool IsInsideHtmlAttribute(string html, int index, string attrStart, string attrEnd)
        {
            return (IsInsideHtmlAttribute(new StringBuilder(html), index, attrStart, attrEnd));
        }

        /// <summary>
        /// True when a backward search from index finds attrStart, no attrEnd found backward from
        /// index lies after that start, and attrEnd occurs again forward from index. Null input or
        /// an exception gives false.
        /// </summary>
        public static bool IsInsideHtmlAttribute(StringBuilder sbHtml, int index, string attrStart, string attrEnd)
        {
            try
            {
                if (sbHtml == null)
                {
                    return (false);
                }

                int at1 = sbHtml.IndexOfBackwardsOrdinalIgnoreCase(attrStart, index);

                if (at1 < 0)
                {
                    return (false);
                }

                // An end marker after the start but before index means that attribute has already
                // closed.
                if (sbHtml.IndexOfBackwardsOrdinalIgnoreCase(attrEnd, index) > at1)
                {
                    return (false);
                }

                if (sbHtml.IndexOfOrdinalIgnoreCase(attrEnd, index) < 0)
                {
                    return (false);
                }

                return (true);
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return (false);
            }
        }
    }
}
