/*
 * Computes a table-driven, reflected CRC-32 of a string's UTF-16 bytes, starting from all ones and
 * inverting at the end; the table is rebuilt on each call.
 */
using Sys = System;
using SysTxt = System.Text;

namespace ElvoRio
{
	public static partial class BFHash
	{
		private const uint CRC32Seed = 0xffffffff;
		private const uint CRC32Poly = 0xedb88320;

		public static bool GetHashCRC32(string text, out uint crcValue)
		{
			try
			{
				// Null or empty text yields 0 and reports success.
				if (text == null || text.Length == 0)
				{
					crcValue = 0;
					return true;
				}

				uint[] table = new uint[256];

				// Calculate the table.
				for (uint i = 0; i < table.Length; ++i)
				{
					uint temp = i;
					for (uint j = 8; j > 0; --j)
					{
						if ((temp & 1) == 1)
						{
							temp = (uint)((temp >> 1) ^ CRC32Poly);
						}
						else
						{
							temp >>= 1;
						}
					}
					table[i] = temp;
				}

				// Calculate the CRC32.
				crcValue = CRC32Seed;
				// Encoding.Unicode gives little-endian UTF-16, so "A" is hashed as the bytes 0x41
				// and 0x00.
				byte[] bytes = SysTxt.Encoding.Unicode.GetBytes(text);
				for (int i = 0; i < bytes.Length; ++i)
					crcValue = table[(crcValue ^ bytes[i]) & 0xFF] ^ (crcValue >> 8);

				// Invert the bits.
				crcValue ^= CRC32Seed;
				return true;
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashCRC32", ex);
				crcValue = 0;
				return false;
			}
		}
	}
}
