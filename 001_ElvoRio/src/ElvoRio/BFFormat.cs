/*
 * Turns values into display text: grouped numbers, colours, handles, sizes, points and rectangles,
 * time spans as ages like "2 days, 3 hours ago", counts with singular or plural words, byte counts
 * in K/M/G/T units, version numbers, and JSON or XML re-indented with tabs. FormatSmart picks an
 * overload by runtime type and falls back to ToStringTrim. The age builders all funnel into one
 * BuildDateAge, which grows a single string through a worker that takes it by ref. The Type,
 * BFInterval, version, JSON and XML routines catch exceptions and return a fallback string; the
 * last three also log through BFLog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace ElvoRio
{
	public static class BFFormat
	{
		/// <summary>
		/// Automatically determines formatting based on type, the returns the formatted text.
		/// </summary>
		public static string FormatSmart(object value)
		{
			// Checks run in order and stop at the first match. Null gives "NULL" here, unlike the
			// "null" of the other null-taking methods. Types without a branch, including decimal,
			// float, double and string, go to ToStringTrim and never reach the grouped Format
			// overloads.
			if (value == null)
				return "NULL";
			else if (value is bool)
				return BFFormat.Format((bool)value);
			else if (value is Int32)
				return BFFormat.Format((Int32)value);
			else if (value is UInt32)
				return BFFormat.Format((UInt32)value);
			else if (value is Int64)
				return BFFormat.Format((Int64)value);
			else if (value is UInt64)
				return BFFormat.Format((UInt64)value);
			else if (value is Color)
				return BFFormat.Format((Color)value);
			else if (value is IntPtr)
				return BFFormat.Format((IntPtr)value);
			else if (value is Size)
				return BFFormat.Format((Size)value);
			else if (value is SizeF)
				return BFFormat.Format((SizeF)value);
			else if (value is BFSize)
				return BFFormat.Format((BFSize)value);
			else if (value is BFSizeD)
				return BFFormat.Format((BFSizeD)value);
			else if (value is Point)
				return BFFormat.Format((Point)value);
			else if (value is Rectangle)
				return BFFormat.Format((Rectangle)value);
			else
				return value.ToStringTrim();
		}

		// -------------------------------------------------------------------------

		/// <summary>
		/// Converts an string into formatted text.
		/// </summary>
		public static string Format(string value)
		{
			// Null becomes the text "null"; any other string, including an empty one, comes back
			// unchanged.
			if (value == null)
				return "null";
			return value;
		}

		/// <summary>
		/// Converts an bool into formatted text.
		/// </summary>
		public static string Format(bool value)
		{
			return value.ToStringInvariant();
		}

		/// <summary>
		/// Converts an decimal into formatted text.
		/// </summary>
		public static string Format(decimal value)
		{
			// The repeated groups only switch on digit grouping, and the culture's group sizes
			// decide where separators fall. "##0" forces a leading zero, and up to ten fractional
			// digits appear with trailing zeros dropped. So 1234567.5m gives "1,234,567.5" and
			// 0.25m gives "0.25" in a comma-group, dot-decimal culture. No culture is passed, so
			// the current one applies.
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "##########");
		}

		/// <summary>
		/// Converts an float into formatted text.
		/// </summary>
		public static string Format(float value)
		{
			// Same mask and current-culture behaviour as the decimal overload.
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "##########");
		}

		/// <summary>
		/// Converts an double into formatted text.
		/// </summary>
		public static string Format(double value)
		{
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "##########");
		}

		/// <summary>
		/// Converts an Int32 into formatted text.
		/// </summary>
		public static string Format(int value)
		{
			// The integer mask has no fractional part, and "##0" makes zero print as "0" rather
			// than empty; 1234567 prints as "1,234,567" with comma grouping, and negatives keep
			// their minus sign.
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0");
		}

		/// <summary>
		/// Converts an UInt32 into formatted text.
		/// </summary>
		public static string Format(uint value)
		{
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0");
		}

		/// <summary>
		/// Converts an Int64 into formatted text.
		/// </summary>
		public static string Format(long value)
		{
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0");
		}

		/// <summary>
		/// Converts an UInt64 into formatted text.
		/// </summary>
		public static string Format(ulong value)
		{
			return value.ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0");
		}

		/// <summary>
		/// Converts an Color into formatted text.
		/// </summary>
		public static string Format(Color colour)
		{
			StringBuilder sbText = new StringBuilder();

			// Output looks like "A=255, R=0, G=128, B=64", with alpha first and every channel in
			// decimal.
			sbText.Append("A=" + colour.A.ToStringInvariant() + "" +
							", " +
							"R=" + colour.R.ToStringInvariant() + "" +
							", " +
							"G=" + colour.G.ToStringInvariant() + "" +
							", " +
							"B=" + colour.B.ToStringInvariant() + "");

			return sbText.ToString();
		}

		/// <summary>
		/// Converts an IntPtr into formatted text.
		/// </summary>
		public static string Format(IntPtr value)
		{
			// A zero handle prints as "-". Any other handle is read as a signed 64-bit value and
			// written as lowercase hex padded to at least eight digits, so 4660 prints as
			// "0x00001234". Longer values are not cut, and a negative one shows as sixteen hex
			// digits.
			if (value == IntPtr.Zero)
				return "-";
			return "0x" + value.ToInt64().ToString("x8", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts an UIntPtr into formatted text.
		/// </summary>
		public static string Format(UIntPtr value)
		{
			if (value == UIntPtr.Zero)
				return "-";
			return "0x" + value.ToUInt64().ToString("x8", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts an Size into formatted text.
		/// </summary>
		public static string Format(Size size)
		{
			// Only a size with both sides zero becomes "-"; 0x5 still prints as "0x5", and 640x480
			// prints as "640x480".
			if (size.Width == 0 && size.Height == 0)
				return "-";
			return size.Width.ToStringInvariant() + "x" + size.Height.ToStringInvariant();
		}

		/// <summary>
		/// Converts an SizeF into formatted text.
		/// </summary>
		public static string Format(SizeF size)
		{
			if (size.Width == 0f && size.Height == 0f)
				return "-";
			return size.Width.ToStringInvariant() + "x" + size.Height.ToStringInvariant();
		}

		/// <summary>
		/// Converts an BFSize into formatted text.
		/// </summary>
		public static string Format(BFSize size)
		{
			// The zero test reads Width and Height, but the printed text comes from the size's own
			// WidthString and HeightString.
			if (size.Width == 0 && size.Height == 0)
				return "-";
			return size.WidthString + "x" + size.HeightString;
		}

		/// <summary>
		/// Converts an BFSizeD into formatted text.
		/// </summary>
		public static string Format(BFSizeD size)
		{
			if (size.Width == 0m && size.Height == 0)
				return "-";
			return size.Width.ToStringInvariant() + "x" + size.Height.ToStringInvariant();
		}

		/// <summary>
		/// Converts an Point into formatted text.
		/// </summary>
		public static string Format(Point point)
		{
			// Unlike the size overloads, a zero point is not replaced by "-" and prints as "0x0".
			return point.X.ToStringInvariant() + "x" + point.Y.ToStringInvariant();
		}

		/// <summary>
		/// Converts an Rectangle into formatted text.
		/// </summary>
		public static string Format(Rectangle rect)
		{
			StringBuilder sbText = new StringBuilder();

			// Output looks like "X=10, Y=20, W=300, H=200", giving width and height rather than
			// the right and bottom edges.
			sbText.Append("X=" + rect.X.ToStringInvariant() + "" +
							", " +
							"Y=" + rect.Y.ToStringInvariant() + "" +
							", " +
							"W=" + rect.Width.ToStringInvariant() + "" +
							", " +
							"H=" + rect.Height.ToStringInvariant() + "");

			return sbText.ToString();
		}

		/// <summary>
		/// Converts an Type into formatted text.
		/// </summary>
		public static string Format(Type type)
		{
			// An exception raised inside is returned as "Error: " followed by the
			// BFExceptions.BuildMessages text rather than passed on.
			try
			{
				if (type == null)
					return "null";
				return type.ToString();
			}
			catch (Exception ex)
			{
				return "Error: " + BFExceptions.BuildMessages(ex);
			}
		}

		/// <summary>
		/// Converts an BFInterval into formatted text.
		/// </summary>
		public static string Format(BFInterval interval)
		{
			// Same guard as the Type overload: null gives "null", and a throwing ToString is
			// reported as text.
			try
			{
				if (interval == null)
					return "null";
				return interval.ToString();
			}
			catch (Exception ex)
			{
				return "Error: " + BFExceptions.BuildMessages(ex);
			}
		}

		// -------------------------------------------------------------------------

		/// <summary>
		/// Gets an objects .ToString() and validates the result, otherwise returns "".
		/// This handles when the result is null and when an exception is thrown.
		/// </summary>
		public static string FormatUnknownType(object o)
		{
			// A ToString that returns null yields "", a null object yields "null", and an
			// exception yields "error:" plus the messages, with a lower-case prefix and no space,
			// unlike the Type overload.
			try
			{
				if (o == null)
					return "null";
				return o.ToString() ?? "";
			}
			catch (Exception ex)
			{
				return "error:" + BFExceptions.BuildMessages(ex);
			}
		}

		// -------------------------------------------------------------------------

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAgeLOCAL(DateTime dateTimeLOCAL)
		{
			return BuildDateAgeLOCAL(dateTimeLOCAL, false, false);
		}

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAgeLOCAL(
			DateTime dateTimeLOCAL,
			bool useShortWords,
			bool onlyShowMostSignificant)
		{
			// Subtracts the given time from the local clock, so a past time gives a positive span
			// and "ago". The argument must be local time, because DateTime.Subtract ignores Kind.
			return BuildDateAge(DateTime.Now.Subtract(dateTimeLOCAL), useShortWords, "ago", "in the future", onlyShowMostSignificant);
		}

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAgeUTC(DateTime dateTimeUTC)
		{
			return BuildDateAgeUTC(dateTimeUTC, false, false);
		}

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAgeUTC(
			DateTime dateTimeUTC,
			bool useShortWords,
			bool onlyShowMostSignificant)
		{
			// UTC counterpart: the argument must be UTC for the span to come out right.
			return BuildDateAge(DateTime.UtcNow.Subtract(dateTimeUTC), useShortWords, "ago", "in the future", onlyShowMostSignificant);
		}

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAge(
			TimeSpan diff,
			bool useShortWords,
			bool onlyShowMostSignificant)
		{
			return BuildDateAge(diff, useShortWords, "ago", "in the future", onlyShowMostSignificant);
		}

		/// <summary>
		/// Converts a date into a relevant date difference.
		/// </summary>
		public static string BuildDateAge(
			TimeSpan diff,
			bool useShortWords,
			string textAgo,
			string textFuture,
			bool onlyShowMostSignificant)
		{
			// Spans over 100000 days (about 274 years) give "-". The test is on the signed value,
			// so it only catches times far in the past.
			if (diff.TotalDays > 100000)
				return "-";

			// Anything within five seconds either way is reported as "now".
			if (Math.Abs(diff.TotalSeconds) >= -5 && Math.Abs(diff.TotalSeconds) <= 5)
				return "now";

			string display = "";

			// The span's sign picks the suffix; a negative span means the time lies ahead.
			string use = textAgo;
			if (diff.TotalSeconds < 0)
				use = textFuture;

			// TimeSpan components share the span's sign, so Math.Abs makes each unit a positive
			// count. Days come first, and once any unit is written every smaller unit follows even
			// at zero. So 1 day 3 hours 20 seconds gives "1 day, 3 hours, 0 mins ago", or "1d, 3h,
			// 0m ago" in short form.
			BuildDateAgeWORKER(ref display, Math.Abs(diff.Days), "d", "days", "day", "days", useShortWords);
			// With onlyShowMostSignificant the method returns after the first unit that produced
			// text, so the same span gives "1 day ago".
			if (onlyShowMostSignificant && display.Length > 0)
				return (display + " " + use).Trim();

			BuildDateAgeWORKER(ref display, Math.Abs(diff.Hours), "h", "hours", "hour", "hours", useShortWords);
			if (onlyShowMostSignificant && display.Length > 0)
				return (display + " " + use).Trim();

			BuildDateAgeWORKER(ref display, Math.Abs(diff.Minutes), "m", "mins", "min", "mins", useShortWords);
			if (onlyShowMostSignificant && display.Length > 0)
				return (display + " " + use).Trim();

			// Seconds are added only when no larger unit appeared, so 2 minutes 40 seconds shows
			// as "2 mins ago" while 40 seconds shows as "40 secs ago".
			if (display.Length == 0)
				BuildDateAgeWORKER(ref display, Math.Abs(diff.Seconds), "s", "secs", "sec", "secs", useShortWords);

			// Fallback for when no unit text was produced: one second, in the chosen word style.
			if (display.Length == 0)
				if (useShortWords)
					return ("1s " + use).Trim();
				else
					return ("1 second " + use).Trim();

			// Trim drops the trailing space when the suffix text is empty.
			return (display + " " + use).Trim();
		}

		/// <summary>
		/// Appends one unit to the shared text. It skips the unit while the text is empty and the
		/// value is zero, and otherwise adds ", " first when text already exists. Short form joins
		/// number and letter ("3h"); long form goes through BuildPluralWithNumberAlways, giving "0
		/// mins", "1 min" or "2 mins".
		/// </summary>
		private static void BuildDateAgeWORKER(ref string text, int value, string valueTextShort, string valueTextZero, string valueTextSingle, string valueTextPlural, bool useShortWords)
		{
			if (value > 0 || text.Length > 0)
			{
				if (text.Length > 0)
					text += ", ";
				if (useShortWords)
					text += value.ToStringInvariant() + valueTextShort;
				else
					text += BuildPluralWithNumberAlways(value, valueTextZero, valueTextSingle, valueTextPlural);
			}
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPlural(int value, string zero, string single, string multiple)
		{
			// Only exactly 1 picks the single word; negatives such as -1 get the multiple word.
			if (value == 0)
				return zero;

			if (value == 1)
				return single;

			return multiple;
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPluralWithNumberWhenNotZero(int value, string zero, string single, string multiple, NumberFormatInfo numberFormat = null)
		{
			// Zero returns the zero text alone, with no number. Otherwise the number is grouped
			// using numberFormat, or the current culture when it is null, so 1500 with "files"
			// gives "1,500 files".
			if (value == 0)
				return zero;

			string format = "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0";

			if (value == 1)
				return value.ToString(format, numberFormat) + " " + single;

			return value.ToString(format, numberFormat) + " " + multiple;
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPluralWithNumberAlways(int value, string zero, string single, string multiple, NumberFormatInfo numberFormat = null)
		{
			// Unlike the WhenNotZero variant, zero prints "0 " before the zero word, and that zero
			// does not go through numberFormat.
			if (value == 0)
				return "0 " + zero;

			string format = "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0";

			if (value == 1)
				return value.ToString(format, numberFormat) + " " + single;

			return value.ToString(format, numberFormat) + " " + multiple;
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPluralWithNumberAlways(long value, string zero, string single, string multiple, NumberFormatInfo numberFormat = null)
		{
			if (value == 0)
				return "0 " + zero;

			string format = "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0";

			if (value == 1)
				return value.ToString(format, numberFormat) + " " + single;

			return value.ToString(format, numberFormat) + " " + multiple;
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPluralWithNumberAlways(uint value, string zero, string single, string multiple, NumberFormatInfo numberFormat = null)
		{
			if (value == 0)
				return "0 " + zero;

			string format = "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0";

			if (value == 1)
				return value.ToString(format, numberFormat) + " " + single;

			return value.ToString(format, numberFormat) + " " + multiple;
		}

		/// <summary>
		/// Takes a number and two English words, and returns the correct singular/plural based on the number.
		/// </summary>
		public static string BuildPluralWithNumberAlways(decimal value, int decimalPlaces, bool forceDecimalPlaces, string zero, string single, string multiple, NumberFormatInfo numberFormat = null)
		{
			// Only exactly zero and exactly one pick the zero and single words; 1.5 takes the
			// multiple word.
			if (value == 0)
				return "0 " + zero;

			string extra = "";
			// Builds the fractional mask: two places with forceDecimalPlaces give ".00", so 2.5
			// prints "2.50", while without forcing they give ".##" and 2.5 prints "2.5". Zero or
			// negative places leave a whole number, rounded by the format.
			if (decimalPlaces > 0)
			{
				extra += ".";
				for (int i = 0; i < decimalPlaces; i++)
					if (forceDecimalPlaces)
						extra += "0";
					else
						extra += "#";
			}

			string format = "###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + extra;

			if (value == 1)
				return value.ToString(format, numberFormat) + " " + single;

			return value.ToString(format, numberFormat) + " " + multiple;
		}

		// -------------------------------------------------------------------------

		public enum FormatDataSizeModeEnum : uint
		{
			/// <summary>
			/// Each member's value is the step between units, so casting the mode gives the divisor
			/// directly.
			/// </summary>
			Divide1000 = 1000,
			Divide1024 = 1024,
		}

		public static string FormatDataSize(decimal size)
		{
			// Defaults to a "B" suffix, decimal places allowed and 1024 steps.
			return FormatDataSize(size, "B", true, FormatDataSizeModeEnum.Divide1024);
		}

		public static string FormatDataSize(decimal size, string suffix, bool allowDecimalPlaces, FormatDataSizeModeEnum mode)
		{
			// The sign is held apart, the absolute value is compared with the thresholds, and the
			// sign is put back in the division, so -2048 gives "-2 KB".
			decimal multiple = 1m;
			if (size < 0)
				multiple = -1m;
			decimal multiply = (uint)mode;
			size = Math.Abs(size);

			// The highest power reached wins: mode^4 gives T, ^3 G, ^2 M and ^1 K. With 1024
			// steps, 1572864 reaches 1024^2 = 1048576 and gives 1.5, shown as "1.5 MB" in a
			// dot-decimal culture. When allowed, decimals are rounded to 3, 2 and 1 places for T,
			// G and M.
			if (size >= multiply * multiply * multiply * multiply)
			{
				if (allowDecimalPlaces)
					return (Math.Round(multiple * size / (multiply * multiply * multiply * multiply), 3)).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "####") + " T" + suffix;
				else
					return (Math.Round(multiple * size / (multiply * multiply * multiply * multiply))).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0") + " T" + suffix;
			}
			else if (size >= multiply * multiply * multiply)
			{
				if (allowDecimalPlaces)
					return (Math.Round(multiple * size / (multiply * multiply * multiply), 2)).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "###") + " G" + suffix;
				else
					return (Math.Round(multiple * size / (multiply * multiply * multiply))).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0") + " G" + suffix;
			}
			else if (size >= multiply * multiply)
			{
				if (allowDecimalPlaces)
					return (Math.Round(multiple * size / (multiply * multiply), 1)).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0" + "." + "##") + " M" + suffix;
				else
					return (Math.Round(multiple * size / (multiply * multiply))).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0") + " M" + suffix;
			}
			else if (size >= multiply)
				return (Math.Round(multiple * size / multiply)).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0") + " K" + suffix;
			else
				return (Math.Round(multiple * size)).ToString("###" + "," + "###" + "," + "###" + "," + "###" + "," + "##0") + " " + suffix;
		}

		/// <summary>
		/// Converts an array of bytes into a comma delimited text list of bytes.
		/// </summary>
		public static string Format(byte[] values)
		{
			// Null gives "". Bytes are written in decimal, separated by ", ", so {1, 255} gives
			// "1, 255" and an empty array gives "".
			if (values == null)
				return "";

			StringBuilder sb = new StringBuilder();
			foreach (byte value in values)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(value.ToStringInvariant());
			}
			return sb.ToStringTrimmed();
		}

		// -------------------------------------------------------------------------

		public static string FormatVersionBF(string version, BFPublicEnums.BFVersionFormatEnum format)
		{
			try
			{
				// Null, blank or dot-only text gives "". Surrounding dots are trimmed and a lone
				// number gains ".0", so " 5. " becomes "5.0" before the conversion to Version.
				if (version == null)
					return "";
				version = version.Trim().Trim('.').Trim();
				if (version.Length == 0)
					return "";
				if (version.Contains(".") == false)
					version = version + ".0";

				return BFFormat.FormatVersionBFWORKER(version.ToVersion(), format);
			}
			catch (Exception ex)
			{
				// Any conversion or formatting failure is logged and yields "" instead of an
				// exception.
				BFLog.Write("BFFormat", "FormatVersionBF", ex);
				return "";
			}
		}

		public static string FormatVersionBF(Version version, BFPublicEnums.BFVersionFormatEnum format)
		{
			try
			{
				if (version == null)
					return "";
				return FormatVersionBFWORKER(version, format);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFormat", "GetVersion", ex);
				return "";
			}
		}

		private static string FormatVersionBFWORKER(Version version, BFPublicEnums.BFVersionFormatEnum format)
		{
			try
			{
				int ver1 = version.Major;
				int ver2 = version.Minor;
				// An undefined part (-1) counts as 0.
				int ver3 = Math.Max(0, version.Build);
				int ver4 = Math.Max(0, version.Revision);

				if (format == BFPublicEnums.BFVersionFormatEnum.CurrentVersion)
					return ver1.ToStringInvariant()
											+ "."
											+ ver2.ToStringInvariant()
											+ "."
											+ ver3.ToStringInvariant()
											+ "."
											+ ver4.ToStringInvariant();
				else
				{
					string revision = "";
					// Revision 0 adds nothing, and a revision outside 101 to 149, including 100
					// and 150, is appended as a fourth part.
					if (ver4 != 0)
					{
						if ((ver4 > 100 && ver4 < 150))
						{
							ver3++;
							if (ver3 >= 10)
							{
								ver3 = 0;
								ver2++;
								if (ver2 >= 10)
								{
									ver2 = 0;
									ver1++;
								}
							}

							if (format == BFPublicEnums.BFVersionFormatEnum.DownloadPage)
								revision = ", Beta " + (ver4 - 100).ToStringInvariant();
							else if (format == BFPublicEnums.BFVersionFormatEnum.Filename)
								revision = "-Beta" + (ver4 - 100).ToStringInvariant();
							else
								revision = " (Beta " + (ver4 - 100).ToStringInvariant() + ")";
						}
						else
							revision = "." + ver4.ToStringInvariant();
					}

					if (ver3 > 0)
						return ver1.ToStringInvariant()
												+ "."
												+ ver2.ToStringInvariant()
												+ "."
												+ ver3.ToStringInvariant()
												+ revision;
					return ver1.ToStringInvariant()
											+ "."
											+ ver2.ToStringInvariant()
											+ revision;
				}
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFormat", "GetVersion", ex);
				return "";
			}
		}

		public static string FormatVersionNotBF(Version version)
		{
			if (version == null)
				return "";
			// ToString() gives only the defined parts, so "1.2" stays "1.2".
			return FormatVersionNotBF(version.ToString());
		}

		public static string FormatVersionNotBF(string version)
		{
			if (version == null)
				return "";
			version = version.Trim();

			// Simplify "1.0.0.0" into "1.0.0"...
			for (int i = 0; i < 4; i++)
			{
				if (version.CountInstancesOrdinalIgnoreCase(".") > 1 && version.EndsWithOrdinalIgnoreCase(".0"))
					version = version.Remove(version.Length - 2, 2).Trim();
				else
					break;
			}

			return version;
		}

		// -------------------------------------------------------------------------

		internal static readonly char IndentChar = '\t';
		internal const int IndentCharCount = 1;

		public static string FormatJSON(string json)
		{
			try
			{
				if (json == null)
					return "";
				json = json.Trim();
				if (json.Length == 0)
					return "";

				// Input is validated before reformatting and output after. A failure at either
				// point lands in the catch, which logs it and returns the already trimmed input.
				if (BFJsonOLD.IsValid(json) == false)
					throw new Exception("JSON input is Invalid.");

				int indentLevel = 0;
				// Tracks whether the scan is inside a string literal, so brackets, commas, colons
				// and whitespace inside strings are copied as they are.
				bool inQuotes = false;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < json.Length; i++)
				{
					char ch = json[i];

					switch (ch)
					{
						// An opening bracket outside a string is followed by a newline and one
						// more indent level.
						case '{':
						case '[':
							sb.Append(ch);
							if (inQuotes == false)
							{
								sb.AppendLine();
								indentLevel++;
								for (int ii = 0; ii < indentLevel; ii++)
									sb.Append(IndentChar);
							}
							break;
						// A closing bracket gets a newline and one level less before it, so it
						// lines up with its opener.
						case '}':
						case ']':
							if (inQuotes == false)
							{
								sb.AppendLine();
								indentLevel--;
								for (int ii = 0; ii < indentLevel; ii++)
									sb.Append(IndentChar);
							}
							sb.Append(ch);
							break;
						case '"':
							sb.Append(ch);
							// A quote toggles the string state only when an even number of
							// backslashes precede it. In "a\"b" the middle quote has one and stays
							// inside, while in "a\\" the last quote has two and ends the string.
							bool escaped = false;
							int index = i;
							while ((index > 0) && (json[--index] == '\\'))
								escaped = !escaped;
							if (escaped == false)
								inQuotes = !inQuotes;
							break;
						// A comma outside a string starts a new line at the current indent, giving
						// one item per line.
						case ',':
							sb.Append(ch);
							if (inQuotes == false)
							{
								sb.AppendLine();
								for (int ii = 0; ii < indentLevel; ii++)
									sb.Append(IndentChar);
							}
							break;
						case ':':
							sb.Append(ch);
							// A colon outside a string gets one trailing space, as in "key":
							// value.
							if (inQuotes == false)
								sb.Append(" ");
							break;
						default:
							// Whitespace outside strings is dropped, because the layout is rebuilt
							// entirely by the rules above.
							if (inQuotes || (ch != ' ' && ch != '\t' && ch != '\r' && ch != '\n'))
								sb.Append(ch);
							break;
					}
				}

				// Trimming removes indent left at the ends. Validating again means a layout slip
				// falls back to the input.
				string result = sb.ToStringTrimmed();
				if (BFJsonOLD.IsValid(result) == false)
					throw new Exception("JSON output is Invalid.");

				return result;
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFormat", "FormatJSON", ex);
				return json;
			}
		}

		// -------------------------------------------------------------------------

		public static string FormatXML(string xml)
		{
			try
			{
				if (xml == null)
					return "";
				xml = xml.Trim();
				if (xml.Length == 0)
					return "";

				XmlDocument doc = new XmlDocument();
				// Parses the whole text; malformed input throws, and the catch logs it and returns
				// the trimmed input.
				doc.LoadXml(xml);

				using (MemoryStream ms = new MemoryStream())
				{
					using (XmlTextWriter tx = new XmlTextWriter(ms, System.Text.Encoding.Unicode))
					{
						// One IndentChar per level gives one tab per nesting depth, matching
						// FormatJSON.
						tx.Formatting = System.Xml.Formatting.Indented;
						tx.Indentation = 1;
						tx.IndentChar = IndentChar;
						// Writes every child node of the document, including an XML declaration if
						// the input had one.
						doc.WriteContentTo(tx);
						// Flushing pushes buffered text into the stream before it is read back.
						tx.Flush();
						ms.Flush();

						// Writing left the position at the end, so without this rewind ReadToEnd
						// would return nothing.
						ms.Position = 0;

						using (StreamReader sr = new StreamReader(ms))
							return sr.ReadToEnd().Trim();
					}
				}
			}
			catch (Exception ex)
			{
				BFLog.Write("BFFormat", "FormatXML", ex);
				return xml;
			}
		}
	}
}
