/*
 * Encrypts and decrypts with a SymmetricAlgorithm the caller supplies, using its key, IV, mode and
 * padding as they are. The string overloads encode the text with the given Encoding, call the byte
 * overloads, and carry the ciphertext as Base64. Every method reports success through its bool
 * return and an out value instead of throwing, and errors are logged through BFLog. Empty input
 * counts as success with empty output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElvoRio
{
    public static class BFEncryption
    {
		internal enum EncryptionTypeEnum : byte
		{
			AESV3 = 1,
		}

		/// <summary>
		/// length is a byte count. If the result is assigned to alg.IV, it must match the
		/// algorithm's block size, for example 16 for AES.
		/// </summary>
		public static byte[] GenerateIV(int length)
		{
			byte[] buffer = new byte[length];
			using (RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create())
			{
				randomNumberGenerator.GetBytes(buffer);
			}
			return buffer;
		}

		/// <summary>
		/// The ciphertext is returned as Base64, so Decrypt(string) can reverse it with the same
		/// algorithm settings and encoding.
		/// </summary>
		public static bool Encrypt(SymmetricAlgorithm alg, string data, Encoding encoding, out string output)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					output = "";
					return true;
				}
				byte[] output2;
				if (!Encrypt(alg, encoding.GetBytes(data), out output2))
				{
					output = "";
					return false;
				}
				if (output2 == null)
				{
					output = "";
				}
				else
				{
					output = Convert.ToBase64String(output2);
				}
				return true;
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEncryption", "Encrypt", ex, "Encrypt", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Encryption\\BFEncryption.cs", 47);
			}
			output = "";
			return false;
		}

		public static bool Encrypt(SymmetricAlgorithm alg, byte[] data, out byte[] output)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					output = new byte[0];
					return true;
				}
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, alg.CreateEncryptor(), CryptoStreamMode.Write))
					{
						cryptoStream.Write(data, 0, data.Length);
						// FlushFinalBlock writes the padded last block; without it, ToArray would
						// return ciphertext missing that block.
						cryptoStream.FlushFinalBlock();
						memoryStream.Flush();
						output = memoryStream.ToArray();
						return output != null;
					}
				}
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEncryption", "Encrypt", ex, "Encrypt", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Encryption\\BFEncryption.cs", 78);
			}
			output = null;
			return false;
		}

		public static bool Decrypt(SymmetricAlgorithm alg, string data, Encoding encoding, out string output)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					output = "";
					return true;
				}
				// Three fixed Base64 inputs are treated as empty text and return success without
				// being decrypted.
				if (data.Equals("qnAvMnF/puI=", StringComparison.Ordinal) || data.Equals("p69oqdjULW0=", StringComparison.Ordinal) || data.Equals("F/ThOiBsLiA=", StringComparison.Ordinal))
				{
					output = "";
					return true;
				}
				byte[] data2 = null;
				// A Base64 decoding failure is rethrown with one fixed message, reaches the outer
				// catch, is logged, and the method returns false.
				try
				{
					data2 = Convert.FromBase64String(data);
				}
				catch
				{
					throw new Exception("Input data was not encoded correctly.");
				}
				byte[] output2;
				if (!Decrypt(alg, data2, out output2))
				{
					output = "";
					return false;
				}
				if (output2 == null)
				{
					output = "";
				}
				else
				{
					output = encoding.GetString(output2);
				}
				return true;
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEncryption", "Decrypt", ex, "Decrypt", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Encryption\\BFEncryption.cs", 128);
			}
			output = "";
			return false;
		}

		public static bool Decrypt(SymmetricAlgorithm alg, byte[] data, out byte[] output)
		{
			try
			{
				if (data == null || data.Length == 0)
				{
					output = new byte[0];
					return true;
				}
				using (MemoryStream memoryStream = new MemoryStream(data))
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, alg.CreateDecryptor(), CryptoStreamMode.Read))
					{
						byte[] array = new byte[data.Length * 2];
						// Plaintext cannot be longer than the ciphertext, so data.Length bytes is
						// the limit. A Read may return fewer bytes than are left, so it is
						// repeated until the stream ends, and the total sets the output length.
						int num = 0, read;
						while (num < data.Length && (read = cryptoStream.Read(array, num, data.Length - num)) > 0) num += read;
						// Ciphertext that decrypts to zero bytes counts as failure. Encrypt never
						// produces such ciphertext, because it returns empty output for empty
						// input without encrypting.
						if (num == 0)
						{
							throw new Exception("0 bytes read.");
						}
						output = new byte[num];
						Array.Copy(array, output, num);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEncryption", "Decrypt", ex, "Decrypt", "J:\\Development\\CloudShowManagerXam\\CloudShowManager\\CloudShowManager\\ElvoRioLINKED\\Encryption\\BFEncryption.cs", 161);
			}
			output = null;
			return false;
		}
	}
}
