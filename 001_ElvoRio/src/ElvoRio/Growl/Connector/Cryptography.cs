using System.Security.Cryptography;

namespace ElvoRio.Growl.Connector
{
    /// <summary>
    /// Encryption for GNTP messages. PlainText, the default, leaves the bytes as they are.
    /// </summary>
    internal static class Cryptography
    {
        internal enum SymmetricAlgorithmType
        {
            PlainText,
            DES,
            RC2,
            TripleDES,
            AES
        }

        internal enum HashAlgorithmType
        {
            MD5,
            SHA1,
            SHA256,
            SHA512
        }

        /// <summary>
        /// Encrypts with a new random IV, returned in the result.
        /// </summary>
        internal static EncryptionResult Encrypt(byte[] key, byte[] bytes, SymmetricAlgorithmType algorithmType)
        {
            byte[] iv = null;
            return Encrypt(key, bytes, algorithmType, ref iv);
        }

        /// <summary>
        /// Encrypts with the given IV; a null IV is replaced with a new random one.
        /// </summary>
        internal static EncryptionResult Encrypt(byte[] key, byte[] bytes, SymmetricAlgorithmType algorithmType, ref byte[] iv)
        {
            if (algorithmType == SymmetricAlgorithmType.PlainText)
            {
                return new EncryptionResult(bytes, null);
            }

            using (SymmetricAlgorithm algorithm = Create(algorithmType))
            {
                // GNTP keys are hashes longer than the cipher's key, so the leading bytes are used.
                byte[] keyBytes = new byte[algorithm.KeySize / 8];
                System.Array.Copy(key, keyBytes, keyBytes.Length);
                algorithm.Key = keyBytes;
                if (iv == null)
                {
                    algorithm.GenerateIV();
                    iv = algorithm.IV;
                }
                else
                {
                    algorithm.IV = iv;
                }
                using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
                {
                    return new EncryptionResult(encryptor.TransformFinalBlock(bytes, 0, bytes.Length), iv);
                }
            }
        }

        private static SymmetricAlgorithm Create(SymmetricAlgorithmType algorithmType)
        {
            switch (algorithmType)
            {
                case SymmetricAlgorithmType.DES: return DES.Create();
                case SymmetricAlgorithmType.RC2: return RC2.Create();
                case SymmetricAlgorithmType.TripleDES: return TripleDES.Create();
                default: return Aes.Create();
            }
        }
    }
}
