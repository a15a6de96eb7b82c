/*
 * Copies a memory stream's whole content into a new array, whatever its current position.
 */
using System;
using System.IO;

namespace ElvoRio
{
    /// <summary>
    /// These MemoryStream extensions are safe.
    /// </summary>
    public static class ExtensionMemoryStream
    {
        public static byte[] ReadAllBytesTHROWS(this MemoryStream stream)
        {
            // Rewinds so the copy starts at byte 0. The stream is left positioned at its end
            // afterwards.
            stream.Seek(0, SeekOrigin.Begin);

            byte[] allBytes = new byte[stream.Length];

            // A short read throws rather than returning a partly filled array.
            if (stream.Read(allBytes, 0, allBytes.Length) != allBytes.Length)
            {
                throw new Exception("Stream length mismatch.");
            }

            return allBytes;
        }
    }
}
