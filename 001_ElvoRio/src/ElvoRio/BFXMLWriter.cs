/*
 * Builds an XML document as text in a StringBuilder. StartSectionNeedDispose opens an element and
 * returns a Section whose Dispose writes the closing tag. Sections must therefore be disposed in
 * reverse order of opening, which nested using blocks give. Each Section's Add methods write one
 * child element at the writer's current end and indent. Every tag, text value and attribute passes
 * through SecurityElement.Escape.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace ElvoRio
{
    public class BFXMLWriter
    {
        /// <summary>
        /// Reading this does not close open sections; any section still open has no end tag in the
        /// result.
        /// </summary>
        public string XML => sb.ToStringTrimmed();

        private readonly bool IndentTags;

        private readonly StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Nesting depth: raised by each Section constructor and lowered by each Dispose;
        /// IndentString uses it.
        /// </summary>
        private int CurrentLevel = 0;

        public BFXMLWriter(bool indentTags, bool writeHeaderXML = true)
        {
            IndentTags = indentTags;
            if (writeHeaderXML)
                sb.AppendLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>"); 
        }

        public Section StartSectionNeedDispose(string tag, Dictionary<string, string> attributes = null)
        {
            return new Section(this, tag, attributes);
        }

        private string IndentString
        {
            get
            {
                if (!IndentTags)
                    return "";
                var s = "";
                // Four spaces per level, so an element at depth 2 starts with eight spaces.
                for (var c = 0; c < CurrentLevel; c++)
                    s += "    ";
                return s;
            }
        }

        /// <summary>
        /// All sections share the writer's buffer and level, so calling Add on an outer section
        /// while an inner one is open puts the element inside the inner one.
        /// </summary>
        public class Section : IDisposable
        {
            private readonly BFXMLWriter Writer;
            private readonly string SectionTagESCAPED = "";

            internal Section(BFXMLWriter writer, string tag, Dictionary<string, string> attributeNameValues)
            {
                Writer = writer;
                if (Writer == null)
                    throw new Exception("Writer is NULL.");
                SectionTagESCAPED = EscapeTagName(tag);
                // The opening tag is written at the parent's indent, then the level rises so that
                // children indent one step further.
                Writer.sb.AppendLine(Writer.IndentString + "<" + SectionTagESCAPED + BuildAttributesAsStringDONOTUSE(attributeNameValues) + ">");
                Writer.CurrentLevel++;
            }

            public string BuildAttributesAsStringDONOTUSE(Dictionary<string, string> attributeNameValues)
            {
                if (attributeNameValues == null)
                    return "";
                var a = "";
                // Attributes come out in the dictionary's enumeration order, with each name and
                // value escaped.
                foreach (var anv in attributeNameValues.Keys)
                    a += " " + EscapeAttributeName(anv) + @"=""" + EscapeAttributeValue(attributeNameValues[anv]) + @"""";
                return a;
            }

            ////////////////////////////////////////////////////////////////////////////////

            public bool AddString(string tag, string value)
            {
                // Null and empty both become a self-closing element, so a reader cannot tell them
                // apart.
                if (value == null || value.Length == 0)
                    return AddStringWorker(tag, "");
                return AddStringWorker(tag, value);
            }

            public bool AddStringAsBase64(string tag, string value)
            {
                if (value == null || value.Length == 0)
                    return AddStringWorker(tag, "");
                // The text is encoded as UTF-16 little-endian bytes, the encoding that BFXML's
                // base64 readers decode.
                return AddStringWorker(tag, Convert.ToBase64String(Encoding.Unicode.GetBytes(value)));
            }

            public bool AddStringAsURLEncoded(string tag, string value)
            {
                if (value == null || value.Length == 0)
                    return AddStringWorker(tag, "");
                return AddStringWorker(tag, BFWeb.UrlEncode(value));
            }

            public bool AddDateTimeAsLong(string tag, DateTime value)
            {
                // Stored as ticks, which BFXML's DateTime-from-long readers turn back into a
                // DateTime.
                return AddLong(tag, value.Ticks);
            }

            public bool AddBool(string tag, bool value)
            {
                return AddInt(tag, BFConvert.ToInt(value));
            }

            public bool AddInt(string tag, int value)
            {
                return AddStringWorker(tag, value.ToStringInvariant());
            }

            public bool AddLong(string tag, long value)
            {
                return AddStringWorker(tag, value.ToStringInvariant());
            }

            public bool AddGuid(string tag, Guid value)
            {
                return AddStringWorker(tag, value.ToStringLowerInvariant());
            }

            ////////////////////////////////////////////////////////////////////////////////

            private bool AddStringWorker(string tag, string value)
            {
                // The public Add methods map null strings to an empty string before calling this.
                if (value.Length == 0)
                {
                    Writer.sb.AppendLine(Writer.IndentString + "<" + EscapeTagName(tag) + "/>");
                    return true;
                }

                Writer.sb.AppendLine(Writer.IndentString + "<" + EscapeTagName(tag) + ">" + EscapeTagValue(value) + @"</" + EscapeTagName(tag) + ">");
                return true;
            }

            ////////////////////////////////////////////////////////////////////////////////

            public void Dispose()
            {
                // The level drops before the closing tag is written, so the tag lines up with its
                // opening tag; Dispose must run once per section to keep the level right.
                Writer.CurrentLevel--;
                Writer.sb.AppendLine(Writer.IndentString + "</" + SectionTagESCAPED + ">");
            }

            ////////////////////////////////////////////////////////////////////////////////

            private string EscapeTagName(string value)
            {
                // SecurityElement.Escape turns <, >, ", ' and & into entities and returns null for
                // null input, hence the empty-string fallback.
                return SecurityElement.Escape(value) ?? "";
            }

            private string EscapeTagValue(string value)
            {
                return SecurityElement.Escape(value) ?? "";
            }

            ////////////////////////////////////////////////////////////////////////////////

            private string EscapeAttributeName(string value)
            {
                return SecurityElement.Escape(value) ?? "";
            }

            private string EscapeAttributeValue(string value)
            {
                return SecurityElement.Escape(value) ?? "";
            }
        }
    }
}
