/*
 * Hand-built JSON writers that append text fragments to a StringBuilder and track nesting depth in
 * Level. Each value and each closer is written with a trailing comma, and the next closing step
 * strips the comma left by the last child before lowering Level and appending its own closer.
 * BFJSONWriterV1 closes its root object in ToString, while BFJSONWriterV2 returns disposable
 * handles from its Start methods and writes the finished text into a shared BFJSONWriterOut on
 * Dispose. With formatting on, every fragment goes on its own line, indented by one IndentChar per
 * open level.
 */
using System;
using System.Text;
using static ElvoRio.BFPublicEnums;

namespace ElvoRio
{

	[Obsolete("You should be using the new BFJSONWriter (BFJSONWriterV3).", false)]
	public class BFJSONWriterV1
	{
		/// <summary>
		/// Number of containers currently open. The constructor's root object makes it 1, so
		/// ToString treats anything above 1 as an unclosed nested container.
		/// </summary>
		private int Level = 0;
		private readonly StringBuilder sb = new StringBuilder();
		private readonly bool UseFormatting = true;
		/// <summary>
		/// ToString finalizes the buffer by closing the root, so a second call is refused instead
		/// of appending another closing brace.
		/// </summary>
		private bool WasToStringCalled = false;

		[Obsolete("You should be using the new BFJSONWriter (BFJSONWriterV3).", false)]
		public BFJSONWriterV1(bool useFormatting)
		{
			UseFormatting = useFormatting;
			StartObject();
		}

        /// <summary>
        /// Closes the root and strips the final comma. Unformatted trace: after AddPropertyInt("a",
        /// 1) the buffer is {"a":1, and EndObject trims that comma, drops Level to 0 and appends },
        /// giving {"a":1}, after which TrimCommas yields {"a":1}.
        /// </summary>
        public override string ToString() {
            if (WasToStringCalled)
            {
                throw new Exception("BFJSONWriterV1:ToString already called.");
            }
            if (Level > 1)
            {
                throw new Exception("Unclosed object detected.");
            }
            WasToStringCalled = true;
            EndObject();
            TrimCommas();
            return sb.ToStringTrimmed();
        }

		/// <summary>
		/// Returns the buffer as it stands, without closing the root or removing commas, and
		/// changes no state, so it can be called any number of times; the text usually ends open,
		/// such as {"a":1, .
		/// </summary>
		public string ToStringNOFINALIZE()
		{
			return sb.ToStringTrimmed();
		}

		public void AddPropertyString(string name, string value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "\"" + BFJsonOLD.Escape(value) + "\",");
		}
        public void AddPropertyStringBase64(string name, string value) {
            AddPropertyString(name, BFConvert.ConvertToBase64String(value));
        }

		public void AddPropertyByteArray(string name, byte[] value)
		{
			if (value == null) { value = new byte[] { }; }
			AddPropertyString(name, Convert.ToBase64String(value, Base64FormattingOptions.None).Trim());
		}

		public void AddPropertyGuid(string name, Guid value)
		{
			AddPropertyString(name, value.ToStringLowerInvariant());
		}

