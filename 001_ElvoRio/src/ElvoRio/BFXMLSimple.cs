/*
 * Parses an XML string once into a read-only XPath document and answers path queries against it
 * with a shared namespace manager. The constructor trims the text, reads it with DTDs ignored and
 * no resolver, and turns any parse failure into an exception carrying the raw XML. Prefixes used
 * in paths must be registered through AddNamespace before the queries that use them. The value
 * readers catch, log and return empty results, while SelectSingleNode lets exceptions through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace ElvoRio
{
    public class BFXMLSimple
    {
        public readonly string RawXML = "";

        private readonly XPathNavigator NavRoot;
        private readonly XmlNamespaceManager NSManager;

        public BFXMLSimple(string xml)
        {
            RawXML = xml;
            // Null input throws before any parsing; RawXML keeps the untrimmed text.
            if (RawXML == null)
                throw new Exception("RawXML is NULL.");

            try
            {
                using (var sr = new StringReader(RawXML.Trim())) // NOTE: Forcefully trimming to remove any start garbage
                using (var xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    NavRoot = new XPathDocument(xr).CreateNavigator();
                // This throw lands in the catch below, which logs it and throws its own exception
                // in its place.
                if (NavRoot == null)
                    throw new Exception("Failed to parse XML: " + xml);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXMLSimple", "CreateNavigatorFromXML", RawXML, ex, ".ctor");
                throw new Exception("Failed to parse XML: " + xml);
            }

            if (NavRoot.NameTable != null)
                NSManager = new XmlNamespaceManager(NavRoot.NameTable);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public void AddNamespace(string prefix, string uri)
        {
            // Without a namespace manager, the prefix is dropped with no error.
            if (NSManager == null)
                return;
            NSManager.AddNamespace(prefix, uri);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public XPathNavigator SelectSingleNode(string path)
        {
            return NavRoot.SelectSingleNode(path, NSManager);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public string GetValueFromByteArray(string path)
        {
            try
            {
                var nav = NavRoot.SelectSingleNode(path, NSManager);
                if (Equals(nav, null) || nav.Value == null)
                    return "";

                var data = BFConvert.ToString(nav.Value).Trim();
                if (data.Length == 0)
                    return "";

                // The value is hex text with two digits per byte, so an odd length cannot be
                // split; the throw is caught below and gives an empty string.
                if (data.Length % 2 != 0)
                    throw new Exception("Data length is wrong: \"" + data + "\"");

                var digit = "";
                var bytes = new List<byte>();
                foreach (var c in data)
                {
                    digit += c;
                    if (digit.Length == 2)
                    {
                        // Pairs are read as base 16, so "0aFF" gives the bytes 0x0A and 0xFF; a
                        // non-hex pair throws and the method returns an empty string.
                        bytes.Add(Convert.ToByte(digit, 16));
                        digit = "";
                    }
                }
                // The bytes are read as UTF-8 and the result is trimmed.
                return Encoding.UTF8.GetString(bytes.ToArray()).Trim();
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXMLSimple", "GetValueByteArray", "Path: " + path, ex, nameof(GetValueFromByteArray));
                return "";
            }
        }

        public string GetValueString(string path)
        {
            try
            {
                var nav = NavRoot.SelectSingleNode(path, NSManager);
                if (nav == null || nav.Value == null)
                    return "";
                return BFConvert.ToStringTrim(nav.Value);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXMLSimple", nameof(GetValueString), "Path: " + path, ex, nameof(GetValueString));
                return "";
            }
        }

        public List<string> GetValueStrings(string path)
        {
            try
            {
                var navs = NavRoot.Select(path, NSManager);
                // No match gives null, not an empty list; a list can still come back empty when
                // every match is blank.
                if (navs == null || navs.Count == 0)
                    return null;

                var l = new List<string>();
                foreach (XPathNavigator nav in navs)
                    if (nav != null)
                    {
                        // InnerXml keeps any child markup as written, unlike Value, which gives
                        // only text.
                        var value = BFConvert.ToString(nav.InnerXml).Trim();
                        if (value.Length > 0)
                            l.Add(value);
                    }

                return l;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXMLSimple", nameof(GetValueStrings), "Path: " + path, ex, nameof(GetValueStrings));
                return null;
            }
        }

        public string GetAttributeString(string path, string attribute)
        {
            try
            {
                var nav = NavRoot.SelectSingleNode(path, NSManager);
                if (nav == null || nav.Value == null)
                return "";
                // Reads the attribute with an empty namespace URI; a missing attribute gives an
                // empty string.
                return BFConvert.ToString(nav.GetAttribute(attribute, "")).Trim();
            }
            catch (Exception ex)
            {
                BFLog.Write("BFXMLSimple", nameof(GetAttributeString), "Path: " + path, ex, nameof(GetAttributeString));
                return "";
            }
        }

        public int GetValueInt(string path)
        {
            // A missing node or a failed read reaches BFConvert as an empty string; the same holds
            // for each numeric getter below.
            return BFConvert.ToInt(GetValueString(path));
        }

        public uint GetValueUInt(string path)
        {
            return BFConvert.ToUInt(GetValueString(path));
        }

        public long GetValueLong(string path)
        {
            return BFConvert.ToLong(GetValueString(path));
        }

        public ulong GetValueULong(string path)
        {
            return BFConvert.ToULong(GetValueString(path));
        }
    }
}
