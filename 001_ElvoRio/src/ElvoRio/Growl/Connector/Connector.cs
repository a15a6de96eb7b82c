using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Linq.Expressions;


namespace ElvoRio.Growl.Connector
{
    #region Classes

    #region Utility Classes

    // Class DisplayName (Originally "Input.cs")
    /// <summary>
    /// Provides a way of getting an arbitrary string from an enum.
    /// </summary>
    internal sealed class DisplayName
    {

        /// <summary>
        /// The private constructor leaves this a static-only helper; nothing creates instances.
        /// </summary>
        private DisplayName()
        {
        }
        /// <summary>
        /// Returns the DisplayNameAttribute text of an enum value, or its ToString() when there is
        /// none. Null is rejected up front, and any lookup failure falls back to ToString() rather
        /// than throwing.
        /// </summary>
        internal static string Fetch(object enumField)
        {
            if (enumField == null)
            {
                throw new ArgumentNullException("enumField", "No nulls.");
            }
            try
            {
                // GetField returns null when ToString() names no single field, as with an
                // undefined numeric value or a combined flags value like "A, B". The resulting
                // exception is swallowed below.
                Object[] attributes = enumField.GetType().UnderlyingSystemType.GetField(enumField.ToString()).GetCustomAttributes(typeof(DisplayNameAttribute), false);
                // AttributeUsage leaves AllowMultiple false, so there is either one attribute or
                // none.
                if (attributes != null && attributes.Length == 1)
                {
                    return ((DisplayNameAttribute)attributes[0]).DisplayName;
                }
            }
            catch
            {
            }
            // This fallback gives the enum member's name, or the number for an undefined value.
            return enumField.ToString();
        }
    }

    /// <summary>
    /// This attribute is used to represent a string value
    /// for a value in an enum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class DisplayNameAttribute : Attribute
    {
        /// <summary>
        /// Null becomes empty, so Fetch never returns null from an attribute.
        /// </summary>
        internal DisplayNameAttribute(string displayName)
        {
            if (displayName == null)
            {
                displayName = string.Empty;
            }
            DisplayName = displayName;
        }

        internal string DisplayName { get; }

    }


    #endregion

    #region Connector Code Classes

    // EncryptionResult
    /// <summary>
    /// A Structure for holding the results from the Cryptography.Encrypt method.
    /// </summary>
    internal struct EncryptionResult
    {
        /// <summary>
        /// The array of bytes resulting from the Encryption.
        /// </summary>
        internal byte[] EncryptedBytes;
        /// <summary>
        /// The IV bytes used for encryption, which then become available to the caller.
        /// </summary>
        internal byte[] IV;

        /// <summary>
        /// A Constructor for the EncryptionResult to populate the values.
        /// </summary>
        /// <param name="encryptedBytes">The byte array from the encryption.</param>
        /// <param name="iv">The IV bytes used for the encryption.</param>
        internal EncryptionResult(byte[] encryptedBytes, byte[] iv)
        {
            EncryptedBytes = encryptedBytes;
            IV = iv;
        }
    }

    // GNTPStreamReader (Originally "GNTPExceptions.cs")
    /// <summary>
    /// A subclass of StreamReader to adjust how a
    /// StreamReader object functions, which is helpful
    /// for dealing with GNTP responses.
    /// </summary>
    internal class GNTPStreamReader : StreamReader
    {
        /// <summary>
        /// Unlike StreamReader.ReadLine, this only ends a line at "\r\n", or at a "\r" that is the
        /// last character of the stream. A bare "\n" or "\r" stays in the text. For example,
        /// "a\nb\r\nc" reads as "a\nb" and then "c".
        /// </summary>
        internal GNTPStreamReader(Stream stream)
            : base(stream)
        {
        }

