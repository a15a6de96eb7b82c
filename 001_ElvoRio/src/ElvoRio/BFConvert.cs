using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace ElvoRio
{
	public static class BFConvert
	{
		/// <summary>
		/// Maps an integer to a BFCodeLanguageEnum member through BFEnums, passing CSharp as the
		/// fallback argument. The To… enum helpers below work the same way, each with its own
		/// fallback: NULL, or ErrorUnknown for response status.
		/// </summary>
		public static BFPublicEnums.BFCodeLanguageEnum ToBFCodeLanguage(int value)
		{
			return BFEnums<BFPublicEnums.BFCodeLanguageEnum>.GetValueByValueINT(value, BFPublicEnums.BFCodeLanguageEnum.CSharp);
		}

		public static BFPublicEnums.BFAPIAppIDEnum ToBFAPIAppID(int value)
		{
			return BFEnums<BFPublicEnums.BFAPIAppIDEnum>.GetValueByValueINT(value, BFPublicEnums.BFAPIAppIDEnum.NULL);
		}

		public static BFPublicEnums.BFLicenseKeyTypeEnum ToBFLicenseKeyType(int licenseKeyType)
		{
			return BFEnums<BFPublicEnums.BFLicenseKeyTypeEnum>.GetValueByValueINT(licenseKeyType, BFPublicEnums.BFLicenseKeyTypeEnum.NULL);
		}

		public static BFPublicEnums.BFAPIResponseStatusEnum ToBFAPIResponseStatus(int value)
		{
			return BFEnums<BFPublicEnums.BFAPIResponseStatusEnum>.GetValueByValueINT(value, BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown);
		}

		public static BFPublicEnums.BFAPIItemTypeIDEnum ToBFAPIItemTypeID(int value)
		{
			return BFEnums<BFPublicEnums.BFAPIItemTypeIDEnum>.GetValueByValueINT(value, BFPublicEnums.BFAPIItemTypeIDEnum.NULL);
		}

		/// <summary>
		/// Null input becomes an empty string inside ToString, so Trim is never called on null.
		/// </summary>
		public static string ToStringTrim(object value)
		{
			return ToString(value).Trim();
		}

		/// <summary>
		/// Returns an empty string instead of null for a null reference, for a ToString that
		/// returns null, and for a ToString override that throws. Every helper here that works from
		/// text relies on this.
		/// </summary>
		public static string ToString(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null))
				{
					return "";
				}
				return value.ToString() ?? "";
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Removes markup through BFHTML.RemoveHTML, with its fourth argument fixed to false. Null
		/// input, or any exception from the stripping, gives an empty string.
		/// </summary>
		public static string ToStringRemoveHTML(object value, bool removeAngleBrackets, bool replaceBRWithNewLine)
		{
			try
			{
				if (object.ReferenceEquals(value, null))
				{
					return "";
				}
				return BFHTML.RemoveHTML(value.ToString() ?? "", removeAngleBrackets, replaceBRWithNewLine, false);
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Splits the text on commas and drops empty entries, so "a,,b," gives "a" and "b". Entries
		/// are not trimmed, so "a, b" gives "a" and " b".
		/// </summary>
		public static string[] ToStringArray(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null))
				{
					return new string[0];
				}
				return ToString(value).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			}
			catch
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Parses the value's text with the Guid constructor. Null, empty and malformed input all
		/// return Guid.Empty, so a caller cannot tell a bad value from an empty one.
		/// </summary>
		public static Guid ToGuid(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return Guid.Empty;
				}
				return new Guid(value.ToString() ?? "");
			}
			catch
			{
				return Guid.Empty;
			}
		}

		/// <summary>
		/// Formats the result of ToGuid, so invalid input gives the text of Guid.Empty rather than
		/// an empty string.
		/// </summary>
		public static string ToGuidString(object value)
		{
			try
			{
				return ToGuid(value).ToStringLowerInvariant();
			}
			catch
			{
			}
			return Guid.Empty.ToStringLowerInvariant();
		}

		/// <summary>
		/// The empty-text check comes before Convert, so "" gives 0 instead of raising
		/// FormatException. Values outside 0–255, such as 256 or -1, overflow inside Convert and
		/// are caught, which also gives 0.
		/// </summary>
		public static byte ToByte(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0;
				}
				return Convert.ToByte(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Convert.ToInt32 rounds a boxed double or decimal to the nearest even integer (2.5 gives
		/// 2, 3.5 gives 4). A string must be an integer literal, so "2.5" throws and returns 0.
		/// Overflowing input such as "3000000000" also returns 0.
		/// </summary>
		public static int ToInt(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0;
				}
				return Convert.ToInt32(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Null or empty input gives an empty string, but non-empty text that cannot be parsed goes
		/// through ToInt and gives "0".
		/// </summary>
		public static string ToIntString(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return "";
				}
				return ToInt(value).ToStringInvariant();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Negative input overflows Convert.ToUInt32 and is caught, giving 0u.
		/// </summary>
		public static uint ToUInt(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0u;
				}
				return Convert.ToUInt32(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0u;
			}
		}

		/// <summary>
		/// Values below 0 or above 65535 overflow and give 0.
		/// </summary>
		public static ushort ToUShort(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0;
				}
				return Convert.ToUInt16(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0;
			}
		}

		public static string ToUIntString(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return "";
				}
				return ToUInt(value).ToStringInvariant();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// ToIntPtr, ToDateTimeFromLong and ToTimeSpanFromLong all rely on this method falling back
		/// to 0.
		/// </summary>
		public static long ToLong(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0L;
				}
				return Convert.ToInt64(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0L;
			}
		}

		public static string ToLongString(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return "";
				}
				return ToLong(value).ToStringInvariant();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Goes through ToDecimal first, so "12.7" becomes 12.7m and Convert.ToUInt64 rounds it to
		/// 13, while ToLong would reject that text. Negative values and values beyond the ulong
		/// range overflow and give 0.
		/// </summary>
		public static ulong ToULong(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0uL;
				}
				return Convert.ToUInt64((object)ToDecimal(value), CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0uL;
			}
		}

		public static string ToULongString(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return "";
				}
				return ToULong(value).ToStringInvariant();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Text that starts with "0x" in any case is read as hexadecimal by Convert.ToInt64(text,
		/// 16), which accepts the prefix, so "0x1F" gives 31. Other text goes through ToLong, so
		/// decimal digits only. In a 32-bit process the IntPtr constructor throws for values
		/// outside the int range, and the result is IntPtr.Zero.
		/// </summary>
		public static IntPtr ToIntPtr(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null))
				{
					return IntPtr.Zero;
				}
				string text = ToString(value).Trim();
				if (text.Length == 0)
				{
					return IntPtr.Zero;
				}
				if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				{
					return new IntPtr(Convert.ToInt64(text, 16));
				}
				return new IntPtr(ToLong(text));
			}
			catch
			{
				return IntPtr.Zero;
			}
		}

		[Obsolete("Use ToDecimal for better accuracy.")]
		public static double ToDouble(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0.0;
				}
				return Convert.ToDouble(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0.0;
			}
		}

		/// <summary>
		/// Because the invariant culture is used, '.' is the decimal separator whatever the machine
		/// culture. ToULong depends on this method returning 0m for unparsable text.
		/// </summary>
		public static decimal ToDecimal(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return 0m;
				}
				return Convert.ToDecimal(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return 0m;
			}
		}

		/// <summary>
		/// Invariant culture reads numeric dates month-first, following its MM/dd/yyyy pattern.
		/// ToDateTimeCurrentCulture below uses the machine's culture instead.
		/// </summary>
		public static DateTime ToDateTime(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return DateTime.MinValue;
				}
				return Convert.ToDateTime(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		public static DateTime ToDateTimeCurrentCulture(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null) || (value.ToString() ?? "").Length == 0)
				{
					return DateTime.MinValue;
				}
				return Convert.ToDateTime(value, (IFormatProvider)CultureInfo.CurrentCulture);
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Returns MinValue unless value and format have the same length, so only fixed-width
		/// formats can succeed, for example "yyyyMMddHHmmss" with a 14-character value.
		/// DateTimeStyles.None also rejects leading or trailing whitespace.
		/// </summary>
		public static DateTime ToDateTimeExact(string value, string format)
		{
			try
			{
				if (value == null || value.Length == 0 || format == null || format.Length == 0)
				{
					return DateTime.MinValue;
				}
				if (value.Length != format.Length)
				{
					return DateTime.MinValue;
				}
				if (!DateTime.TryParseExact(value, format, (IFormatProvider)CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
				{
					return DateTime.MinValue;
				}
				return result;
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Reads the number as ticks. Unparsable input becomes 0 through ToLong and gives
		/// DateTime.MinValue, and tick counts the constructor rejects are caught and give MinValue
		/// too.
		/// </summary>
		public static DateTime ToDateTimeFromLong(object value)
		{
			try
			{
				return new DateTime(ToLong(value));
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Reads the number as ticks, so unparsable input becomes 0 through ToLong and gives
		/// TimeSpan.Zero, not MinValue.
		/// </summary>
		public static TimeSpan ToTimeSpanFromLong(object value)
		{
			try
			{
				return new TimeSpan(ToLong(value));
			}
			catch
			{
				return TimeSpan.MinValue;
			}
		}

		/// <summary>
		/// The order of checks matters. Anything whose ToInt is 1 is true first: the int 1, the
		/// string "1", or a double 1.2 after rounding. The strings "" and "0" are false. Everything
		/// else goes to Convert.ToBoolean, which reads "true"/"false" in any case and treats a
		/// nonzero number such as the int 2 as true. A string like "2" or "yes" cannot be parsed
		/// there and gives false.
		/// </summary>
		public static bool ToBool(object value)
		{
			try
			{
				if (object.ReferenceEquals(value, null))
				{
					return false;
				}
				if (ToInt(value) == 1)
				{
					return true;
				}
				if (value as string == "")
				{
					return false;
				}
				if (value as string == "0")
				{
					return false;
				}
				if (value as string == "1")
				{
					return true;
				}
				return Convert.ToBoolean(value, (IFormatProvider)CultureInfo.InvariantCulture);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Looks up a BFProductID member by name through BFEnums, passing NULL as the fallback
		/// argument.
		/// </summary>
		public static BFPublicEnums.BFProductID ToProductIDByName(string name)
		{
			return BFEnums<BFPublicEnums.BFProductID>.GetValueByName(name, BFPublicEnums.BFProductID.NULL);
		}

		/// <summary>
		/// Passes the value through ToInt first, so strings, boxed numbers and null all work;
		/// unparsable input looks up 0.
		/// </summary>
		public static BFPublicEnums.BFProductID ToProductIDByValue(object value)
		{
			return BFEnums<BFPublicEnums.BFProductID>.GetValueByValueINT(ToInt(value), BFPublicEnums.BFProductID.NULL);
		}

		public static int ToProductIDByValueInt(object value)
		{
			return (int)ToProductIDByValue(value);
		}

		public static string ToProductIDByValueIntString(object value)
		{
			return ToProductIDByValueInt(value).ToStringInvariant();
		}

		/// <summary>
		/// Reads comma-separated numbers such as "1, 2,255" into bytes. ToInt allows the
		/// surrounding spaces, and an entry it cannot parse becomes 0. A single entry outside
		/// 0–255, or null text, discards everything and returns an empty list.
		/// </summary>
		public static List<byte> ToByteArray(string text)
		{
			try
			{
				string[] array = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				List<byte> list = new List<byte>();
				for (int i = 0; i < array.Length; i++)
				{
					int num = ToInt(array[i]);
					if (num < 0 || num > 255)
					{
						throw new Exception("Value out of range (0-255).");
					}
					list.Add((byte)num);
				}
				return list;
			}
			catch
			{
			}
			return new List<byte>();
		}

		/// <summary>
		/// Splits like ToByteArray but has no range check: bad entries become 0, and null text
		/// gives an empty list.
		/// </summary>
		public static List<int> ToIntArray(string text)
		{
			try
			{
				string[] array = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				List<int> list = new List<int>();
				foreach (string value in array)
				{
					list.Add(ToInt(value));
				}
				return list;
			}
			catch
			{
			}
			return new List<int>();
		}

		/// <summary>
		/// A null list throws inside this method and gives an empty string.
		/// </summary>
		public static string ByteArrayToString(List<byte> data)
		{
			try
			{
				return ByteArrayToString(data.ToArray());
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Produces the comma-and-space format that ToByteArray reads back; for example the bytes
		/// 1, 2 and 255 give "1, 2, 255".
		/// </summary>
		public static string ByteArrayToString(byte[] data)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					return "";
				}
				string text = "";
				byte[] array = data;
				for (int i = 0; i < array.Length; i++)
				{
					byte b = array[i];
					if (text.Length > 0)
					{
						text += ", ";
					}
					text += b.ToString();
				}
				return text.Trim();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Counts milliseconds from the Unix epoch without adjusting for Kind or time zone, so the
		/// result is a standard Unix timestamp only when date is UTC. The cast to long drops any
		/// fraction, rounding toward zero.
		/// </summary>
		public static long DateTimeToUnixTimeMS(DateTime date)
		{
			return (long)date.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
		}

		public static long DateTimeToUnixTimeSEC(DateTime date)
		{
			return (long)date.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
		}

		/// <summary>
		/// Reverses DateTimeToUnixTimeSEC. The result is counted from the epoch but has
		/// DateTimeKind.Unspecified.
		/// </summary>
		public static DateTime UnixTimeToDateTime(long timestamp)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds((double)timestamp);
		}

		public static Version ToVersion(object value)
		{
			try
			{
				if (value == null)
				{
					return new Version(0, 0, 0, 0);
				}
				string text = ToString(value).Trim();
				if (text.Length == 0)
				{
					return new Version(0, 0, 0, 0);
				}
				if (!text.ContainsOrdinalIgnoreCase("."))
				{
					int num = ToInt(text);
					if (num <= 0)
					{
						return new Version(0, 0, 0, 0);
					}
					return new Version(num, 0, 0, 0);
				}
				Version version = new Version(text);
				int major = version.Major;
				if (major < 0)
				{
					major = 0;
				}
				int minor = version.Minor;
				if (minor < 0)
				{
					minor = 0;
				}
				int build = version.Build;
				if (build < 0)
				{
					build = 0;
				}
				int revision = version.Revision;
				if (revision < 0)
				{
					revision = 0;
				}
				return new Version(major, minor, build, revision);
			}
			catch
			{
				return new Version(0, 0, 0, 0);
			}
		}

		public static string ToVersionString4(object value)
		{
			try
			{
				if (value == null)
				{
					return "0.0.0.0";
				}
				return ToVersion(value).ToString(4);
			}
			catch
			{
				return "0.0.0.0";
			}
		}

		/// <summary>
		/// Packs up to 32 bits with bit 0 as the least significant bit, so the bits true, false,
		/// true give 5. Null, or more than 32 bits, gives 0.
		/// </summary>
		public static int BitArrayToInt(BitArray values)
		{
			try
			{
				if (values == null)
				{
					throw new Exception("Values is NULL.");
				}
				if (values.Length > 32)
				{
					throw new ArgumentException("Values length is invalid.");
				}
				int[] array = new int[1];
				values.CopyTo(array, 0);
				return array[0];
			}
			catch
			{
			}
			return 0;
		}

		/// <summary>
		/// Unlike BitArrayToInt, this needs exactly 32 bits; any other length gives 0.
		/// </summary>
		public static uint BitArrayToUInt(BitArray values)
		{
			try
			{
				if (values == null)
				{
					throw new Exception("Values is NULL.");
				}
				if (values.Length != 32)
				{
					throw new ArgumentException("Values length is invalid.");
				}
				uint[] array = new uint[1];
				values.CopyTo(array, 0);
				return array[0];
			}
			catch
			{
			}
			return 0u;
		}

		/// <summary>
		/// Sizes the buffer from stream.Length, so the stream must support Length, and reads it
		/// with one Read call. If that call returns fewer bytes than Length, it throws. With
		/// seekToBeginning false, reading starts at the current position, so the stream must
		/// already be at position 0 for the count to match. Unlike the other helpers, exceptions
		/// reach the caller.
		/// </summary>
		public static byte[] StreamToByteArrayTHROWS(System.IO.Stream stream, bool seekToBeginning)
		{
			if (seekToBeginning)
			{
				stream.Seek(0L, System.IO.SeekOrigin.Begin);
			}
			byte[] array = new byte[stream.Length];
			int num = stream.Read(array, 0, array.Length);
			if (num != array.Length)
			{
				throw new Exception("StreamToByteArray: Invalid Data Length: " + array.Length.ToStringInvariant() + " vs " + num.ToStringInvariant());
			}
			return array;
		}

		/// <summary>
		/// BitConverter gives the bytes in machine order. On little-endian hardware bytes[0] is the
		/// lowest byte, so 0x11223344 gives A=0x44, R=0x33, G=0x22, B=0x11.
		/// </summary>
		public static Color UIntToColourARGB(uint value)
		{
			try
			{
				byte[] bytes = BitConverter.GetBytes(value);
				if (bytes.Length != 4)
				{
					throw new Exception("Invalid Byte Count.");
				}
				return Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "UIntToColourARGB", "Value: " + value.ToStringInvariant(), ex, "UIntToColourARGB", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 700);
			}
			return Color.Transparent;
		}

		/// <summary>
		/// Takes red, green and blue from the one-argument overload, then replaces its alpha with
		/// alphaOverride.
		/// </summary>
		public static Color UIntToColourRGBA(uint value, byte alphaOverride)
		{
			try
			{
				return Color.FromArgb(alphaOverride, UIntToColourRGBA(value));
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "UIntToColourRGBA", "Value: " + value.ToStringInvariant(), ex, "UIntToColourRGBA", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 713);
			}
			return Color.Transparent;
		}

		/// <summary>
		/// On little-endian hardware 0x11223344 gives A=0x11, R=0x44, G=0x33, B=0x22.
		/// </summary>
		public static Color UIntToColourRGBA(uint value)
		{
			try
			{
				byte[] bytes = BitConverter.GetBytes(value);
				if (bytes.Length != 4)
				{
					throw new Exception("Invalid Byte Count.");
				}
				return Color.FromArgb(bytes[3], bytes[0], bytes[1], bytes[2]);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "UIntToColourRGBA", "Value: " + value.ToStringInvariant(), ex, "UIntToColourRGBA", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 730);
			}
			return Color.Transparent;
		}

		/// <summary>
		/// On little-endian hardware 0x11223344 gives A=0x11, R=0x22, G=0x33, B=0x44.
		/// </summary>
		public static Color UIntToColourBGRA(uint value)
		{
			try
			{
				byte[] bytes = BitConverter.GetBytes(value);
				if (bytes.Length != 4)
				{
					throw new Exception("Invalid Byte Count.");
				}
				return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "UIntToColourBGRA", "Value: " + value.ToStringInvariant(), ex, "UIntToColourBGRA", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 747);
			}
			return Color.Transparent;
		}

		/// <summary>
		/// On little-endian hardware 0x11223344 gives A=0x44, R=0x11, G=0x22, B=0x33.
		/// </summary>
		public static Color UIntToColourABGR(uint value)
		{
			try
			{
				byte[] bytes = BitConverter.GetBytes(value);
				if (bytes.Length != 4)
				{
					throw new Exception("Invalid Byte Count.");
				}
				return Color.FromArgb(bytes[0], bytes[3], bytes[2], bytes[1]);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "UIntToColourABGR", "Value: " + value.ToStringInvariant(), ex, "UIntToColourABGR", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 764);
			}
			return Color.Transparent;
		}

		/// <summary>
		/// Null or empty input gives an empty string. With insertLineBreaks, the standard encoder
		/// breaks lines every 76 characters.
		/// </summary>
		public static string ConvertToBase64String(byte[] value, bool insertLineBreaks = false)
		{
			try
			{
				if (value == null || value.Length == 0)
				{
					return "";
				}
				Base64FormattingOptions options = Base64FormattingOptions.None;
				if (insertLineBreaks)
				{
					options = Base64FormattingOptions.InsertLineBreaks;
				}
				return Convert.ToBase64String(value, options).Trim();
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertToBase64String", "Value: " + BFFormat.Format(value), ex, "ConvertToBase64String", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 784);
			}
			return "";
		}

		/// <summary>
		/// Encodes the text as UTF-16 little-endian (Encoding.Unicode), so "A" becomes "QQA=". It
		/// must be decoded with ConvertFromBase64String, not the UTF8 variant. Null input throws
		/// inside GetBytes, is logged, and gives "".
		/// </summary>
		public static string ConvertToBase64String(string value)
		{
			try
			{
				return Convert.ToBase64String(Encoding.Unicode.GetBytes(value), Base64FormattingOptions.None).Trim();
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertToBase64String", "Value: " + BFFormat.Format(value), ex, "ConvertToBase64String", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 797);
			}
			return "";
		}

		/// <summary>
		/// On invalid Base64 or null input it logs and returns null, not an empty array.
		/// </summary>
		public static byte[] ConvertFromBase64StringToByteArray(string valueBase64Encoded)
		{
			try
			{
				return Convert.FromBase64String(valueBase64Encoded);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertFromBase64StringToByteArray", "Value: " + BFFormat.Format(valueBase64Encoded), ex, "ConvertFromBase64StringToByteArray", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 810);
			}
			return null;
		}

		/// <summary>
		/// Expects UTF-16 bytes like those written by ConvertToBase64String(string). Invalid Base64
		/// is logged and gives an empty string.
		/// </summary>
		public static string ConvertFromBase64String(string valueBase64Encoded)
		{
			try
			{
				return Encoding.Unicode.GetString(Convert.FromBase64String(valueBase64Encoded));
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertFromBase64String", "Value: " + BFFormat.Format(valueBase64Encoded), ex, "ConvertFromBase64String", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 823);
			}
			return "";
		}

		/// <summary>
		/// Encodes the text as UTF-8, so "A" becomes "QQ==" here but "QQA=" with the UTF-16
		/// overload.
		/// </summary>
		public static string ConvertToBase64StringUTF8(string value)
		{
			try
			{
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(value), Base64FormattingOptions.None).Trim();
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertToBase64StringUTF8", "Value: " + BFFormat.Format(value), ex, "ConvertToBase64StringUTF8", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 836);
			}
			return "";
		}

		public static string ConvertFromBase64StringUTF8(string valueBase64Encoded)
		{
			try
			{
				return Encoding.UTF8.GetString(Convert.FromBase64String(valueBase64Encoded));
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertFromBase64StringUTF8", "Value: " + BFFormat.Format(valueBase64Encoded), ex, "ConvertFromBase64StringUTF8", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 849);
			}
			return "";
		}

		/// <summary>
		/// Replaces the three Base64 characters that are special in URLs: '+' becomes '_', '='
		/// becomes '-' and '/' becomes '*'. Null or whitespace-only input gives an empty string and
		/// is not encoded.
		/// </summary>
		public static string ConvertToBase64StringWebUrlSafe(string value)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					return "";
				}
				return Convert.ToBase64String(Encoding.Unicode.GetBytes(value), Base64FormattingOptions.None).Trim().ReplaceOrdinalIgnoreCase("+", "_")
					.ReplaceOrdinalIgnoreCase("=", "-")
					.ReplaceOrdinalIgnoreCase("/", "*");
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertToBase64StringWebUrlSafe", "Value: " + BFFormat.Format(value), ex, "ConvertToBase64StringWebUrlSafe", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 869);
			}
			return "";
		}

		/// <summary>
		/// Undoes the three replacements made by ConvertToBase64StringWebUrlSafe, then decodes the
		/// bytes as UTF-16 text.
		/// </summary>
		public static string ConvertFromBase64StringWebUrlSafe(string valueBase64Encoded)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(valueBase64Encoded))
				{
					return "";
				}
				valueBase64Encoded = valueBase64Encoded.ReplaceOrdinalIgnoreCase("_", "+").ReplaceOrdinalIgnoreCase("-", "=").ReplaceOrdinalIgnoreCase("*", "/");
				return Encoding.Unicode.GetString(Convert.FromBase64String(valueBase64Encoded));
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ConvertFromBase64StringWebUrlSafe", "Value: " + BFFormat.Format(valueBase64Encoded), ex, "ConvertFromBase64StringWebUrlSafe", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.cs", 890);
			}
			return "";
		}

		/// <summary>
		/// Accepts "R,G,B" or "A,R,G,B". With four parts the first is alpha; with three, alpha is
		/// 255. For example "128,255,0,0" gives half-transparent red. A wrong part count or any
		/// part outside 0–255 throws and gives Transparent, while a part that cannot be parsed
		/// becomes 0 through ToInt.
		/// </summary>
		public static Color ToColorFromStringRGB(string value)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					return Color.Transparent;
				}
				string[] array = value.SplitOrdinalIgnoreCase(",", true, false);
				if (array.Length != 3 && array.Length != 4)
				{
					throw new Exception("Invalid number of values specified (should be x,x,x or x,x,x,x).");
				}
				// num is the index of the next part to read. It moves past alpha only when four
				// parts are given, so the same three reads serve both layouts.
				int num = 0;
				int num2 = 255;
				if (array.Length == 4)
				{
					num2 = ToInt(array[num++]);
					if (num2 < 0 || num2 > 255)
					{
						throw new Exception("Alpha value is out of range (0-255).");
					}
				}
				int num3 = ToInt(array[num++]);
				if (num3 < 0 || num3 > 255)
				{
					throw new Exception("Red value is out of range (0-255).");
				}
				int num4 = ToInt(array[num++]);
				if (num4 < 0 || num4 > 255)
				{
					throw new Exception("Green value is out of range (0-255).");
				}
				int num5 = ToInt(array[num++]);
				if (num5 < 0 || num5 > 255)
				{
					throw new Exception("Blue value is out of range (0-255).");
				}
				return Color.FromArgb(num2, num3, num4, num5);
			}
			catch
			{
				return Color.Transparent;
			}
		}
	}
	/// <summary>
	/// Builds a struct from raw bytes using its marshalled layout. The data length must equal
	/// Marshal.SizeOf of T exactly; otherwise, as for null or empty data, default(T) is returned.
	/// </summary>
	public static class BFConvertGeneric<T> where T: struct
	{
		public static T ByteArrayToStructure(byte[] data)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					return default(T);
				}
				if (System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)) != data.Length)
				{
					return default(T);
				}
				// The bytes are copied into a BFSafeNativeMemory block, which is disposed when the
				// using block ends. PtrToStructure therefore has to build the managed value inside
				// that block.
				using (BFSafeNativeMemory bFSafeNativeMemory = new BFSafeNativeMemory("ByteArrayToStructure", data.Length, true, true))
				{
					System.Runtime.InteropServices.Marshal.Copy(data, 0, bFSafeNativeMemory.Pointer, bFSafeNativeMemory.Size);
					object structure = System.Runtime.InteropServices.Marshal.PtrToStructure(bFSafeNativeMemory.Pointer, typeof(T));
					if (structure == null)
					{
						return default(T);
					}
					return (T)structure;
				}
			}
			catch (Exception ex)
			{
				BFLog.Write("BFConvert", "ByteArrayToStructure", ex, "ByteArrayToStructure", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Convert\\BFConvert.Generic.cs", 30);
			}
			return default(T);
		}
	}
}
