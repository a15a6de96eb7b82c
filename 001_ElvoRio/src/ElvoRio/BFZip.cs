/*
 * Packs BFZipFile items into an in-memory zip archive and unpacks them again. The list overload of
 * CreateZipArchive does the packing; the single-file overload wraps one file in a list, and the
 * Base64 method encodes that result. Extraction from Base64 decodes the string and hands the bytes
 * to ExtractZipArchiveFromBytes, which skips folder entries and reads each file fully. Errors are
 * logged through BFLog.Write and reported as false, null or "". Out parameters are still set in
 * that case: a null array, or an empty list.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;

namespace ElvoRio
{
    /// <summary>
    /// This class is used to pack and compress a byte[] that represents a file within Zip Archives.
    /// </summary>
    public static class BFZip
    {
        /// <summary>
        /// Entries are written in list order with Optimal compression. A null list throws inside
        /// the try and comes back as false with zipArchive null.
        /// </summary>
        public static bool CreateZipArchive(List<BFZipFile> files, out byte[] zipArchive)
        {
            // Records the entry being written so the log names it. It is replaced once the loop
            // ends, so later failures are not blamed on the last file.
            string lastFilename = "";

            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Let's create the zip archive...
                    using (ZipArchive archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
                    {
                        foreach (BFZipFile file in files)
                        {
                            lastFilename = file.FileName;

                            // Let's create an entry in the zip archive for this file...
                            ZipArchiveEntry orangeFileEntry = archive.CreateEntry(file.FileName, CompressionLevel.Optimal);
                            // Files with null or empty data still get an entry, but it is never
                            // opened, so they are stored with zero length.
                            if (file.FileData != null && file.FileData.Length > 0)
                            {
                                // And add the data to that entry (if it exists)...
                                using (Stream entryStream = orangeFileEntry.Open())
                                {
                                    entryStream.Write(file.FileData, 0, file.FileData.Length);
                                }
                            }
                        }
                    }

                    lastFilename = "Done Adding...";

                    // Disposing the archive writes its central directory. The copy therefore
                    // happens only after that using block ends, and the stream survives only
                    // because leaveOpen was true. Seek rewinds from the end left by writing.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    if (memoryStream.Length == 0)
                    {
                        throw new Exception("StreamArchive:Length is NULL.");
                    }

                    zipArchive = new byte[memoryStream.Length];
                    // MemoryStream.Read returns all remaining bytes in one call. A short count
                    // here is treated as an error.
                    if (memoryStream.Read(zipArchive, 0, zipArchive.Length) != zipArchive.Length)
                    {
                        throw new Exception("StreamArchive:Read Length Invalid.");
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                BFLog.Write("BFZip", "CreateZipArchive", "Last Filename: " + lastFilename, ex);
                zipArchive = null;
                return false;
            }
        }

        /// <summary>
        /// The name goes through the BFZipFile constructor, so a null or empty filename is stored
        /// as "file".
        /// </summary>
        public static byte[] CreateZipArchive(string filename, byte[] fileData)
        {
            try
            {
                List<BFZipFile> files = new List<BFZipFile>() { new BFZipFile(filename, fileData) };
                
                // The list overload has already logged its own error, so a failure here is logged
                // twice: first with the last filename, then by this method.
                if (!CreateZipArchive(files, out byte[] zipArchive))
                {
                    throw new Exception("Failed to call CreateZipArchive.");
                }

                return zipArchive;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFZip", "CreateZipArchive", ex);
                return null;
            }
        }

        /// <summary>
        /// This method returns "" on failure, while the byte overload returns null, so callers must
        /// check for the empty string.
        /// </summary>
        public static string CreateZipArchiveBase64(string filename, byte[] fileData)
        {
            try
            {
                byte[] zip = CreateZipArchive(filename, fileData);
                if (zip == null)
                {
                    throw new Exception("ZipArchive is NULL.");
                }

                return Convert.ToBase64String(zip, Base64FormattingOptions.None);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFZip", "CreateZipArchiveBase64", ex);
                return "";
            }
        }

        /// <summary>
        /// Null or invalid Base64 throws in FromBase64String. It is caught here, and files is an
        /// empty list, never null.
        /// </summary>
        public static bool ExtractZipArchiveFromBase64String(string base64, out List<BFZipFile> files)
        {
            try
            {
                return ExtractZipArchiveFromBytes(Convert.FromBase64String(base64), out files);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFZip", "ExtractZipArchiveFromBase64String", ex);
                files = new List<BFZipFile>();
                return false;
            }
        }

        public static bool ExtractZipArchiveFromBytes(byte[] zipArchive, out List<BFZipFile> files)
        {
            try
            {
                // A null zipArchive throws here and is reported as false with an empty list.
                using (MemoryStream memoryStream = new MemoryStream(zipArchive, false))
                {
                    // Let's extract the archive...
                    using (ZipArchive archive = new ZipArchive(memoryStream, ZipArchiveMode.Read, false))
                    {
                        // If a later entry fails, the catch replaces this list with an empty one,
                        // so entries read earlier are dropped and not returned.
                        files = new List<BFZipFile>();

                        if (archive.Entries != null)
                        {
                            foreach (ZipArchiveEntry entry in archive.Entries)
                            {
                                // Names ending in / or \ are folder entries. They are skipped, so
                                // empty folders do not survive a round trip.
                                if (entry.FullName.EndsWithOrdinalIgnoreCase("/") ||
                                    entry.FullName.EndsWithOrdinalIgnoreCase("\\"))
                                {
                                    // This is a folder and we don't need that...
                                    continue;
                                }

                                // Zero-length entries come back with null data, matching how
                                // CreateZipArchive writes files with empty data. An empty array
                                // therefore round-trips as null.
                                if (entry.Length == 0)
                                {
                                    files.Add(new BFZipFile(BFConvert.ToString(entry.FullName), null));
                                    continue;
                                }

                                using (Stream stream = entry.Open())
                                using (MemoryStream fileStream = new MemoryStream())
                                {
                                    byte[] buffer = new byte[81920];
                                    long totalRead = 0;
                                    while (totalRead < entry.Length)
                                    {
                                        // Each read asks for at most 81920 bytes and never more
                                        // than remain. For a 100000-byte entry that is 81920 and
                                        // then 18080, with more passes if Read returns fewer
                                        // bytes.
                                        int toRead = (int)Math.Min(buffer.Length, entry.Length - totalRead);
                                        int read = stream.Read(buffer, 0, toRead);
                                        // A zero return means the entry stream ended early. The
                                        // loop stops, and the length check below turns that into
                                        // an error.
                                        if (read <= 0) break;
                                        fileStream.Write(buffer, 0, read);
                                        totalRead += read;
                                    }

                                    if (totalRead != entry.Length)
                                    {
                                        throw new Exception("Data:Read Length Invalid.");
                                    }

                                    files.Add(new BFZipFile(BFConvert.ToString(entry.FullName), fileStream.ToArray()));
                                }
                            }
                        }

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                BFLog.Write("BFZip", "ExtractZipArchiveFromBytes", ex);
                files = new List<BFZipFile>();
                return false;
            }
        }
    }
}
