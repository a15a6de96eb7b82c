using Sys = System;

namespace ElvoRio
{
	public static partial class BFHash
	{
		/// <summary>
		/// A null array is logged and gives false with crcValue 0.
		/// </summary>
		public static bool GetHashCRC64(byte[] data, out ulong crcValue)
		{
			try
			{
				if (data == null)
					throw new Sys.Exception("Data is NULL.");
				return GetHashCRC64(data, 0, data.Length, out crcValue);
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashCRC64", ex);
				crcValue = 0;
				return false;
			}
		}

		/// <summary>
		/// The bits need to be inverted at the end of the while() loop.
		/// </summary>
		public static bool GetHashCRC64(byte[] data, int indexStart, int length, out ulong crcValue)
		{
			try
			{
				if (data == null)
					throw new Sys.Exception("Data is NULL.");

				// The table is built on every call, using the reflected polynomial shown below.
				ulong[] crc_tableCRC64 = new ulong[256];

				// Calculate the table.
				for (ulong i = 0; i < 256; ++i)
				{
					ulong temp = i;
					for (int j = 8; j > 0; --j)
						temp = (temp & 1) == 1 ? (temp >> 1) ^ 0x92C64265D32139A4 : temp >>= 1;
					crc_tableCRC64[i] = temp;
				}

				// Calculate the CRC64.
				crcValue = 0xffffffffffffffff;

				// The loop covers length bytes from indexStart. No final inversion is applied, so
				// callers must invert the result themselves.
				for (int i = indexStart; i < indexStart + length; ++i)
					crcValue = crc_tableCRC64[(crcValue ^ data[i]) & 0xFF] ^ (crcValue >> 8);

				return true;
			}
			catch (Sys.Exception ex)
			{
				BFLog.Write("BFHash", "GetHashCRC64", ex);
				crcValue = 0;
				return false;
			}
		}
	}
}
