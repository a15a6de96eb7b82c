/*
 * Lets a value be converted in place, as in value.ToInt(), instead of calling the static helper.
 * Each body is a single call with the arguments unchanged, so results, defaults and exceptions are
 * those of the helper it names.
 */
using System;

namespace ElvoRio
{
	/// <summary>
	/// Extension forms of the lenient BFConvert, BFHTML, BFEmails and BFFormat helpers: each one
	/// forwards to the static method of the same name.
	/// </summary>
	public static class ExtensionObject
	{
		/// <summary>
		/// The receiver is object, so these appear on every expression. A value type is boxed for
		/// the call, and a null receiver does not throw at the call but is handed on as null.
		/// </summary>
		public static string ToStringTrim(this object value) => BFConvert.ToStringTrim(value);
		public static int ToInt(this object value) => BFConvert.ToInt(value);
		public static uint ToUInt(this object value) => BFConvert.ToUInt(value);
		public static long ToLong(this object value) => BFConvert.ToLong(value);
		public static ulong ToULong(this object value) => BFConvert.ToULong(value);
		public static decimal ToDecimal(this object value) => BFConvert.ToDecimal(value);
		public static bool ToBool(this object value) => BFConvert.ToBool(value);
		public static byte ToByte(this object value) => BFConvert.ToByte(value);
		public static Guid ToGuid(this object value) => BFConvert.ToGuid(value);
		public static DateTime ToDateTime(this object value) => BFConvert.ToDateTime(value);
		public static DateTime ToDateTimeFromLong(this object value) => BFConvert.ToDateTimeFromLong(value);
		public static Version ToVersion(this object value) => BFConvert.ToVersion(value);
		/// <summary>
		/// These two take only a string receiver, so they are not offered on other types.
		/// </summary>
		public static string ConvertFromBase64String(this string value) => BFConvert.ConvertFromBase64String(value);
		public static string ConvertFromBase64StringUTF8(this string value) => BFConvert.ConvertFromBase64StringUTF8(value);
		public static string RemoveHTML(this string html, bool removeAngleBrackets, bool replaceBRWithNewLine, bool formatLinksWithSquareBrackets) => BFHTML.RemoveHTML(html, removeAngleBrackets, replaceBRWithNewLine, formatLinksWithSquareBrackets);
		public static bool CheckEmailAddress(this string address) => BFEmails.CheckEmailAddress(address);
		/// <summary>
		/// An extension receiver allows no numeric conversion, so only int and uint values get
		/// these; a short or long must be cast first.
		/// </summary>
		public static string BuildPluralWithNumberAlways(this int value, string zero, string single, string multiple) => BFFormat.BuildPluralWithNumberAlways(value, zero, single, multiple);
		public static string BuildPluralWithNumberAlways(this uint value, string zero, string single, string multiple) => BFFormat.BuildPluralWithNumberAlways(value, zero, single, multiple);
	}
}
