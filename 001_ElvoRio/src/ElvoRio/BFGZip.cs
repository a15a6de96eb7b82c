/*
 * Compresses byte arrays to GZip and decompresses them, with Base64 wrappers that call the
 * byte-array methods. Null or empty input gives null, and any exception is logged through
 * BFLog.Write and turned into null. The one exception is the Base64 compressor, which returns an
 * empty string when compression fails.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ElvoRio
{
	public static class BFGZip
	{
		[Obsolete("Use the newer BFZip class instead.", false)]
		public static byte[] CompressDONOTUSE(byte[] dataRaw)
		{
			try
			{
				if (dataRaw == null || dataRaw.Length == 0) return null;

				using (MemoryStream memoryStream = new MemoryStream())
				{
					// The true argument leaves memoryStream open when the GZip stream closes, so
					// ToArray can still read it afterwards.
					using (GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
					{
						zipStream.Write(dataRaw, 0, dataRaw.Length);
						// Close writes out the remaining compressed data and the GZip footer.
						// Calling ToArray before this would return a truncated stream.
						zipStream.Close();

						return memoryStream.ToArray();
					}
				}
			}
			catch (Exception ex)
			{
				BFLog.Write(ex);
				return null;
			}
		}

		[Obsolete("Use the newer BFZip class instead.", false)]
		public static string CompressAsBase64DONOTUSE(byte[] dataRaw)
		{
			try
			{
				if (dataRaw == null || dataRaw.Length == 0) return null;
				// CompressDONOTUSE returns null after a logged failure; the ?? then supplies an
				// empty array, so the result is "" rather than null.
				return Convert.ToBase64String(CompressDONOTUSE(dataRaw) ?? new byte[] { }, Base64FormattingOptions.None);
			}
			catch (Exception ex)
			{
				BFLog.Write(ex);
				return null;
			}
		}

		[Obsolete("Use the newer BFZip class instead.", false)]
		public static byte[] DecompressDONOTUSE(byte[] dataCompressed)
		{
			try
			{
				if (dataCompressed == null || dataCompressed.Length == 0) return null;

				using (MemoryStream inputStream = new MemoryStream(dataCompressed, false))
				{
					using (GZipStream zipStream = new GZipStream(inputStream, CompressionMode.Decompress))
					{
						using (MemoryStream outputStream = new MemoryStream())
						{
							// Copies one byte per pass, capped at 104857600 (100 × 1024 × 1024)
							// bytes. Output of that size or more never returns from inside the
							// loop, so it reaches the throw and comes back as null.
							for (int i = 1; i <= 104857600; ++i)
							{
								int value = zipStream.ReadByte();
								// ReadByte returns -1 at the end of the stream, which ends the
								// copy with everything read so far.
								if (value < 0 || value > byte.MaxValue)
								{
									return outputStream.ToArray();
								}
								outputStream.WriteByte((byte)value);
							}

							throw new Exception("Overflow.");
						}
					}
				}
			}
			catch (Exception ex)
			{
				BFLog.Write(ex);
				return null;
			}
		}

		[Obsolete("Use the newer BFZip class instead.", false)]
		public static byte[] DecompressFromBase64DONOTUSE(string dataBase64)
		{
			try
			{
				if (dataBase64 == null || dataBase64.Length == 0) return null;
				// Invalid Base64 makes FromBase64String throw; the catch logs it and returns null.
				return DecompressDONOTUSE(Convert.FromBase64String(dataBase64));
			}
			catch (Exception ex)
			{
				BFLog.Write(ex);
				return null;
			}
		}
	}
}
