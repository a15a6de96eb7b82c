/*
 * Legacy JSON helpers: string escaping, a single-pass character scanner that builds a tree of
 * BFJsonNodeOLD containers, and wrappers around that scanner. Parse walks the cleaned text one
 * character at a time, collecting the current token and the pending property name in two builders.
 * It pushes a new container on { or [ and attaches it to the enclosing one, and it flushes the
 * pending token into the current container on a comma or a closing bracket. Scalars are stored as
 * their raw text, and a caught failure is logged and turned into a null result, which ParseTHROWS
 * and IsValid convert into an exception or false.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElvoRio
{
    public static class BFJsonOLD
    {
        public static BFJsonNodeOLD EmptyNode()
        {
            return new BFJsonNodeClassOLD();
        }
        public static string Escape(string text)
        {
            var sb = new StringBuilder();

            foreach (var t in text)
            {
                switch (t)
                {
                    case '\"':
                        sb.Append("\\\"");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\b':
                        sb.Append("\\b");
                        break;
                    case '\f':
                        sb.Append("\\f");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    default:
                        sb.Append(t);
                        break;
                }
            }

            text = sb.ToString();

            for (int i = 0; i <= 31; i++)
            {
                var charRep = ((char)i).ToStringInvariant();
                text = text.ReplaceOrdinalIgnoreCase(charRep, string.Empty);
            }

            return text;
        }
        /// <summary>
        /// Turns Parse's null result, which covers both caught errors and input that opens no
        /// container, into an exception carrying the JSON text.
        /// </summary>
        public static BFJsonNodeOLD ParseTHROWS(string json, bool includeEmptyArrayValues = false)
        {

            var rv = Parse(json, includeEmptyArrayValues);

            if (rv == null)
            {
                throw new Exception("JSON Node is NULL: " + json);
            }

            return rv;

        }
        public static BFJsonNodeOLD Parse(string json, bool includeEmptyArrayValues = false)
        {

            try
            {

                json = BFJson.CleanJson(json);

                // ctxStack holds the containers still open, and ctx is the one values go into.
                // After the last closer empties the stack, ctx keeps pointing at the root, which
                // is the result.
                var ctxStack = new Stack<BFJsonNodeOLD>();
                BFJsonNodeOLD ctx = null;
                var i = 0;
                var inQuotes = false;

                var sbToken = new StringBuilder();
                var sbTokenName = new StringBuilder();

                // Records whether the current token came from a quoted string. This separates the
                // text "null" from a bare null literal, and an empty "" from no value at all.
                var wasInQuotes = false;
                // Set when a bracket has just closed, so the comma after a nested container adds
                // no empty element.
                var wasContainerClosed = false;

                // Runs after each value or bracket so the next token starts fresh. It also clears
                // wasContainerClosed, so the closing-bracket branch sets that flag again
                // afterwards.
                Action ResetTokens = () =>
                {
                    sbTokenName.Length = 0;
                    sbToken.Length = 0;
                    wasInQuotes = false;
                    wasContainerClosed = false;
                };

                // Trace for {"a":1}: { pushes the root; the quotes mark the token as quoted and
                // collect a; the colon moves a into the name; 1 is collected; } pops the root and
                // adds property a with the text 1, leaving ctx on the root for the return.
                for (; i < json.Length; i++)
                {
                    switch (json[i])
                    {
                        // Raw line breaks are dropped everywhere, even inside quotes, so a newline
                        // within a string survives only when written as an escape sequence.
                        case '\n':
                        case '\r':
                            //these should be invisible
                            break;
                        case '{':

                            if (inQuotes)
                            {
                                sbToken.Append(json[i]);
                                break;
                            }

                            // The new container is attached before it becomes ctx: into an array
                            // without a name, or into an object under the pending name, and with
                            // no name it is not linked to its parent. At the first bracket ctx is
                            // null, so the container becomes the root.
                            ctxStack.Push(new BFJsonNodeClassOLD());
                            if (ctx != null)
                            {
                                if (ctx is BFJsonNodeArrayOLD)
                                {
                                    ctx.Add(ctxStack.Peek());
                                }
                                else if (sbTokenName.ToStringTrimmed().Length > 0)
                                {
                                    ctx.Add(sbTokenName.ToStringTrimmed(), ctxStack.Peek());
                                }
                            }
                            ResetTokens();
                            ctx = ctxStack.Peek();
                            break;
                        case '[':

                            if (inQuotes)
                            {
                                sbToken.Append(json[i]);
                                break;
                            }

                            ctxStack.Push(new BFJsonNodeArrayOLD());
                            if (ctx != null)
                            {
                                if (ctx is BFJsonNodeArrayOLD)
                                {
                                    ctx.Add(ctxStack.Peek());
                                }
                                else if (sbTokenName.ToStringTrimmed().Length > 0)
                                {
                                    ctx.Add(sbTokenName.ToStringTrimmed(), ctxStack.Peek());
                                }
                            }
                            ResetTokens();
                            ctx = ctxStack.Peek();
                            break;
                        case ']':
                        case '}':

                            if (inQuotes)
                            {
                                sbToken.Append(json[i]);
                                break;
                            }

                            // ] and } are handled alike, and either one pops the innermost
                            // container. Any pending token is flushed into ctx, which is still the
                            // container being closed, before ctx moves to the new top.
                            if (ctxStack.Count == 0) { throw new Exception("Too many closing brackets."); }
                            ctxStack.Pop();

                            // wasInQuotes lets an empty quoted value "" through, while an empty
                            // unquoted slot, such as the inside of {}, adds nothing.
                            if (sbToken.Length > 0 || wasInQuotes)
                            {
                                if (ctx is BFJsonNodeArrayOLD)
                                {
                                    // Array elements are stored raw, so an unquoted null in an
                                    // array stays the text null; only object properties map it to
                                    // an empty string.
                                    ctx.Add(sbToken.ToString());
                                }
                                else if (sbTokenName.ToStringTrimmed().Length > 0)
                                {
                                    var xxx = sbToken.ToString();
                                    if (wasInQuotes == false && xxx != null && xxx.EqualsOrdinalIgnoreCase("null"))
                                    {
                                        xxx = "";
                                    }
                                    if (ctx == null)
                                    {
                                        throw new Exception("CTX is NULL.");
                                    }
                                    else
                                    {
                                        ctx.Add(sbTokenName.ToStringTrimmed(), xxx);
                                    }
                                }
                            }

                            ResetTokens();
                            // Set after ResetTokens, which clears it, so the following comma sees
                            // an empty unquoted token and adds nothing even when
                            // includeEmptyArrayValues is set.
                            wasContainerClosed = true;
                            if (ctxStack.Count > 0) { ctx = ctxStack.Peek(); }
                            break;
                        // The text collected so far becomes the property name. wasInQuotes is
                        // cleared so a quoted key does not make an unquoted value such as null
                        // count as quoted.
                        case ':':

                            if (inQuotes)
                            {
                                sbToken.Append(json[i]);
                                break;
                            }

                            sbTokenName.Length = 0;
                            sbTokenName.Append(sbToken.ToString());
                            sbToken.Length = 0;
                            wasInQuotes = false;
                            break;
                        // Quotes only toggle the state and are never copied into the token, so
                        // "ab" and ab both give the token ab; wasInQuotes records the difference.
                        case '\"':
                            inQuotes = !inQuotes;
                            wasInQuotes = true;
                            break;
                        case ',':

                            if (inQuotes)
                            {
                                sbToken.Append(json[i]);
                                break;
                            }

                            // Empty values are skipped unless quoted or includeEmptyArrayValues is
                            // set. For example, "[1,,2]" gives two elements by default and, with
                            // the flag, an extra empty one.
                            if ((sbToken.Length > 0) || wasInQuotes || (includeEmptyArrayValues && !wasContainerClosed))
                            {
                                if (ctx is BFJsonNodeArrayOLD)
                                {
                                    ctx.Add(sbToken.ToString());
                                }
                                else if (sbTokenName.Length > 0)
                                {
                                    //output empty string if they used nulls in
                                    //OLD JSON
                                    var xxx = sbToken.ToString();
                                    if (wasInQuotes == false && xxx != null && xxx.EqualsOrdinalIgnoreCase("null"))
                                    {
                                        xxx = "";
                                    }
                                    if (ctx == null)
                                    {
                                        throw new Exception("CTX is NULL.");
                                    }
                                    else
                                    {
                                        ctx.Add(sbTokenName.ToString(), xxx);
                                    }
                                }
                            }

                            ResetTokens();
                            break;
                        // Spaces and tabs outside quotes are skipped, so unquoted tokens are
                        // collected without the whitespace around them.
                        case '\t':
                        case ' ':
                            if (inQuotes == false)
                            { break; }
                            sbToken.Append(json[i]);
                            break;
                        case '\\':
                            i++;
                            if (!inQuotes) break;

                            switch (json[i])
                            {
                                case 't':
                                    sbToken.Append('\t');
                                    break;
                                case 'r':
                                    sbToken.Append('\r');
                                    break;
                                case 'n':
                                    sbToken.Append('\n');
                                    break;
                                case 'b':
                                    sbToken.Append('\b');
                                    break;
                                case 'f':
                                    sbToken.Append('\f');
                                    break;
                                case 'u':
                                    var hex = json.Substring(i + 1, 4);
                                    sbToken.Append((char)int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier));
                                    i += 4;
                                    break;
                                // Other escaped characters, such as a quote, a slash or a
                                // backslash, are added literally.
                                default:
                                    sbToken.Append(json[i]);
                                    break;
                            }
                            break;
                        default:
                            sbToken.Append(json[i]);
                            break;
                    }
                }

                // An odd number of unescaped quotes leaves inQuotes set at the end and is treated
                // as an error.
                if (inQuotes)
                {
                    throw new Exception("Quotation marks seems to be messed up.");
                }

                return ctx;

            }
            catch (Exception ex)
            {
                // Every failure, including too many closing brackets and unbalanced quotes, is
                // logged with the input and yields null instead of propagating.
                BFLog.Write("BFJSON", "Parse", "JSON: '" + json + "'", ex);
                return null;
            }

        }
        /// <summary>
        /// Valid means ParseTHROWS succeeded, that is, Parse returned a node. A failure is logged
        /// here, and also inside Parse when Parse itself caught an exception.
        /// </summary>
        public static bool IsValid(string json)
        {
            try
            {
                BFJsonOLD.ParseTHROWS(json);
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFJSON", "IsValid", ex);
                return false;
            }
        }
    }
}
