/*
 * Reads typed values out of XML, through XPathNavigator paths or XmlNode child paths, with a
 * fallback when a node is missing or a read fails; it also escapes text for XML. GetXPathString is
 * the base of the navigator readers: the int, long, decimal, bool, date and base64 readers all
 * build on its trimmed text. Each of those readers catches its own exceptions, logs them with the
 * path and returns the fallback. The XmlNode readers build on GetChildNodeString, which swallows
 * errors without logging and returns an empty string.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace ElvoRio
{
    public static class BFXML
    {
        public static string GetXPathString(XPathNavigator nav, string path, string valueIfNotExists)
        {
            try
            {
                var navItem = nav.SelectSingleNode(path);
                // No match, or a node without a value, gives the fallback untrimmed; only text
                // that was found is trimmed.
                if (navItem == null || navItem.Value == null)
                    return valueIfNotExists;
                return navItem.Value.Trim();                
            }
            catch (Exception ex)
            {
                // An invalid path expression also ends here and gives the fallback.
                BFLog.Write("BFXML", "GetXPathString", "Path: " + path, ex, nameof(GetXPathString));
                return valueIfNotExists;
            }
        }

        public static string GetXPathStringFromBase64Unicode(XPathNavigator nav, string path, string valueIfNotExists)
        {
            try
            {
                var navValue = GetXPathString(nav, path, "");
                // A missing or empty node gives the fallback as it is; only node text is decoded.
                if (navValue.Length == 0)
                    return valueIfNotExists;
                // Base64 text is decoded as UTF-16 little-endian, the same encoding that
                // BFXMLWriter.Section.AddStringAsBase64 writes. Bad base64 throws and gives the
                // fallback.
                return Encoding.Unicode.GetString(Convert.FromBase64String(navValue));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathStringFromBase64Unicode", "Path: " + path, ex, nameof(GetXPathStringFromBase64Unicode));
                return valueIfNotExists;
            }
        }

        public static DateTime GetXPathDateTimeFromLong(XPathNavigator nav, string path, DateTime valueIfNotExists)
        {
            try
            {
                // The node holds DateTime ticks. A missing node reads as the fallback's ticks, and
                // out-of-range ticks reach the fallback through the catch.
                return new DateTime(GetXPathLong(nav, path, valueIfNotExists.Ticks));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathLong", "Path: " + path, ex, nameof(GetXPathDateTimeFromLong));
                return valueIfNotExists;
            }
        }

        public static int GetXPathInt(XPathNavigator nav, string path, int valueIfNotExists)
        {
            try
            {
                // A missing node yields the fallback written as invariant text, which then goes
                // through the same BFConvert parse as node text.
                return BFConvert.ToInt(GetXPathString(nav, path, valueIfNotExists.ToStringInvariant()));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathInt", "Path: " + path, ex, nameof(GetXPathInt));
                return valueIfNotExists;
            }
        }

        public static long GetXPathLong(XPathNavigator nav, string path, long valueIfNotExists)
        {
            try
            {
                // Same pattern as GetXPathInt; ticks written by
                // BFXMLWriter.Section.AddDateTimeAsLong come back through here.
                return BFConvert.ToLong(GetXPathString(nav, path, valueIfNotExists.ToStringInvariant()));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathLong", "Path: " + path, ex, nameof(GetXPathLong));
                return valueIfNotExists;
            }
        }

        public static bool GetXPathBool(XPathNavigator nav, string path, bool valueIfNotExists)
        {
            try
            {
                // Only a parsed value of exactly 1 gives true, and any other number gives false.
                // This pairs with BFXMLWriter.Section.AddBool, which writes the bool through
                // BFConvert.ToInt.
                return GetXPathInt(nav, path, BFConvert.ToInt(valueIfNotExists)) == 1;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathBool", "Path: " + path, ex, nameof(GetXPathBool));
                return valueIfNotExists;
            }
        }

        public static decimal GetXPathDecimal(XPathNavigator nav, string path, decimal valueIfNotExists)
        {
            try
            {
                return BFConvert.ToDecimal(GetXPathString(nav, path, valueIfNotExists.ToStringInvariant()));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathDecimal", "Path: " + path, ex, nameof(GetXPathDecimal));
                return valueIfNotExists;
            }
        }

        public static XPathNodeIterator GetXPathChildren(XPathNavigator nav, string path, string childNames)
        {
            try
            {
                // No match gives null. Otherwise the result is the children of the first match
                // named childNames with an empty namespace URI, so namespaced children are not
                // included.
                var x = nav.SelectSingleNode(path);
                if (x == null || x.Value == null)
                    return null;
                return x.SelectChildren(childNames, "");
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathChildren", "Path: " + path, ex, nameof(GetXPathChildren));
                return null;
            }
        }

        public static string GetXPathAttributeString(XPathNavigator nav, string localName, string namespaceURI)
        {
            // Reads from the navigator's current node, with no path; an absent attribute gives an
            // empty string from GetAttribute.
            try { return BFConvert.ToString(nav.GetAttribute(localName, namespaceURI)); }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathAttributeString", "Name: " + localName, ex, nameof(GetXPathAttributeString));
                return "";
            }
        }

        public static int GetXPathAttributeInt(XPathNavigator nav, string localName, string namespaceURI)
        {
            // Errors give 0 here, not a caller-chosen fallback.
            try { return BFConvert.ToInt(nav.GetAttribute(localName, namespaceURI)); }
            catch (Exception ex)
            {
                BFLog.Write("BFXML", "GetXPathAttributeString", "Name: " + localName, ex, nameof(GetXPathAttributeInt));
                return 0;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////

        public static string GetChildNodeString(XmlNode node, string xmlPath)
        {
            return GetChildNodeString(node, xmlPath, false);
        }

        public static string GetChildNodeString(XmlNode node, string xmlPath, bool needBase64Decoding)
        {
            try
            {
                // A missing node gives an empty string, and so does any exception, including bad
                // base64, without logging.
                var x = node.SelectSingleNode(xmlPath);
                if (x == null)
                    return "";
                var st = BFConvert.ToString(x.InnerText).Trim();
                if (!needBase64Decoding)
                    return st;
                // UTF-16 decoding matches the base64 writers; both the encoded text and the
                // decoded text are trimmed.
                return Encoding.Unicode.GetString(Convert.FromBase64String(st)).Trim();
            }
            catch
            {
                return "";
            }
        }

        public static int GetChildNodeInt(XmlNode node, string xmlPath)
        {
            // Missing nodes and read errors reach BFConvert as an empty string.
            return BFConvert.ToInt(GetChildNodeString(node, xmlPath));
        }

        public static long GetChildNodeLong(XmlNode node, string xmlPath)
        {
            return BFConvert.ToLong(GetChildNodeString(node, xmlPath));
        }

        public static decimal GetChildNodeDecimal(XmlNode node, string xmlPath)
        {
            return BFConvert.ToDecimal(GetChildNodeString(node, xmlPath));
        }

        public static DateTime GetChildNodeDateTimeFromLong(XmlNode node, string xmlPath)
        {
            try
            {
                // Ticks outside DateTime's range make the constructor throw, which gives
                // DateTime.MinValue.
                return new DateTime(GetChildNodeLong(node, xmlPath));
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////

        public static string EscapeValues(string value)
        {
            // The ampersand must be replaced first. Otherwise the "&" in entities added by later
            // replacements would be escaped again, for example "<" would become "&amp;lt;".
            return value
                .ReplaceOrdinalIgnoreCase("&", "&amp;")
                .ReplaceOrdinalIgnoreCase("'", "&apos;")
                .ReplaceOrdinalIgnoreCase("\"", "&quot;")
                .ReplaceOrdinalIgnoreCase("<", "&lt;")
                .ReplaceOrdinalIgnoreCase(">", "&gt;");
        }
    }
}
