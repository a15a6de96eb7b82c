/*
 * Encodes a string and puts the encoding's preamble in front. The preamble and the encoded text
 * are written to a memory stream and read back as one array.
 */
using System.IO;
using System.Text;
using System.Web;

namespace ElvoRio
{
    /// <summary>
    /// These Encoding extensions are safe.
    /// </summary>
    public static class ExtensionEncoding
    {
        public static byte[] GetBytesWithPreamble(this Encoding encoding, string s)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                {
                    byte[] preamble = encoding.GetPreamble();

                    stream.Write(preamble, 0, preamble.Length);
                }

                {
                    // Encoding.UTF8 with "ab" adds 2 bytes after its 3-byte preamble, giving 5
                    // bytes. An encoding with an empty preamble gives only the encoded text.
                    byte[] bytes = encoding.GetBytes(s);
                    
                    stream.Write(bytes, 0, bytes.Length);
                }

                // Writing leaves the position at the end, so without this rewind Read would return
                // no bytes.
                stream.Seek(0, SeekOrigin.Begin);

                byte[] allBytes = new byte[stream.Length];

                stream.Read(allBytes, 0, allBytes.Length);

                return allBytes;
            }
        }
    }
}
