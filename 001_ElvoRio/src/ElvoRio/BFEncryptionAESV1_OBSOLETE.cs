using System;
using System.Security.Cryptography;
using System.Text;

namespace ElvoRio
{
    /// <summary>
    /// AES in CFB mode, with both key and IV supplied by the caller. The output carries no IV, so
    /// the same IV must be kept to decrypt.
    /// </summary>
    public static class BFEncryptionAESV1_OBSOLETE
    {
        #region Private Methods

        /// <summary>
        /// Creates a AES algorithm for encrypting and decrypting.
        /// </summary>
        /// <param name="aesKey">Valid Key</param>
        /// <param name="aesIV">Valid IV</param>
        /// <returns>New Algorithm</returns>
        private static SymmetricAlgorithm GetAlgorithm(BFSecureValue aesKey, BFSecureValue aesIV)
        {
            var rijndaelManaged = new RijndaelManaged();

            // CFB here, while V2 and V3 use CBC, so ciphertext is not interchangeable between V1
            // and the later classes. FeedbackSize is left at its default, which is part of the
            // format as well.
            rijndaelManaged.Mode = CipherMode.CFB;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            // RijndaelManaged accepts 16, 24 or 32 byte keys and a 16 byte IV at the default block
            // size. Other lengths throw inside the callers' try blocks.
            rijndaelManaged.Key = aesKey.ValueAsBytes;
            rijndaelManaged.IV = aesIV.ValueAsBytes;

            return rijndaelManaged;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls BFEncryption.Encrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Encrypt(String data, BFSecureValue aesKey, BFSecureValue aesIV, out String output)
        {
            try
            {
                // Strings are taken as UTF-16LE. Decrypt uses the same encoding, and both must
                // change together or decrypted text is garbled.
                return BFEncryption.Encrypt(GetAlgorithm(aesKey, aesIV), data, Encoding.Unicode, out output);
            }
            catch (Exception ex)
            {
                // Failure never throws to the caller: it returns false, with "" for string
                // overloads and null for Byte[] overloads.
                BFLog.Write("BFEncryptionAESV1", "Encrypt", ex);
                output = "";
                return false;
            }
        }

        /// <summary>
        /// Calls BFEncryption.Encrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Encrypt(Byte[] data, BFSecureValue aesKey, BFSecureValue aesIV, out Byte[] output)
        {
            try
            {
                return BFEncryption.Encrypt(GetAlgorithm(aesKey, aesIV), data, out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV1", "Encrypt", ex);
                output = null;
                return false;
            }
        }

        /// <summary>
        /// Calls BFEncryption.Decrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Decrypt(String data, BFSecureValue aesKey, BFSecureValue aesIV, out String output)
        {
            try
            {
                return BFEncryption.Decrypt(GetAlgorithm(aesKey, aesIV), data, Encoding.Unicode, out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV1", "Decrypt", ex);
                output = "";
                return false;
            }
        }

        /// <summary>
        /// Calls BFEncryption.Decrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Decrypt(Byte[] data, BFSecureValue aesKey, BFSecureValue aesIV, out Byte[] output)
        {
            try
            {
                return BFEncryption.Decrypt(GetAlgorithm(aesKey, aesIV), data, out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryptionAESV1", "Decrypt", ex);
                output = null;
                return false;
            }
        }

        #endregion
    }
}
