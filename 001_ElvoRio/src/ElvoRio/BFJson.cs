/*
 * Parses JSON text into BFJsonNode wrappers and escapes strings for hand-built JSON. Parse first
 * normalizes input through CleanJson, then catches every failure, logs it, and returns null with
 * the exception in an out parameter. ParseTHROWS and IsValid build on Parse: the first turns a
 * null result into an exception, the second into false.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ElvoRio
    {
    public static class BFJson
        {
        public static BFJsonNode EmptyNode()
            {
            return ParseTHROWS("{}");
            }


        /// <summary>
        /// Escapes the quote, the backslash and five common control characters as two-character
        /// sequences, then deletes every other character below 32 instead of escaping it. For
        /// example, a, tab, b and char 1 give the four characters a\tb with a literal backslash. A
        /// null text throws at s.Length.
        /// </summary>
        public static string Escape(string text)
            {
            var safe = new System.Text.StringBuilder();

            string s = text;
            for (int i = 0; i < s.Length; i++)
                {
                char c = s[i];
                switch (c)
                    {
                    case '\"':
                        safe.Append("\\\"");
                        break;
                    case '\\':
                        safe.Append("\\\\");
                        break;
                    case '\n':
                        safe.Append("\\n");
                        break;
                    case '\r':
                        safe.Append("\\r");
                        break;
                    case '\t':
                        safe.Append("\\t");
                        break;
                    case '\b':
                        safe.Append("\\b");
                        break;
                    case '\f':
                        safe.Append("\\f");
                        break;
                    default:
                        safe.Append(c);
                        break;
                    }
                }

            text = safe.ToString();
            // Runs after the switch without harm, because every escape sequence the switch
            // produced is printable.
            for (int i = 0; i <= 31; i++)
                text = text.ReplaceOrdinalIgnoreCase(((char)i).ToStringInvariant(), "");

            return text;
            }


        /// <summary>
        /// Empty input and an empty array both become {}, so Parse returns an empty object node for
        /// them instead of failing or returning an array.
        /// </summary>
        internal static string CleanJson(string json)
            {
            json = json.ToStringTrim();

            if (json.Length == 0)
                json = "{}";

            if (json.EqualsOrdinalIgnoreCase("[]") || json.EqualsOrdinalIgnoreCase("[ ]"))
                json = "{}";

            return json;
            }


        /// <summary>
        /// Attaches the parse error as the inner exception when there is one; the message includes
        /// the full input text.
        /// </summary>
        public static BFJsonNode ParseTHROWS(string json)
            {
            var node = Parse(json, out Exception exParseError);

            if (node == null)
                {
                if (exParseError == null)
                    throw new Exception("JSON failed to parse: '" + json + "'");

                throw new Exception("JSON failed to parse: '" + json + "'", exParseError);
                }

            return node;
            }


        /// <summary>
        /// Smart Parse (CleanJson is run first), does not throw any exceptions.
        /// </summary>
        public static BFJsonNode Parse(string json)
            {
            return Parse(json, out Exception exParseError);
            }


        /// <summary>
        /// Smart Parse (CleanJson is run first), does not throw any exceptions.
        /// </summary>
        public static BFJsonNode Parse(string json, out Exception exParseError)
            {
            try
                {
                // JToken.Parse also accepts a bare scalar such as 42, which becomes the root
                // token.
                var t = JToken.Parse(CleanJson(json));

                if (t == null || t.Root == null)
                    throw new Exception("Root is NULL.");

                exParseError = null;
                return new BFJsonNode(t.Root);
                }
            catch (Exception ex)
                {
                BFLog.Write("JSON: '" + json + "'", ex);
                exParseError = ex;
                return null;
                }
            }


        /// <summary>
        /// This checks if the provided text can be parsed as valid json.  Just because something can't be parsed doesn't mean it isn't json, it just
        /// means that it will probably cause issues with anything trying to deal with it as a proper JSON object.
        /// </summary>
        public static bool IsValid(string json, out Exception exParseError)
            {
            // An empty string counts as valid, because CleanJson turns it into {}.
            try
                {
                return Parse(json, out exParseError) != null;
                }
            catch (Exception ex)
                {
                BFLog.Write(ex);
                exParseError = ex;
                return false;
                }
            }       
        }
    }
