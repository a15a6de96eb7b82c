/*
 * Turns an outgoing JSON payload into the byte body of an API call, and turns a received body back
 * into a parsed JSON node; a header names which of the modes None, GZIP or ZIP was used.
 * CompressDataDONOTUSE encodes the JSON as UTF-8 and sends bodies under the size threshold
 * uncompressed. Larger bodies are compressed, with ZIP chosen ahead of GZIP from the allowed
 * flags, and the chosen mode is reported back so the caller can write it into the request headers.
 * On the receiving side, ReadCompressionModeHeader turns that header into a mode, and
 * DecompressDataDONOTUSE undoes the matching step before parsing. The Client wrappers fix the
 * allowed modes and delegate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace ElvoRio
{
    public static class BFAPICompressionV2
    {
        /// <summary>
        /// Threshold in UTF-8 bytes, not characters: a 9,999-byte body is sent as is and a
        /// 10,000-byte body goes to compression, so text with multibyte characters reaches it with
        /// fewer characters.
        /// </summary>
        private const int CompressionSizeMinimum = 10000;

        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="headers">DO NOT USE</param>
        /// <returns>DO NOT USE</returns>
        public static BFPublicEnums.BFAPICompressionModesEnum ReadCompressionModeHeader(NameValueCollection headers)
        {
            // A null collection maps to None, so a caller without response headers treats the body
            // as plain UTF-8 JSON.
            if (headers == null)
            {
                return BFPublicEnums.BFAPICompressionModesEnum.None;
            }
            // The header holds the mode as an integer string, and None is the fallback value
            // handed to GetValueByValueINT.
            return BFEnums<BFPublicEnums.BFAPICompressionModesEnum>.GetValueByValueINT(
                BFConvert.ToInt(headers[BFAPIV2.BFAPIHeader_CompressionMode]),
                BFPublicEnums.BFAPICompressionModesEnum.None
            );
        }

        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="json">DO NOT USE</param>
        /// <param name="responseCompressionMode">DO NOT USE</param>
        /// <param name="sizeBeforeCompression">DO NOT USE</param>
        /// <param name="sizeAfterCompression">DO NOT USE</param>
        /// <returns>DO NOT USE</returns>
        public static byte[] CompressDataClientTHROWS(BFJSONWriterOut json, out BFPublicEnums.BFAPICompressionModesEnum responseCompressionMode,
                out int sizeBeforeCompression, out int sizeAfterCompression)
        {
            // Both GZIP and ZIP are allowed here, and CompressDataDONOTUSE tests ZIP first, so any
            // client body of 10000 bytes or more is sent as a ZIP archive.
            return BFAPICompressionV2.CompressDataDONOTUSE(
                BFPublicEnums.BFAPICompressionModesEnum.GZIP | BFPublicEnums.BFAPICompressionModesEnum.ZIP,
                json,
                out responseCompressionMode,
                out sizeBeforeCompression,
                out sizeAfterCompression
                );
        }

        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="allowedCompressionMode">DO NOT USE</param>
        /// <param name="json">DO NOT USE</param>
        /// <param name="responseCompressionMode">DO NOT USE</param>
        /// <param name="sizeBeforeCompression">DO NOT USE</param>
        /// <param name="sizeAfterCompression">DO NOT USE</param>
        /// <returns>DO NOT USE</returns>
        public static byte[] CompressDataDONOTUSE(BFPublicEnums.BFAPICompressionModesEnum allowedCompressionMode, BFJSONWriterOut json, out BFPublicEnums.BFAPICompressionModesEnum responseCompressionMode,
                out int sizeBeforeCompression, out int sizeAfterCompression)
        {
            // An empty JSON string is rejected along with a null writer output, so callers must
            // have written something before compressing.
            if (json == null || json.JSON.Length == 0)
            {
                throw new Exception("JSON is NULL.");
            }

            byte[] data = Encoding.UTF8.GetBytes(json.JSON);
            sizeBeforeCompression = data.Length;

            // The out parameters are set on every return path, and sizeAfterCompression always
            // equals the length of the returned array.
            if (data.Length < BFAPICompressionV2.CompressionSizeMinimum)
            {
                responseCompressionMode = BFPublicEnums.BFAPICompressionModesEnum.None;
                sizeAfterCompression = data.Length;
                return data;
            }

            // ZIP wins over GZIP when both flags are present; a flag set with neither falls to the
            // uncompressed branch even above the threshold.
            if ((allowedCompressionMode & BFPublicEnums.BFAPICompressionModesEnum.ZIP) == BFPublicEnums.BFAPICompressionModesEnum.ZIP)
            {
                responseCompressionMode = BFPublicEnums.BFAPICompressionModesEnum.ZIP;
                // The body becomes a single archive entry named BFAPI.json, and
                // DecompressDataDONOTUSE reads only the first entry, so both sides agree on a
                // one-file archive.
                byte[] dataZIP = BFZip.CreateZipArchive(
                    "BFAPI.json",
                    data
                    );
                if (dataZIP == null || dataZIP.Length == 0)
                {
                    throw new Exception("DataGZIP is NULL.");
                }
                sizeAfterCompression = dataZIP.Length;
                return dataZIP;
            }
            else if ((allowedCompressionMode & BFPublicEnums.BFAPICompressionModesEnum.GZIP) == BFPublicEnums.BFAPICompressionModesEnum.GZIP)
            {
                responseCompressionMode = BFPublicEnums.BFAPICompressionModesEnum.GZIP;
                // Null or empty output from the GZIP step is treated as a failure and is not sent.
                byte[] dataGZIP = BFGZip.CompressDONOTUSE(data);
                if (dataGZIP == null || dataGZIP.Length == 0)
                {
                    throw new Exception("DataGZIP is NULL.");
                }
                sizeAfterCompression = dataGZIP.Length;
                return dataGZIP;
            }
            else
            {
                responseCompressionMode = BFPublicEnums.BFAPICompressionModesEnum.None;
                sizeAfterCompression = data.Length;
                return data;
            }
        }


        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="dataRequest">DO NOT USE</param>
        /// <param name="dataCompressionMode">DO NOT USE</param>
        /// <param name="debugJsonRequest">DO NOT USE</param>
        /// <returns>DO NOT USE</returns>
        public static BFJsonNode DecompressDataClientTHROWS(byte[] dataRequest, 
            BFPublicEnums.BFAPICompressionModesEnum dataCompressionMode, out string debugJsonRequest)
        {
            return BFAPICompressionV2.DecompressDataDONOTUSE(dataRequest, dataCompressionMode,
                out debugJsonRequest);
        }

        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="dataRequest">DO NOT USE</param>
        /// <param name="dataCompressionMode">DO NOT USE</param>
        /// <param name="debugJsonRequest">DO NOT USE</param>
        /// <returns>DO NOT USE</returns>
        public static BFJsonNode DecompressDataDONOTUSE(byte[] dataRequest, 
            BFPublicEnums.BFAPICompressionModesEnum dataCompressionMode, out string debugJsonRequest)
        {
            // An empty body fails before any mode is considered, so even a None-mode body must
            // carry bytes.
            if (dataRequest == null || dataRequest.Length == 0)
            {
                throw new Exception("DataRequest is NULL.");
            }

            // The mode must equal exactly one value; a combined GZIP|ZIP flag, which the accepts
            // header can carry, reaches the final else and throws.
            if (dataCompressionMode == BFPublicEnums.BFAPICompressionModesEnum.None)
            {
                // The decoded text is trimmed before parsing, and that same trimmed string is
                // handed back through debugJsonRequest for logging.
                debugJsonRequest = BFConvert.ToStringTrim(Encoding.UTF8.GetString(dataRequest));
                return BFJson.ParseTHROWS(debugJsonRequest);
            }
            else if (dataCompressionMode == BFPublicEnums.BFAPICompressionModesEnum.ZIP)
            {
                List<BFZipFile> files;
                if (!BFZip.ExtractZipArchiveFromBytes(dataRequest, out files))
                {
                    throw new Exception("Failed to call ExtractZipArchiveFromBytes.");
                }
                if (files == null || files.Count == 0)
                {
                    throw new Exception("Files is NULL.");
                }
                // Only files[0] is used; any further entries in the archive are ignored.
                if (!files[0].HasFileData || files[0].FileData == null)
                {
                    throw new Exception("File0:Data is NULL.");
                }

                debugJsonRequest = BFConvert.ToStringTrim(Encoding.UTF8.GetString(files[0].FileData));
                return BFJson.ParseTHROWS(debugJsonRequest);
            }
            else if (dataCompressionMode == BFPublicEnums.BFAPICompressionModesEnum.GZIP)
            {
                byte[] dataRAW = BFGZip.DecompressDONOTUSE(dataRequest);
                if (dataRAW == null || dataRAW.Length == 0)
                {
                    throw new Exception("DataGZIP is NULL.");
                }

                debugJsonRequest = BFConvert.ToStringTrim(Encoding.UTF8.GetString(dataRAW));
                return BFJson.ParseTHROWS(debugJsonRequest);
            }
            else
            {
                throw new Exception("Unknown CompressionMode: " + dataCompressionMode.ToString());
            }
        }
    }
}