        public override String ReadLine()
        {
            // BaseStream becomes null once the reader is disposed.
            if (BaseStream == null)
            {
                throw new ObjectDisposedException(null, "The underlying stream is null");
            }

            // Null at end of stream, as StreamReader callers expect.
            if (EndOfStream == true)
            {
                return null;
            }

            int next_char;
            System.Text.StringBuilder user_string = new System.Text.StringBuilder();
            // Read() returns -1 at end of stream, and the "> 0" test also stops at a NUL
            // character, returning the text read so far.
            while ((next_char = Read()) > 0)
            {
                char c = (char)next_char;

                // A "\r" not followed by "\n" falls through and is appended as ordinary text.
                if (c == '\r')
                {
                    bool return_string = false;
                    if (EndOfStream == false)
                    {
                        if (Peek() == '\n')
                        {
                            // The "\n" is consumed so that the next call starts after the
                            // terminator.
                            Read();
                            return_string = true;
                        }
                    }
                    else
                    {
                        return_string = true;
                    }
                    if (return_string)
                    {
                        return user_string.ToString();
                    }
                }

                user_string.Append(c);
            }

            // This is reached when the stream ends without a terminator, and returns the partial
            // last line.
            return user_string.ToString();
        }
    }



    // Key (originally "Input.cs")
    /// <summary>
    /// Case-sensitive authorization for application/notification types
    /// </summary>
    internal class Key
    {

        internal readonly Cryptography.SymmetricAlgorithmType EncryptionAlgorithm;
        internal readonly byte[] EncryptionKey;
        internal readonly Cryptography.HashAlgorithmType HashAlgorithm = Cryptography.HashAlgorithmType.MD5;
        internal readonly string KeyHash;
        internal readonly string Password = "";
        internal readonly string Salt;

        /// <summary>
        /// With the constructor private, Key.None is the only instance here, and its fields keep
        /// their initial values.
        /// </summary>
        private Key()
        {
        }

        /// <summary>
        /// A Key object defaulting to NONE, which becomes an Unencrypted type.
        /// </summary>
        internal static Key None = new Key();


        /// <summary>
        /// Encrypts the given Byte array using the user-defined EncryptionKey and
        /// Algorithm, returning the corresponding EncryptionResult.
        /// </summary>
        /// <param name="bytes">An array of bytes to encrypt.</param>
        /// <returns>An EncryptionResult object containing the original byte array
        /// as an encrypted array, plus the IV bytes used for encryption.</returns>
        internal EncryptionResult Encrypt(Byte[] bytes) {
            return Cryptography.Encrypt(EncryptionKey, bytes, EncryptionAlgorithm);
        }

        /// <summary>
        /// Encrypts the given Byte array using the user-defined EncryptionKey and
        /// Algorithm and provided IV byte array, returning the corresponding EncryptionResult.
        /// </summary>
        /// <param name="bytes">An array of bytes to encrypt.</param>
        /// <param name="iv">An array of bytes to use as the IV byte 
        /// array used during encryption. "ref" modifier used.</param>
        /// <returns>An EncryptionResult object containing the original byte array
        /// as an encrypted array, plus the IV bytes used for encryption.</returns>
        internal EncryptionResult Encrypt(Byte[] bytes, ref byte[] iv) {
            // Because iv is passed by ref, Cryptography.Encrypt may replace the caller's array.
            return Cryptography.Encrypt(EncryptionKey, bytes, EncryptionAlgorithm, ref iv);
        }
    }
    

    // WebClientEx (Originally "Port.cs")
    /// <summary>
    /// HttpWebRequest objects will pause ("pulse") on being re-used,
    /// a problem which this class solves by overriding GetWebRequest
    /// to configure them correctly.
    /// </summary>
    internal class WebClientEx : WebClient
    {
        protected override WebRequest GetWebRequest(Uri address)
        {
            // Failing here with a clear message keeps a null request from reaching WebClient.
            WebRequest temp = base.GetWebRequest(address);
            if (temp == null)
            {
                throw new Exception("WebRequest is NULL.");
            }
            if (temp is HttpWebRequest request)
            {
                // Each request closes its connection, so no connection is reused by the next
                // request.
                request.KeepAlive = false;
                // MaxIdleTime is in milliseconds, so an idle connection is dropped after 1 second.
                // ServicePoint is shared per host, so this affects every request to that host.
                request.ServicePoint.MaxIdleTime = 1000;
                // The body is sent at once instead of waiting for a "100 Continue" reply. This is
                // also ServicePoint-wide.
                request.ServicePoint.Expect100Continue = false;
            }
            return temp;
        }
    }
    



    #endregion

    #endregion
}
