/*
 * Computes MD5, SHA-1 and SHA-256 digests of byte arrays, encoded strings and streams, returning
 * lowercase hex without separators, and checks whether a string has the shape of such a digest.
 * Every public hash method builds a new provider and hands it to GetHashAsByteArray, which
 * disposes it after a single use. Failures are logged through BFLog and turned into an empty
 * string or empty array. Null data or text gives the same empty result without logging.
 */
using Sys = System;
using SysIo = System.IO;
using SysSec = System.Security.Cryptography;
using SysTxt = System.Text;
using SysTxtRegEx = System.Text.RegularExpressions;

namespace ElvoRio
{
	public static partial class BFHash
	{
		public static string GetHashMD5(byte[] data)
		{
			try
			{
				if (data == null)
					return "";
				return GetHashAsString(new SysSec.MD5CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashMD5", ex);
				return "";
			}
		}

		public static string GetHashMD5(string text, SysTxt.Encoding encoding)
		{
			try
			{
				if (text == null)
					return "";
				// A null encoding throws inside the try, so it is logged and gives "" like any
				// other failure.
				return GetHashAsString(new SysSec.MD5CryptoServiceProvider(), encoding.GetBytes(text));
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashMD5", ex);
				return "";
			}
		}

		public static byte[] GetHashMd5AsByteArray(byte[] data)
		{
			try
			{
				// This form returns the raw 16-byte digest, or an empty array for null data or any
				// failure.
				if (data == null)
					return new byte[0];
				return GetHashAsByteArray(new SysSec.MD5CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write(ex);
				return new byte[0];
			}
		}

		public static string GetHashSHA1(byte[] data)
		{
			try
			{
				if (data == null)
					return "";
				return GetHashAsString(new SysSec.SHA1CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA1", ex);
				return "";
			}
		}

		public static string GetHashSHA1(string text, SysTxt.Encoding encoding)
		{
			try
			{
				if (text == null)
					return "";
				return GetHashAsString(new SysSec.SHA1CryptoServiceProvider(), encoding.GetBytes(text));
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA1", ex);
				return "";
			}
		}

		/// <summary>
		/// With seek0 false, the hash covers only the rest from the current position.
		/// </summary>
		public static string GetHashSHA1(SysIo.Stream stream, bool seek0)
		{
			try
			{
				if (seek0)
					stream.Seek(0, SysIo.SeekOrigin.Begin);
				// The rest of the stream is read into memory in one call. Length and Seek need a
				// seekable stream, and a short read counts as failure, so the result is either the
				// full digest or "".
				byte[] data = new byte[stream.Length - stream.Position];
				if (stream.Read(data, 0, data.Length) != data.Length)
					throw new Sys.Exception("Read length is invalid.");
				return GetHashAsString(new SysSec.SHA1CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA1", ex);
				return "";
			}
		}

		public static string GetHashSHA256(byte[] data)
		{
			try
			{
				if (data == null)
					return "";
				return GetHashAsString(new SysSec.SHA256CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA256", ex);
				return "";
			}
		}

		public static string GetHashSHA256(string text, SysTxt.Encoding encoding)
		{
			try
			{
				if (text == null)
					return "";
				return GetHashAsString(new SysSec.SHA256CryptoServiceProvider(), encoding.GetBytes(text));
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA256", ex);
				return "";
			}
		}

		public static string GetHashSHA256(SysIo.Stream stream, bool seek0)
		{
			try
			{
				if (seek0)
					stream.Seek(0, SysIo.SeekOrigin.Begin);
				byte[] data = new byte[stream.Length - stream.Position];
				if (stream.Read(data, 0, data.Length) != data.Length)
					throw new Sys.Exception("Read length is invalid.");
				return GetHashAsString(new SysSec.SHA256CryptoServiceProvider(), data);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashSHA256", ex);
				return "";
			}
		}

		// -------------------------------------------------------------------------

		private static string GetHashAsString(SysSec.HashAlgorithm hashAlgorithm, byte[] data)
		{
			// BitConverter gives text like "0A-FF"; removing the dashes and lower-casing gives
			// "0aff".
			return Sys.BitConverter.ToString(GetHashAsByteArray(hashAlgorithm, data)).Replace("-", "").ToLowerInvariant();
		}

		private static byte[] GetHashAsByteArray(SysSec.HashAlgorithm hashAlgorithm, byte[] data)
		{
			if (data == null)
				data = new byte[0];

			// The using disposes the provider passed in, so each instance serves exactly one call.
			using (hashAlgorithm)
				return hashAlgorithm.ComputeHash(data);
		}

		// -------------------------------------------------------------------------

		public static bool IsValidHashMD5(string hash)
		{
			try
			{
				if (hash == null)
					return false;
				// The length must match the hex digest size: 16 bytes are 32 characters here, 20
				// are 40 for SHA-1 and 32 are 64 for SHA-256. The pattern then allows only letters
				// and digits.
				if (hash.Length != 32)
					return false;
				SysTxtRegEx.Regex regex = new SysTxtRegEx.Regex("^[a-zA-Z0-9]+$", SysTxtRegEx.RegexOptions.IgnoreCase | SysTxtRegEx.RegexOptions.Singleline);
				return regex.IsMatch(hash);
			}
			catch
			{
				return false;
			}
		}

		public static bool IsValidHashSHA1(string hash)
		{
			try
			{
				if (hash == null)
					return false;
				if (hash.Length != 40)
					return false;
				SysTxtRegEx.Regex regex = new SysTxtRegEx.Regex("^[a-zA-Z0-9]+$", SysTxtRegEx.RegexOptions.IgnoreCase | SysTxtRegEx.RegexOptions.Singleline);
				return regex.IsMatch(hash);
			}
			catch
			{
				return false;
			}
		}

		public static bool IsValidHashSHA256(string hash)
		{
			try
			{
				if (hash == null)
					return false;
				if (hash.Length != 64)
					return false;
				SysTxtRegEx.Regex regex = new SysTxtRegEx.Regex("^[a-zA-Z0-9]+$", SysTxtRegEx.RegexOptions.IgnoreCase | SysTxtRegEx.RegexOptions.Singleline);
				return regex.IsMatch(hash);
			}
			catch
			{
				return false;
			}
		}
	}
}
