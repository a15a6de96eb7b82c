/*
 * Builds a JSON object's text in memory. The constructor opens a Newtonsoft JsonTextWriter over a
 * StringWriter backed by a StringBuilder, writes the outer opening brace, and hands the caller a
 * shared BFJSONWriterOut. Callers then add properties and array values. They open nested objects
 * and arrays with the Start*NeedDispose methods and dispose the returned objects innermost first,
 * so each open token is matched. Dispose closes the root scope and the writers, then copies the
 * trimmed buffer into OutJSON.JSON, turning an empty object into an empty string and optionally
 * dropping the outer braces. Every add method throws once Dispose has cleared JsonWriter, so all
 * writing must come before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ElvoRio
    {
    public partial class BFJSONWriter : IBFJSONWriter, IDisposable
        {
        /// <summary>
        /// Counts characters already in the buffer. The constructor's opening brace is one of them,
        /// so a length above one means something followed it.
        /// </summary>
        public bool HasContent => sb.Length > 1;

        /// <summary>
        /// True after Dispose, which sets both writers to null. The add methods check only
        /// JsonWriter.
        /// </summary>
        public bool IsDisposed => JsonWriter == null || TextWriter == null;

        /// <summary>
        /// Only Dispose reads this, so it must be set before Dispose to affect OutJSON.JSON.
        /// </summary>
        public bool StripWrappingAngleBrackets { get; set; }
        /// <summary>
        /// The constructor's format argument; AddNewLine writes a line break only when indenting.
        /// </summary>
        private readonly BFPublicEnums.BFJSONWriterFormattingEnum Formatting;
        /// <summary>
        /// Backing store for the StringWriter. It outlives both writers, and Dispose reads it again
        /// on every call.
        /// </summary>
        private readonly StringBuilder sb = new StringBuilder();
        private TextWriter TextWriter;
        protected JsonWriter JsonWriter;
        /// <summary>
        /// Scope of the root object opened by the constructor; Dispose releases it before anything
        /// else.
        /// </summary>
        private BFJSONWriterAutoClose AutoClose;
        /// <summary>
        /// The constructor returns the instance present at that moment through its out parameter,
        /// which is how the caller later sees the JSON that Dispose stores here.
        /// </summary>
        public BFJSONWriterOut OutJSON { get; set; } = new BFJSONWriterOut();

        public BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum format, out BFJSONWriterOut outJSON)
            {
            // The StringWriter appends straight into sb, which is where Dispose reads the result.
            TextWriter = new StringWriter(sb);
            JsonWriter = new JsonTextWriter(TextWriter);
            Formatting = format;

            // Only the indenting choice turns on Newtonsoft indentation; any other enum value
            // produces compact JSON.
            if (format == BFPublicEnums.BFJSONWriterFormattingEnum.UseIndentingAndNewLines)
                JsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
            else
                JsonWriter.Formatting = Newtonsoft.Json.Formatting.None;

            outJSON = OutJSON;

            // Opens the root object at once, so every property added afterwards lands inside it
            // and callers never write the outer braces themselves.
            AutoClose = StartObjectNeedDispose();
            }


        /// <summary>
        /// WriteRawValue puts value into the output verbatim, without quoting or escaping, so it
        /// must already be valid JSON text; for example, value [1,2] yields "name":[1,2].
        /// </summary>
        public void AddPropertyRawJS(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteRawValue(value);
            }


        public void AddPropertyString(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyStringBase64(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(BFConvert.ConvertToBase64String(value));
            }


        /// <summary>
        /// Strips HTML with the same RemoveHTML flags that BFJsonNode.ReadValueStringRemoveHTML
        /// uses, then base64-encodes, so a reader using ReadValueStringBase64 gets the stripped
        /// text.
        /// </summary>
        public void AddPropertyStringRemoveHTMLBase64(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(BFConvert.ConvertToBase64String(BFHTML.RemoveHTML(value, true, false, false)));
            }


        /// <summary>
        /// Encodes through the UTF-8 helper. On the reading side, pair it with
        /// BFJsonNode.ReadValueStringBase64UTF8, and pair the non-UTF-8 writers with
        /// ReadValueStringBase64.
        /// </summary>
        public void AddPropertyStringBase64UTF8(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(BFConvert.ConvertToBase64StringUTF8(value));
            }


        public void AddPropertyStringRemoveHTMLBase64UTF8(string name, string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(BFConvert.ConvertToBase64StringUTF8(BFHTML.RemoveHTML(value, true, false, false)));
            }


        /// <summary>
        /// The invariant "s" pattern gives whole seconds with no fractional part and no zone
        /// suffix. The Kind of valueUtc is not converted, so the caller must already pass a UTC
        /// value.
        /// </summary>
        public void AddPropertyDateTimeIso8601(string name, DateTime valueUtc)
            {
            AddPropertyString(name, valueUtc.ToString("s", CultureInfo.InvariantCulture));
            }


        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string and a null array as JSON null;
        /// AddArrayValueByteArray instead writes an empty string for null.
        /// </summary>
        public void AddPropertyByteArray(string name, byte[] value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        /// <summary>
        /// Written as a lower-case string through ToStringLowerInvariant, not through the Guid
        /// overload of WriteValue that AddArrayValueGuid uses.
        /// </summary>
        public void AddPropertyGuid(string name, Guid value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value.ToStringLowerInvariant());
            }


        public void AddPropertyBool(string name, bool value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyByte(string name, byte value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyInt(string name, int value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyUInt(string name, uint value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        /// <summary>
        /// The second argument asks Newtonsoft to escape the name, so quotes or control characters
        /// in key come out escaped.
        /// </summary>
        public void AddPropertyLong(string key, long value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(key, true);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyULong(string name, ulong value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        public void AddPropertyDecimal(string name, decimal value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteValue(value);
            }


        /// <summary>
        /// Array value methods write a bare value with no name, so they belong inside a scope
        /// opened by StartArrayNeedDispose or StartPropertyArrayNeedDispose. Directly in an object,
        /// the writer's state check rejects a value without a property name.
        /// </summary>
        public void AddArrayValueString(string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueStringBase64(string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(BFConvert.ConvertToBase64String(value));
            }


        /// <summary>
        /// Each Start*NeedDispose method writes an opening token now and passes the matching end
        /// method, plus a label, to the returned BFJSONWriterAutoClose. The caller keeps that
        /// object and disposes it once the scope's content is complete, innermost scope first.
        /// </summary>
        public BFJSONWriterAutoClose StartObjectNeedDispose()
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteStartObject();
            return new BFJSONWriterAutoClose(this, "StartObjectNeedDispose", JsonWriter.WriteEndObject);
            }


        /// <summary>
        /// Writes the name and then an object start, giving "name":{ ; the label carries the name,
        /// for example StartPropertyNeedDispose:items.
        /// </summary>
        public BFJSONWriterAutoClose StartPropertyNeedDispose(string name)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteStartObject();
            return new BFJSONWriterAutoClose(this, "StartPropertyNeedDispose:" + name, JsonWriter.WriteEndObject);
            }


        /// <summary>
        /// Same shape as StartPropertyNeedDispose but opens an array, giving "name":[ , with
        /// WriteEndArray as the closing method.
        /// </summary>
        public BFJSONWriterAutoClose StartPropertyArrayNeedDispose(string name)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WritePropertyName(name);
            JsonWriter.WriteStartArray();
            return new BFJSONWriterAutoClose(this, "StartPropertyArrayNeedDispose:" + name, JsonWriter.WriteEndArray);
            }


        /// <summary>
        /// An unnamed array is only valid where a bare value may appear, such as inside another
        /// array.
        /// </summary>
        public BFJSONWriterAutoClose StartArrayNeedDispose()
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteStartArray();
            return new BFJSONWriterAutoClose(this, "StartArrayNeedDispose", JsonWriter.WriteEndArray);
            }


        public void AddArrayValueByteArray(string name, byte[] value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            // A null array becomes an empty one, so it is written as an empty string rather than
            // JSON null.
            if (value == null)
                value = new byte[0];

            JsonWriter.WriteValue(Convert.ToBase64String(value, Base64FormattingOptions.None).Trim());
            }


        public void AddArrayValueGuid(Guid value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueBool(bool value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueByte(byte value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueInt(int value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueUInt(uint value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueLong(long value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueULong(ulong value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }


        public void AddArrayValueDecimal(decimal value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteValue(value);
            }

        public void AddNewLine()
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            // In compact mode the call writes nothing beyond the null check.
            if (Formatting == BFPublicEnums.BFJSONWriterFormattingEnum.UseIndentingAndNewLines)
                JsonWriter.WriteWhitespace("\n");
            }


        /// <summary>
        /// WriteRaw emits value verbatim without changing the writer's token state, so Newtonsoft
        /// adds no commas around it; the caller must supply any separators.
        /// </summary>
        public void AddRAW(string value)
            {
            if (JsonWriter == null)
                throw new Exception("JsonWriter is NULL.");

            JsonWriter.WriteRaw(value);
            }


        /// <summary>
        /// Order matters here. AutoClose holds WriteEndObject bound to JsonWriter, so it runs while
        /// that writer is still open. JsonWriter is closed before TextWriter so its output reaches
        /// sb first. A second call finds all three null and only rebuilds OutJSON.JSON from the
        /// unchanged buffer.
        /// </summary>
        public void Dispose()
            {
            AutoClose?.Dispose();
            AutoClose = null;

            JsonWriter?.Close();
            JsonWriter = null;

            TextWriter?.Close();
            TextWriter?.Dispose();
            TextWriter = null;

            OutJSON.JSON = sb.ToStringTrimmed();

            // Ignoring line breaks, tabs and spaces, output that is exactly {} (for example { })
            // is replaced with an empty string, so a writer with no content produces nothing.
            if (OutJSON.JSON.ReplaceOrdinalIgnoreCase("\n", "").ReplaceOrdinalIgnoreCase("\r", "").ReplaceOrdinalIgnoreCase("\t", "").ReplaceOrdinalIgnoreCase(" ", "").Trim().EqualsOrdinalIgnoreCase("{}"))

                OutJSON.JSON = "";


            // Cleanup Content
            if (StripWrappingAngleBrackets)
                {
                // Removes at most one leading and one trailing brace, each checked on its own,
                // trimming after each; for example, {"a":1} becomes "a":1.
                if (OutJSON.JSON.StartsWithOrdinalIgnoreCase("{"))
                    OutJSON.JSON = OutJSON.JSON.Remove(0, 1).Trim();

                if (OutJSON.JSON.EndsWithOrdinalIgnoreCase("}"))
                    OutJSON.JSON = OutJSON.JSON.RemoveFromEnd(1).Trim();
                }
            }


        /// <summary>
        /// The error flag makes direct calls fail to compile. A call through an object reference
        /// still reaches this override and returns OutJSON.JSON, which stays empty until Dispose.
        /// </summary>
        [Obsolete("Don't call ToString on this object, use the OutJSON property to access the generated JSON.", true)]
        public override string ToString()
            {
            return OutJSON.JSON;
            }
        }
    }
