/*
 * Represents one call to the V2 API. Parameters are written into JSONWriter, then a Send method
 * serializes, compresses and posts them and wraps the reply in a BFAPIResponseV2. The send path
 * runs BuildRequestWorker, which closes the writer, compresses JSONWriterOut and writes the BFAPI
 * headers; it then uploads to the address from Url, decompresses the reply by the mode named in
 * the response headers, and builds the response in ProcessResponseWorker. The writer is disposed
 * on the first send, so all parameters and authentication must be added before sending, and an
 * instance serves one request. Exceptions inside the send methods are returned as error responses
 * instead of propagating.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Threading.Tasks;

namespace ElvoRio
{
    /// <summary>
    /// Represents a single V2 API request. Do not re-use this class.
    /// Example usage pattern:
    ///   BFAPIRequestV2 req = new BFAPIRequestV2(...);
    ///   BFAPIResponseV2 response = await req.SendRequestNoWindowASYNC(...);
    /// </summary>
    public class BFAPIRequestV2
    {
        internal readonly BFPublicEnums.BFProductID ProductID;
        private readonly BFPublicEnums.BFAPIAppIDEnum AppID;

        /// <summary>
        /// JSON Writer:
        ///   Use the JSON writer to write API funciton parameters into the request.
        /// </summary>
        public readonly BFJSONWriter JSONWriter;
        /// <summary>
        /// JSON Writer Out:
        ///   Do not use this object.
        ///   Internal use only.
        /// </summary>
        public readonly BFJSONWriterOut JSONWriterOut;

        /// <summary>
        /// Holds the response built by ProcessResponseWorker; it stays null until a send reaches
        /// that step.
        /// </summary>
        internal BFAPIResponseV2 Response;
        /// <summary>
        /// Guards AddAuthenticationDataManuallyDONOTUSE so the auth node is written at most once
        /// per request.
        /// </summary>
        private bool HasAddedAuth = false;

        public BFAPIRequestV2(BFPublicEnums.BFProductID productID, BFPublicEnums.BFAPIAppIDEnum appID)
        {
            this.ProductID = productID;
            this.AppID = appID;

            // The writer is created with an out reference to JSONWriterOut; BuildRequestWorker
            // later disposes JSONWriter and reads the JSON text from JSONWriterOut, so the two
            // must stay paired.
            this.JSONWriter = new BFJSONWriter(BFPublicEnums.BFJSONWriterFormattingEnum.Minified, out this.JSONWriterOut);
        }


        public async Task<BFAPIResponseV2> SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum function,
            BFAPICacheParameters cacheParameters, string clientVersionStringRaw)
        {
            try
            {
                // The throw lands in the catch below and yields an error response like any other
                // failure.
                if (function == BFPublicEnums.BFAPIFunctionEnum.UNKNOWN)
                {
                    throw new Exception("Unknown API Function!");
                }

                BFJsonNode cacheIfAny;
                string responseJSON;
                byte[] dataResponse;
                // No timeout is passed here; the timeout variant below differs in passing one and
                // in its log call.
                using (BFWebClient client = new BFWebClient(this.ProductID, Encoding.UTF8, this.Url(function), null,
                    BFPublicEnums.BFWebClientCertificateModeEnum.Secure))
                {
                    BFPublicEnums.BFAPICompressionModesEnum requestCompressionMode;
                    // BuildRequestWorker fills client.Headers as a side effect, so it must run
                    // before the upload for those headers to go out with it.
                    var dataRequest = BuildRequestWorker(
                        function, client.Headers, cacheParameters, clientVersionStringRaw,
                        out cacheIfAny, out requestCompressionMode
                        );
                    // When a cached node is supplied, no upload happens and responseJSON is left
                    // empty, so the response carries no raw JSON for logging.
                    if (cacheIfAny != null)
                    {
                        BFLog.Write("Using Cached Node");
                        responseJSON = "";
                    }
                    else
                    {
                        if (dataRequest == null)
                        {
                            throw new Exception("DataRequest is NULL.");
                        }

                        BFLog.Write("Request Size [compress:" + requestCompressionMode.ToString() + "]: " + dataRequest.Length.ToStringInvariant());
                        // Url(function) is evaluated again here; its product-prefix checks have
                        // already passed once in the client constructor.
                        dataResponse = await client.UploadDataTaskAsync(this.Url(function), dataRequest);
                        if (dataResponse == null)
                        {
                            throw new Exception("DataResponse is NULL.");
                        }
                        BFLog.Write("Response Size: " + dataResponse.Length.ToStringInvariant());

                        // The decoding mode comes from the response headers, independent of
                        // requestCompressionMode, so it follows whatever the reply declares.
                        cacheIfAny = BFAPICompressionV2.DecompressDataClientTHROWS(
                            dataResponse, BFAPICompressionV2.ReadCompressionModeHeader(client.ResponseHeaders),
                            out responseJSON
                            );
                    }
                }

                // Runs outside the using block, so the web client is disposed before the response
                // is built; a null node makes the BFAPIResponseV2 constructor throw, and the catch
                // turns that into an error response.
                return ProcessResponseWorker(function, cacheParameters, cacheIfAny, responseJSON);
            }
            catch (Exception ex)
            {
                BFLog.Write("Function: " + function.ToString(), ex);
                // Every exception from the try, including the BFAPIException for a null node,
                // becomes a response whose Status and Message come from that exception.
                return new BFAPIResponseV2(ex);
            }
        }

        /// <summary>
        /// Same steps as SendRequestNoWindowASYNC, with the timeout passed to BFWebClient; its
        /// catch logs the exception without the function name.
        /// </summary>
        public async Task<BFAPIResponseV2> SendRequestWithTimeoutNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum function,
            BFAPICacheParameters cacheParameters, string clientVersionStringRaw, BFInterval timeout)
        {
            try
            {
                if (function == BFPublicEnums.BFAPIFunctionEnum.UNKNOWN)
                {
                    throw new Exception("Unknown API Function!");
                }

                BFJsonNode cacheIfAny;
                string responseJSON;
                byte[] dataResponse;
                using (BFWebClient client = new BFWebClient(this.ProductID, Encoding.UTF8, this.Url(function), timeout,
                    BFPublicEnums.BFWebClientCertificateModeEnum.Secure))
                {
                    BFPublicEnums.BFAPICompressionModesEnum requestCompressionMode;
                    var dataRequest = BuildRequestWorker(
                        function, client.Headers, cacheParameters, clientVersionStringRaw,
                        out cacheIfAny, out requestCompressionMode
                        );
                    if (cacheIfAny != null)
                    {
                        BFLog.Write("Using Cached Node");
                        responseJSON = "";
                    }
                    else
                    {
                        if (dataRequest == null)
                        {
                            throw new Exception("DataRequest is NULL.");
                        }

                        BFLog.Write("Request Size [compress:" + requestCompressionMode.ToString() + "]: " + dataRequest.Length.ToStringInvariant());
                        dataResponse = await client.UploadDataTaskAsync(this.Url(function), dataRequest);
                        if (dataResponse == null)
                        {
                            throw new Exception("DataResponse is NULL.");
                        }
                        BFLog.Write("Response Size: " + dataResponse.Length.ToStringInvariant());

                        cacheIfAny = BFAPICompressionV2.DecompressDataClientTHROWS(
                            dataResponse, BFAPICompressionV2.ReadCompressionModeHeader(client.ResponseHeaders),
                            out responseJSON
                            );
                    }
                }

                return ProcessResponseWorker(function, cacheParameters, cacheIfAny, responseJSON);
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return new BFAPIResponseV2(ex);
            }
        }


        public string Url(BFPublicEnums.BFAPIFunctionEnum function)
        {
            string functionString = function.ToString();
            // A function whose enum name carries one of the three product prefixes is allowed only
            // when ProductID is a matching product, with two products sharing one prefix; any
            // mismatch throws before a URL is built.
            if (functionString.StartsWithOrdinalIgnoreCase("CloudShow_") &&
                this.ProductID != BFPublicEnums.BFProductID.CloudShow &&
                this.ProductID != BFPublicEnums.BFProductID.CloudShowManager)
            {
                throw new Exception("Invalid Target URL with Function: " + this.ProductID.ToString() + ", " + function.ToString());
            }
            if (functionString.StartsWithOrdinalIgnoreCase("WallpaperFusion_") &&
                this.ProductID != BFPublicEnums.BFProductID.WallpaperFusion)
            {
                throw new Exception("Invalid Target URL with Function: " + this.ProductID.ToString() + ", " + function.ToString());
            }
            if (functionString.StartsWithOrdinalIgnoreCase("CheckCentral_") &&
                this.ProductID != BFPublicEnums.BFProductID.CheckCentral)
            {
                throw new Exception("Invalid Target URL with Function: " + this.ProductID.ToString() + ", " + function.ToString());
            }

            // Every occurrence of each prefix is removed with a case-insensitive replace, and the
            // rest becomes a path segment with a trailing slash; for example, GetTags yields
            // GetAPIHost(ProductID) + "/GetTags/".
            functionString = functionString.ReplaceOrdinalIgnoreCase("CloudShow_", "");
            functionString = functionString.ReplaceOrdinalIgnoreCase("WallpaperFusion_", "");
            functionString = functionString.ReplaceOrdinalIgnoreCase("CheckCentral_", "");
            return BFAPIV2.GetAPIHost(this.ProductID) + "/" + functionString + "/";
        }

        private byte[] BuildRequestWorker(BFPublicEnums.BFAPIFunctionEnum function, NameValueCollection headers,
            BFAPICacheParameters cacheParameters, string clientVersionStringRaw,
            out BFJsonNode cachedResponse, out BFPublicEnums.BFAPICompressionModesEnum requestCompressionMode)
        {
            if (function == BFPublicEnums.BFAPIFunctionEnum.UNKNOWN)
            {
                throw new Exception("Unknown API Function!");
            }

            // Disposing the writer ends parameter writing: anything added to JSONWriter after this
            // point is not part of the compressed body.
            this.JSONWriter.Dispose();
            
            // Set to null on every call, so the callers take the upload path.
            cachedResponse = null;
            int sizeBeforeCompression;
            int sizeAfterCompression;
            byte[] data = BFAPICompressionV2.CompressDataClientTHROWS(this.JSONWriterOut, out requestCompressionMode,
                out sizeBeforeCompression, out sizeAfterCompression);
            // Headers are written after compression because the compression-mode header must name
            // the mode CompressDataClientTHROWS actually chose.
            WriteHeaders(headers, requestCompressionMode, clientVersionStringRaw);
            return data;
        }

        private BFAPIResponseV2 ProcessResponseWorker(
            BFPublicEnums.BFAPIFunctionEnum function, BFAPICacheParameters cacheParameters,
            BFJsonNode responseNode, string responseJSON)
        {
            Response = new BFAPIResponseV2(this, responseNode, responseJSON);
            return Response;
        }

        private void WriteHeaders(NameValueCollection headers, BFPublicEnums.BFAPICompressionModesEnum requestCompressionMode,
            string clientVersionStringRaw)
        {
            // The language header is always sent as an empty string from this path.
            string clientLanguageID = "";
            BFAPIRequestV2.WriteHeadersDONOTUSE(
                headers,
                this.ProductID,
                this.AppID,
                requestCompressionMode,
                BFPublicEnums.BFAPICompressionModesEnum.GZIP | BFPublicEnums.BFAPICompressionModesEnum.ZIP,
                clientLanguageID,
                clientVersionStringRaw
                );
        }

        /// <summary>
        /// Sets each BFAPI header, overwriting any existing value; enum values go out as invariant
        /// integer strings and the client time as DateTime.UtcNow ticks.
        /// </summary>
        public static void WriteHeadersDONOTUSE(NameValueCollection headers,
            BFPublicEnums.BFProductID productID, BFPublicEnums.BFAPIAppIDEnum appID,
            BFPublicEnums.BFAPICompressionModesEnum requestCompressionMode,
            BFPublicEnums.BFAPICompressionModesEnum acceptCompressionMode,
            string clientLanguageID, string clientVersionStringRaw)
        {
            headers[BFAPIV2.BFAPIHeader_TargetProductID] = ((int)productID).ToStringInvariant();
            headers[BFAPIV2.BFAPIHeader_ClientAppID] = ((int)appID).ToStringInvariant();
            headers[BFAPIV2.BFAPIHeader_ClientAppVersion] = clientVersionStringRaw;
            headers[BFAPIV2.BFAPIHeader_ClientTimeTicks] = DateTime.UtcNow.Ticks.ToStringInvariant();
            headers[BFAPIV2.BFAPIHeader_ClientLanguageID] = clientLanguageID;
            headers[BFAPIV2.BFAPIHeader_CompressionMode] = ((int)requestCompressionMode).ToStringInvariant();
            // The accepts value is a flag set, GZIP|ZIP from WriteHeaders, while the response mode
            // read back must be a single mode for DecompressDataDONOTUSE.
            headers[BFAPIV2.BFAPIHeader_CompressionAccepts] = ((int)acceptCompressionMode).ToStringInvariant();
            headers[BFAPIV2.BFAPIHeader_IsEmbeddedRequestFromRealClient] = "1";
        }

        /// <summary>
        /// DO NOT USE
        /// FOR INTERNAL USE ONLY!!
        /// </summary>
        /// <param name="userEmailAddress">DO NOT USE</param>
        /// <param name="userPassword">DO NOT USE</param>
        /// <param name="userLoginToken">DO NOT USE</param>
        public void AddAuthenticationDataManuallyDONOTUSE(string userEmailAddress, string userPassword, string userLoginToken)
        {
            // A second call is ignored even if the credentials differ; the first set written stays
            // in the request.
            if (this.HasAddedAuth)
            {
                return;
            }

            // Writes an auth object holding email, password and token, and disposing the returned
            // scope closes the object; this must happen before sending, since BuildRequestWorker
            // disposes JSONWriter.
            using (this.JSONWriter.StartPropertyNeedDispose(BFAPIV2Key.AuthenticateNode))
            {
                this.JSONWriter.AddPropertyString(BFAPIV2Key.LoginEmail, userEmailAddress);
                this.JSONWriter.AddPropertyString(BFAPIV2Key.LoginPassword, userPassword);
                this.JSONWriter.AddPropertyString(BFAPIV2Key.LoginToken, userLoginToken);
            }

            this.HasAddedAuth = true;
        }

        public override string ToString()
        {
            return "Product: " + this.ProductID.ToString() + ", AppID" + this.AppID.ToString();
        }
    }
}
