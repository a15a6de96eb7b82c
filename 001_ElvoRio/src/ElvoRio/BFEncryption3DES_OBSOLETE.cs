/*
 * Decrypts text or bytes with Triple DES in CBC mode with PKCS7 padding, using a key and IV the
 * caller supplies as BFSecureValue. Each public Decrypt builds a fresh algorithm through
 * GetAlgorithm and hands it to BFEncryption.Decrypt. Any exception is logged and turned into a
 * false result.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ElvoRio
{
    public static class BFEncryption3DES_OBSOLETE
    {
        #region Private Methods

        /// <summary>
        /// Creates a 3DES algorithm for decrypting.
        /// </summary>
        /// <param name="desKey">Valid Key</param>
        /// <param name="desIV">Valid IV</param>
        /// <returns>New Algorithm</returns>
        private static SymmetricAlgorithm GetAlgorithm(BFSecureValue desKey, BFSecureValue desIV)
        {
            // A new provider is created on every call, so no cipher state is shared between calls
            // or threads.
            var tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();

            tripleDESCryptoServiceProvider.Mode = CipherMode.CBC;
            tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;
            // The Key setter throws a CryptographicException when the byte length is not a legal
            // Triple DES key size, and the IV setter does the same for a length other than the
            // block size; either exception lands in the caller's catch.
            tripleDESCryptoServiceProvider.Key = desKey.ValueAsBytes;
            tripleDESCryptoServiceProvider.IV = desIV.ValueAsBytes;

            return tripleDESCryptoServiceProvider;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls BFEncryption.Decrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Decrypt(String data, BFSecureValue desKey, BFSecureValue desIV, out String output)
        {
            try
            {
                // UTF-8 is passed as the text encoding for the decrypted string.
                return BFEncryption.Decrypt(GetAlgorithm(desKey, desIV), data, Encoding.UTF8, out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryption3DES", "Decrypt", ex);
                // On failure the string overload reports an empty string, while the byte overload
                // below reports null.
                output = "";
                return false;
            }
        }

        /// <summary>
        /// Calls BFEncryption.Decrypt, but initializes using the algorithm provided above.
        /// </summary>
        public static bool Decrypt(Byte[] data, BFSecureValue desKey, BFSecureValue desIV, out Byte[] output)
        {
            try
            {
                return BFEncryption.Decrypt(GetAlgorithm(desKey, desIV), data, out output);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFEncryption3DES", "Decrypt", ex);
                output = null;
                return false;
            }
        }

        #endregion
    }
}
