using System;

namespace ElvoRio
{
    /// <summary>
    /// Wrappper for an entire file to zip and store in a ZippArchive.
    /// </summary>
    public class BFZipFile
    {
        /// <summary>
        /// The name of the file to store.
        /// </summary>
        public readonly string FileName = "";

        /// <summary>
        /// The data of the file to store.
        /// </summary>
        public readonly byte[] FileData;

        /// <summary>
        /// False for both null and zero-length data.
        /// </summary>
        public bool HasFileData
        {
            get
            {
                return FileData != null && FileData.Length > 0;
            }
        }

        /// <summary>
        /// Null becomes empty, '/' becomes '\', leading separators from
        /// BFStrings.FolderSeparatorChars are trimmed, and an empty result becomes "file". Data is
        /// stored as given.
        /// </summary>
        public BFZipFile(string filename, byte[] data)
        {
            FileName = filename;

            if (FileName == null) FileName = "";
            FileName = FileName.ReplaceOrdinalIgnoreCase("/", "\\");
            FileName = FileName.TrimStart(BFStrings.FolderSeparatorChars);

            if (FileName.Length == 0) FileName = "file";

            FileData = data;
        }

        public override string ToString()
        {
            if (FileData == null) return FileName + " (null)";
            return FileName + " (" + FileData.Length.ToString("###,###,###,###,##0") + " bytes)";
        }
    }
}
