using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace ElvoRio
{
    /// <summary>
    /// Output layout is 1 tag byte (always 1), then the 16 byte IV, then the CBC ciphertext.
    /// Decrypt therefore needs only the key. String overloads Base64-encode these bytes.
    /// </summary>
    public static class BFEncryptionAESV3
    {
        #region Private Constants

        /// <summary>
        /// Exactly 32 bytes is enforced, although RijndaelManaged alone would also accept 16 or 24.
        /// </summary>
        const Int32 LengthKey = 32;
        /// <summary>
        /// Also fixes the header size: 1 tag byte + 16 IV bytes = 17, the offset of the ciphertext.
        /// </summary>
        const Int32 LengthIV = 16;

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a AES algorithm for encrypting and decrypting.
        /// </summary>
        /// <param name="aesKey">Valid Key</param>
        /// <param name="aesIV">Valid IV</param>
        /// <returns>New Algorithm</returns>
        private static SymmetricAlgorithm GetAlgorithm(Byte[] aesKey, Byte[] aesIV)
        {
            var rijndaelManaged = new RijndaelManaged();

            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.Key = aesKey;
            rijndaelManaged.IV = aesIV;

            return rijndaelManaged;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Encrypts using BFEncryption with a newly generated IV.
        /// </summary>
        public static bool Encrypt(String dataRAW, Byte[] aesKey, out String output)
        {
            try
            {
                Byte[] dataENC;
                // A new IV for each call is written into the output, so the same text gives
                // different results each time.
                if (!EncryptDONOTUSE(Encoding.Unicode.GetBytes(dataRAW), aesKey, BFEncryption.GenerateIV(LengthIV), out dataENC)) throw new Exception("Failed to call Encrypt.");
                // Convert.ToBase64String throws on null, so a null result is rejected first with a
                // clearer message.
                if (dataENC == null) throw new Exception("DataENC is NULL.");

                output = Convert.ToBase64String(dataENC);
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Encrypt", ex);
                output = "";
                return false;
            }
        }
        /// <summary>
        /// Encrypts using BFEncryption with a fixed IV.
        /// </summary>
        [Obsolete("Usage of this method is not recommended.", false)]
        public static bool EncryptDONOTUSE(String dataRAW, Byte[] aesKey, Byte[] aesIV, out String output)
        {
            try
            {
                Byte[] dataENC;
                if (!EncryptDONOTUSE(Encoding.Unicode.GetBytes(dataRAW), aesKey, aesIV, out dataENC)) throw new Exception("Failed to call Encrypt.");
                if (dataENC == null) throw new Exception("DataENC is NULL.");

                output = Convert.ToBase64String(dataENC);
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Encrypt", ex);
                output = "";
                return false;
            }
        }
        /// <summary>
        /// Encrypts using BFEncryption with a newly generated IV.
        /// If there is a problem while encrypting, output is null.
        /// If success, its length will be the encrypted data length plus LengthIV plus 1.
        /// </summary>
        public static bool Encrypt(String dataRAW, Byte[] aesKey, out Byte[] output)
        {
            try
            {
                // Returns the framed bytes as they are, without Base64.
                if (!EncryptDONOTUSE(Encoding.Unicode.GetBytes(dataRAW), aesKey, BFEncryption.GenerateIV(LengthIV), out output)) throw new Exception("Failed to call Encrypt.");
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Encrypt", ex);
                output = null;
                return false;
            }
        }
        /// <summary>
        /// Encrypts using BFEncryption with a newly generated IV.
        /// If there is a problem while encrypting, output is null.
        /// If success, its length will be the encrypted data length plus LengthIV plus 1.
        /// </summary>
        public static bool Encrypt(Byte[] dataRAW, Byte[] aesKey, out Byte[] output)
        {
            try
            {
                return EncryptDONOTUSE(dataRAW, aesKey, BFEncryption.GenerateIV(LengthIV), out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Encrypt", ex);
                output = null;
                return false;
            }
        }
        /// <summary>
        /// Encrypts using BFEncryption with a fixed IV.
        /// If there is a problem while encrypting, output is null.
        /// If success, its length will be the encrypted data length plus LengthIV plus 1.
        /// </summary>
        [Obsolete("Usage of this method is not recommended.", false)]
        public static bool EncryptDONOTUSE(Byte[] dataRAW, Byte[] aesKey, Byte[] aesIV, out Byte[] output)
        {
            try
            {
                // Checked here so the log states which input was wrong, rather than leaving it to
                // RijndaelManaged.
                if (aesKey == null) throw new Exception("AESKey is NULL.");
                if (aesKey.Length != LengthKey) throw new Exception("AESKey Length is Invalid.");
                if (aesIV == null) throw new Exception("AESIV is NULL.");
                if (aesIV.Length != LengthIV) throw new Exception("AESIV Length is Invalid.");
                if (!BFEncryption.Encrypt(GetAlgorithm(aesKey, aesIV), dataRAW, out output)) throw new Exception("Failed to call BFEncryption:Encrypt.");
                if (output == null) throw new Exception("Output is NULL.");

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Tag 1 is the only layout Decrypt accepts. A new layout needs a new tag value
                    // and a matching branch in Decrypt. Example: a 32 byte encrypted payload gives
                    // 1 + 16 + 32 = 49 bytes.
                    memoryStream.Write(new[] { (Byte)1 }, 0, 1);
                    memoryStream.Write(aesIV, 0, aesIV.Length);
                    memoryStream.Write(output, 0, output.Length);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    output = memoryStream.ToArray();
                    return output != null;
                }
            }
            catch (Exception ex)
            {
                // Only the input length is logged, never its content.
                if (dataRAW == null) BFLog.Write("BFEncryptionAESV3", "Encrypt", "Data: NULL", ex);
                else BFLog.Write("BFEncryptionAESV3", "Encrypt", "Data: " + dataRAW.Length.ToStringInvariant(), ex);
                output = null;
                return false;
            }
        }

        /// <summary>
        /// Decrypts and returns result as a string.
        /// To avoid corruption, it's important to make sure the string contains
        /// only Unicode characters.  Keep this in mind when deciding where to
        /// put this string on your system.
        /// </summary>
        public static bool Decrypt(String dataEncrypted, Byte[] aesKey, out String output)
        {
            try
            {
                // Null or "" counts as nothing to decrypt and succeeds with "". Encrypting ""
                // produces a non-empty result, so this is not how an encrypted empty string looks.
                if (String.IsNullOrEmpty(dataEncrypted))
                {
                    output = "";
                    return true;
                }

                if (aesKey == null) throw new Exception("AESKey is NULL.");
                if (aesKey.Length != LengthKey) throw new Exception("AESKey Length is Invalid.");

                Byte[] arrayDataRAW;
                // Convert.FromBase64String throws FormatException on malformed text, which is
                // caught and logged below. A null result from the Byte[] overload (given with true
                // for empty input) is treated as failure here.
                if (!Decrypt(Convert.FromBase64String(dataEncrypted), aesKey, out arrayDataRAW) || arrayDataRAW == null) { output = ""; return false; }
                // Decoded as UTF-16LE to match Encrypt. Bytes encrypted from another encoding
                // decode without error but give wrong text.
                output = Encoding.Unicode.GetString(arrayDataRAW);
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Decrypt", ex);
                output = "";
                return false;
            }
        }
        /// <summary>
        /// Decrypts and returns result as a string.
        /// To avoid corruption, it's important to make sure the string contains
        /// only Unicode characters.  Keep this in mind when deciding where to
        /// put this string on your system.
        /// </summary>
        public static bool Decrypt(Byte[] dataEncrypted, Byte[] aesKey, out String output)
        {
            try
            {
                // Same empty rule as the Base64 overload: null or zero-length input succeeds with
                // "".
                if ((dataEncrypted == null) || (dataEncrypted.Length == 0))
                {
                    output = "";
                    return true;
                }

                if (aesKey == null) throw new Exception("AESKey is NULL.");
                if (aesKey.Length != LengthKey) throw new Exception("AESKey Length is Invalid.");

                Byte[] arrayDataRAW;
                if (!Decrypt(dataEncrypted, aesKey, out arrayDataRAW) || arrayDataRAW == null) { output = ""; return false; }
                output = Encoding.Unicode.GetString(arrayDataRAW);
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV3", "Decrypt", ex);
                output = "";
                return false;
            }
        }
        /// <summary>
        /// Decrypts and returns result as a Byte[].
        /// If there is a problem while decrypting, output is null.
        /// If success, it holds the decrypted data.
        /// </summary>
        public static bool Decrypt(Byte[] dataEncrypted, Byte[] aesKey, out Byte[] output)
        {
            try
            {
                // Success can come with a null output, so callers must check both the return value
                // and null.
                if ((dataEncrypted == null) || (dataEncrypted.Length == 0))
                {
                    output = null;
                    return true;
                }

                // 17 is the header size (1 tag + 16 IV). Exactly 17 passes with a zero-length
                // ciphertext, which is left to BFEncryption.Decrypt.
                if (dataEncrypted.Length < 17) throw new Exception("Data Length is Invalid.");

                if (aesKey == null) throw new Exception("AESKey is NULL.");
                if (aesKey.Length != LengthKey) throw new Exception("AESKey Length is Invalid.");

                // The first byte selects the layout; unknown tags throw and are logged with the
                // input length.
                Byte encryptionType = dataEncrypted[0];
                if (encryptionType == 1)
                {
                    Byte[] aesIV = new Byte[LengthIV];
                    Array.Copy(dataEncrypted, 1, aesIV, 0, aesIV.Length);

                    // Example: a 49 byte input gives an IV from bytes 1 to 16 and 49 - 16 - 1 = 32
                    // ciphertext bytes starting at offset 17.
                    Byte[] encryptedData = new Byte[dataEncrypted.Length - LengthIV - 1];
                    Array.Copy(dataEncrypted, 17, encryptedData, 0, encryptedData.Length);

                    return BFEncryption.Decrypt(GetAlgorithm(aesKey, aesIV), encryptedData, out output);
                }
                else throw new Exception("Unknown Encryption Type: " + encryptionType.ToStringInvariant());
            }
            catch (Exception ex)
            {
                if (dataEncrypted == null) BFLog.Write("BFEncryptionAESV3", "Decrypt", "Data: NULL", ex);
                else BFLog.Write("BFEncryptionAESV3", "Decrypt", "Data: " + dataEncrypted.Length.ToStringInvariant(), ex);
                output = null;
                return false;
            }
        }

        #endregion
    }
}
