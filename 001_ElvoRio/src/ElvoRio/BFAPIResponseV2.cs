/*
 * Holds the outcome of one V2 API call: either a failure built from an exception or a status code,
 * or the parsed root JSON node with Status and Message read from its error child. BFAPIRequestV2
 * calls the node-based constructor inside its try block, so that constructor's throw on a null
 * node ends up as an exception-based response.
 */
using System;
using System.Linq;

namespace ElvoRio
{
    public class BFAPIResponseV2
    {
        public readonly BFPublicEnums.BFAPIResponseStatusEnum Status;
        public readonly string Message = "";
        public readonly TimeSpan TimeDelta = TimeSpan.MaxValue;
        /* IMPORTANT: Do not set userdata on this error, or else it will get serialized before sending to API (and possibly SQLSERVER). */

        internal bool ErrorMessageShownToUser = false;

        private readonly BFAPIRequestV2 Request;
        /// <summary>
        /// Null for responses built from an exception or a status, because the node constructor
        /// throws on null before returning; ReadNode and ReadNodeRoot therefore throw on those
        /// responses.
        /// </summary>
        private readonly BFJsonNode Data;
        internal string DataJSON_DONOTUSE_FORLOGGING_CANBENULL = "";

        internal BFAPIResponseV2(BFPublicEnums.BFAPIResponseStatusEnum status)
        {
            this.Status = status;
            this.Message = "";
            BFLog.Write("Status: " + this.Status.ToString(), BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L2_Detailed);
        }

        internal BFAPIResponseV2(Exception ex)
        {
            if (ex == null)
            {
                this.Status = BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown;
                this.Message = "Unknown Error";
            }
            else
            {
                BFAPIException exBFAPIException = ex as BFAPIException;
                // Status comes from a BFAPIException when there is one; any other exception gets
                // the fixed cast value -99, and Message falls back to ex.Message when
                // ResponseMessage is null.
                this.Status = exBFAPIException != null ? exBFAPIException.ResponseStatus :
                    (BFPublicEnums.BFAPIResponseStatusEnum)(-99);
                this.Message = (exBFAPIException != null ? exBFAPIException.ResponseMessage : null) ?? ex.Message;
                BFLog.Write("Status: " + this.Status.ToString() + ", Message: " + this.Message, BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L2_Detailed);
            }
        }

        internal BFAPIResponseV2(BFAPIRequestV2 request, BFJsonNode data, string dataJSON_FORLOGGING)
        {
            this.Request = request;
            this.Data = data;

            if (this.Data == null)
            {
                // This is the only place where this exception is legal
                throw new BFAPIException(BFPublicEnums.BFAPIResponseStatusEnum.ErrorResponseIsNull);
            }

            this.DataJSON_DONOTUSE_FORLOGGING_CANBENULL = dataJSON_FORLOGGING;
            BFLog.Write(request.ToString(), BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L2_Detailed);

            // Read Error again from Node
            BFJsonNode apiErrorNode = data.GetChildNodeNullable(BFAPIV2Key.ErrorNode);
            // Without an error child, Status keeps the enum's default value and Message stays
            // empty.
            if (apiErrorNode != null)
            {
                this.Status = BFConvert.ToBFAPIResponseStatus(apiErrorNode.ReadValueInt(BFAPIV2Key.ErrorID));
                this.Message = apiErrorNode.ReadValueStringBase64(BFAPIV2Key.ErrorMessage);
                // Any non-empty message overrides the numeric id with ErrorCustomMessage, so the
                // id is kept only when the message is empty.
                if (this.Message.Length > 0)
                {
                    this.Status = BFPublicEnums.BFAPIResponseStatusEnum.ErrorCustomMessage;
                }

                if (this.Status != BFPublicEnums.BFAPIResponseStatusEnum.Success)
                {
                    #region Specify default error message
                    // Only error statuses with no text get the generic message; a Success id with
                    // an empty message leaves Message empty.
                    if (this.Message.Length == 0)
                    {
                        this.Message = "An error has occurred while processing this request.";
                    }
                    #endregion
                    BFLog.Write("Set ErrorMessage: Status: " + this.Status.ToString() + ", Message: '" + this.Message + "', RawNode: '" + apiErrorNode.ToString() + "'", BFPublicEnums.BFLogModeEnum.Fail);
                }
            }
        }

        public BFJsonNode ReadNode(string path)
        {
            if (this.Data == null)
            {
                throw new Exception("API Response Data is NULL.");
            }

            // Throws only for responses without data; otherwise the lookup result is returned as
            // is, with no null check.
            return this.Data.GetChildNodeNullable(path);
        }

        public BFJsonNode ReadNodeRoot()
        {
            if (this.Data == null)
            {
                throw new Exception("API Response Data is NULL.");
            }
            return this.Data;
        }
    }
}