		public void AddPropertyBool(string name, bool value)
		{
			if (value)
			{
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "true,");
			}
			else
			{
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "false,");
			}
		}

		public void AddPropertyByte(string name, byte value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyInt(string name, int value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyUInt(string name, uint value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyLong(string name, long value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyULong(string name, ulong value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyDecimal(string name, decimal value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		/// <summary>
		/// Opens a nested object under the given name and raises Level; the matching EndProperty
		/// must run before ToString, or ToString throws because Level is above 1.
		/// </summary>
		public void StartProperty(string name)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "{");
			Level++;
		}

		public void EndProperty()
		{
			// Trims before lowering Level: the last child's trailing comma goes first, then Level
			// drops so the closing brace gets the parent's indent. Unformatted example:
			// "k":{"x":1, becomes "k":{"x":1}, .
			TrimCommas();
			Level--;
			Add("},");
		}

		public void StartPropertyArray(string name)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "[");
			Level++;
		}

		public void EndPropertyArray()
		{
			TrimCommas();
			Level--;
			Add("],");
		}

		public void StartArray()
		{
			Add("[");
			Level++;
		}

		public void EndArray()
		{
			TrimCommas();
			Level--;
			Add("],");
		}

		public void AddArrayValueString(string value)
		{
			Add("\"" + BFJsonOLD.Escape(value) + "\",");
		}

        public void AddArrayValueStringBase64(string value) {
            AddArrayValueString(BFConvert.ConvertToBase64String(value));
        }

		public void AddArrayValueByteArray(string name, byte[] value)
		{
			if (value == null) { value = new byte[] { }; }
			AddArrayValueString(Convert.ToBase64String(value, Base64FormattingOptions.None).Trim());
		}

		public void AddArrayValueGuid(Guid value)
		{
			AddArrayValueString(value.ToStringLowerInvariant());
		}

		/// <summary>
		/// The node is embedded through its ToString as an escaped, quoted string value, not as
		/// nested JSON structure.
		/// </summary>
		public void AddArrayValueNode(BFJsonNodeOLD value)
		{
			AddArrayValueString(value.ToString());
		}

		public void AddArrayValueBool(bool value)
		{
			if (value)
			{
				Add("true,");
			}
			else
			{
				Add("false,");
			}
		}

		public void AddArrayValueByte(byte value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueInt(int value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueUInt(uint value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueLong(long value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueULong(ulong value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueDecimal(decimal value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void StartObject()
		{
			Add("{");
			Level++;
		}

		public void EndObject()
		{
			TrimCommas();
			Level--;
			Add("},");
		}

		public void AddNewLine()
		{
			sb.AppendLine();
		}

		private string BuildSpace()
		{
			if (UseFormatting)
			{
				return " ";
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// With formatting, each fragment is written on its own line after Level copies of
		/// IndentChar, so at Level 2 the fragment "a": 1, gets two indent characters and a newline.
		/// Without formatting, fragments are simply concatenated.
		/// </summary>
		private void Add(string value)
		{
			if (UseFormatting)
			{
				for (int i = 0; i < Level; i++)
				{
					sb.Append(BFFormat.IndentChar);
				}
				sb.AppendLine(value);
			}
			else
			{
				sb.Append(value);
			}
		}

		/// <summary>
		/// Checks the ToStringTrimmed result so the newline AppendLine leaves after a comma does
		/// not hide it, then removes the character at that text's last index. When the text does
		/// not end in a comma, as for a container that was just opened, nothing changes.
		/// </summary>
		private void TrimCommas()
		{
			var str = sb.ToStringTrimmed();
			if (!str.EndsWith(",", StringComparison.OrdinalIgnoreCase)) { return; }
			sb.Remove(str.Length - 1, 1);
		}

	}

	/// <summary>
	/// Same text-building rules as V1, but the root object is opened in the constructor and closed
	/// on Dispose, and nested containers are closed by disposing the handles that the
	/// Start...NeedDispose methods return.
	/// </summary>
	[Obsolete("You should be using the new BFJSONWriter (BFJSONWriterV3).", false)]
	public class BFJSONWriterV2 : IBFJSONWriter, IDisposable {

		/// <summary>
		/// True once anything follows the root {. Unformatted, a fresh writer holds just { (length
		/// 1) and reports false; with indenting the buffer is { plus a newline, so the text is
		/// trimmed before the same length check.
		/// </summary>
		public bool HasContent {
			get {
				if (Formatting == BFJSONWriterFormattingEnum.UseIndentingAndNewLines) {
					return sb.ToStringTrimmed().Length > 1;
				} else {
					return sb.Length > 1;
				}
			}
		}

		/// <summary>
		/// Handle for the root object opened by the constructor; Dispose closes the root through
		/// it.
		/// </summary>
		private readonly BFJSONWriterAutoClose AutoClose = null;
		private readonly StringBuilder sb = new StringBuilder();
		private readonly BFJSONWriterFormattingEnum Formatting = BFJSONWriterFormattingEnum.UseIndentingAndNewLines;
		private readonly BFJSONWriterOut OutJSON = new BFJSONWriterOut();
		private int Level = 0;

		/// <summary>
		/// Derived from the output rather than from a flag: true only once Dispose has stored
		/// non-empty text, so a writer whose result was blanked as an empty object still reads
		/// false.
		/// </summary>
		public bool IsDisposed {
			get {
				return !string.IsNullOrEmpty(OutJSON.JSON);
			}
		}

		[Obsolete("You should be using the new BFJSONWriter (BFJSONWriterV3).", false)]
		public BFJSONWriterV2(BFJSONWriterFormattingEnum formatting, out BFJSONWriterOut outJSON) {
			Formatting = formatting;
			AutoClose = StartObjectNeedDispose();
			outJSON = OutJSON;
		}

		/// <summary>
		/// Order matters here. Nested levels must already be closed, then the root handle appends
		/// }, and TrimCommas strips that last comma. A second Dispose throws from the root handle,
		/// which is already disposed.
		/// </summary>
		public void Dispose() {
			if (Level > 1) { throw new Exception("Unclosed object detected."); }
			AutoClose?.Dispose();
			TrimCommas();
			OutJSON.JSON = sb.ToStringTrimmed();
			// Removing line breaks, tabs and spaces catches an empty root in either format, such
			// as { newline } in indented mode, and that output is stored as an empty string.
			if (OutJSON.JSON.ReplaceOrdinalIgnoreCase("\n", "").ReplaceOrdinalIgnoreCase("\r", "").ReplaceOrdinalIgnoreCase("\t", "").ReplaceOrdinalIgnoreCase(" ", "").Trim().EqualsOrdinalIgnoreCase("{}")) {
				OutJSON.JSON = "";
			}
		}

		[Obsolete("Don't call this anymore, use BFJSONWriter as a disposable object now.", true)]
		public override string ToString() {
			throw new Exception("Don't call this anymore, use BFJSONWriter as a disposable object now.");
		}

		public void AddPropertyString(string name, string value) {
			value = BFConvert.ToString(value);
			string json = "\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "\"" + BFJsonOLD.Escape(value) + "\",";
			Add(json);
		}

		public void AddPropertyStringBase64(string name, string value) {
			value = BFConvert.ToString(value);
			AddPropertyString(name, BFConvert.ConvertToBase64String(value));
		}

		public void AddPropertyStringRemoveHTMLBase64(string name, string value) {
			value = BFConvert.ToString(value);
			AddPropertyString(name, BFConvert.ConvertToBase64String(BFHTML.RemoveHTML(value, true, false, false)));
		}

		public void AddPropertyStringBase64UTF8(string name, string value) {
			value = BFConvert.ToString(value);
			AddPropertyString(name, BFConvert.ConvertToBase64StringUTF8(value));
		}

		public void AddPropertyStringRemoveHTMLBase64UTF8(string name, string value) {
			value = BFConvert.ToString(value);
			AddPropertyString(name, BFConvert.ConvertToBase64StringUTF8(BFHTML.RemoveHTML(value, true, false, false)));
		}

		public void AddPropertyByteArray(string name, byte[] value) {
			if (value == null) { value = new byte[] { }; }
			string base64 = Convert.ToBase64String(value, Base64FormattingOptions.None).Trim();
			AddPropertyString(name, base64);
		}

		public void AddPropertyGuid(string name, Guid value)
		{
			AddPropertyString(name, value.ToStringLowerInvariant());
		}

		public void AddPropertyBool(string name, bool value)
		{
			if (value)
			{
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "true,");
			}
			else
			{
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "false,");
			}
		}

		/// <summary>
		/// Writes the boolean as the quoted strings "true" or "false" instead of the bare literals
		/// that AddPropertyBool writes.
		/// </summary>
		public void AddPropertyBoolString(string name, bool value) {
			if (value) {
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "\"true\",");
			} else {
				Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "\"false\",");
			}
		}

		public void AddPropertyByte(string name, byte value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyInt(string name, int value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyUInt(string name, uint value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyLong(string name, long value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyULong(string name, ulong value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		public void AddPropertyDecimal(string name, decimal value)
		{
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + value.ToStringInvariant() + ",");
		}

		/// <summary>
		/// Opens a named object and returns a handle whose Dispose runs the matching closer. The
		/// handle keeps the name so a double dispose reports which scope it was; a using block
		/// makes Level drop before the root is closed.
		/// </summary>
		public BFJSONWriterAutoClose StartPropertyNeedDispose(string name) {
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "{");
			Level++;
			return new BFJSONWriterAutoClose(this, "StartPropertyNeedDispose:" + name, StartPropertyNeedDisposeDISPOSE);
		}

		/// <summary>
		/// Same steps as every closer: trim the last child's comma, lower Level so the brace lines
		/// up with its opener, then append }, for the next sibling.
		/// </summary>
		private void StartPropertyNeedDisposeDISPOSE() {
			TrimCommas();
			Level--;
			Add("},");
		}

		public BFJSONWriterAutoClose StartPropertyArrayNeedDispose(string name) {
			Add("\"" + BFJsonOLD.Escape(name) + "\":" + BuildSpace() + "[");
			Level++;
			return new BFJSONWriterAutoClose(this, "StartPropertyArrayNeedDispose:" + name, StartPropertyArrayNeedDisposeDISPOSE);
		}

		private void StartPropertyArrayNeedDisposeDISPOSE() {
			TrimCommas();
			Level--;
			Add("],");
		}

		public BFJSONWriterAutoClose StartArrayNeedDispose() {
			Add("[");
			Level++;
			return new BFJSONWriterAutoClose(this, "StartArrayNeedDispose", StartArrayNeedDisposeDISPOSE);
		}

		private void StartArrayNeedDisposeDISPOSE() {
			TrimCommas();
			Level--;
			Add("],");
		}


		public void AddArrayValueString(string value)
		{
			Add("\"" + BFJsonOLD.Escape(value) + "\",");
		}

		public void AddArrayValueStringBase64(string value) {
			AddArrayValueString(BFConvert.ConvertToBase64String(value));
		}


		public void AddArrayValueByteArray(string name, byte[] value)
		{
			if (value == null) { value = new byte[] { }; }
			AddArrayValueString(Convert.ToBase64String(value, Base64FormattingOptions.None).Trim());
		}

		public void AddArrayValueGuid(Guid value)
		{
			AddArrayValueString(value.ToStringLowerInvariant());
		}

		public void AddArrayValueNode(BFJsonNodeOLD value)
		{
			AddArrayValueString(value.ToString());
		}

		public void AddArrayValueBool(bool value)
		{
			if (value)
			{
				Add("true,");
			}
			else
			{
				Add("false,");
			}
		}

		public void AddArrayValueByte(byte value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueInt(int value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueUInt(uint value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueLong(long value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueULong(ulong value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public void AddArrayValueDecimal(decimal value)
		{
			Add(value.ToStringInvariant() + ",");
		}

		public BFJSONWriterAutoClose StartObjectNeedDispose() {
			Add("{");
			Level++;
			return new BFJSONWriterAutoClose(this, "StartObjectNeedDispose", StartObjectNeedDisposeDISPOSE);
		}

		private void StartObjectNeedDisposeDISPOSE() {
			TrimCommas();
			Level--;
			Add("},");
		}

		/// <summary>
		/// Writes a line break only in indented mode, so minified output stays on one line.
		/// </summary>
		public void AddNewLine()
		{
			if (Formatting == BFJSONWriterFormattingEnum.UseIndentingAndNewLines) {
				sb.AppendLine();
			}
		}

		private string BuildSpace()
		{
			if (Formatting == BFJSONWriterFormattingEnum.UseIndentingAndNewLines)
			{
				return " ";
			}
			else
			{
				return "";
			}
		}

		private void Add(string value)
		{
			if ((Formatting == BFJSONWriterFormattingEnum.UseIndentingAndNewLines)) {
				for (int i = 0; i < Level; i++) {
					sb.Append(BFFormat.IndentChar);
				}
				sb.AppendLine(value);
			}
			else
			{
				sb.Append(value);
			}
		}

		/// <summary>
		/// Appends the text unchanged, with no indent, no newline, no trailing comma and no use of
		/// Level, so the caller supplies valid JSON and separators.
		/// </summary>
		public void AddRAW(string value) {
			sb.Append(value);
		}

		/// <summary>
		/// Wraps raw text in a named object. Unformatted, AddPropertyRawJS("k", "\"a\":1") writes
		/// "k":{ then "a":1, and the handle's closer appends }, giving "k":{"a":1}, .
		/// </summary>
		public void AddPropertyRawJS(string key, string value) {
			using (this.StartPropertyNeedDispose(key)) {
				this.AddRAW(value);
			}
		}

		private void TrimCommas()
		{
			var str = sb.ToStringTrimmed();
			if (!str.EndsWith(",", StringComparison.OrdinalIgnoreCase)) { return; }
			sb.Remove(str.Length - 1, 1);
		}

	}

}
