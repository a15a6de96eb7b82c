/*
 * Pulls details from a WebException's response: its body read as UTF-8 text and its HTTP status
 * code. Both methods catch their own failures, log them through BFLog and return a fallback value
 * instead of throwing.
 */
using System;
using System.Net;
using System.Text;

namespace ElvoRio
{
   public static class ExtensionWebException
    {
        public static string ReadWebExceptionResponseStreamString(this WebException ex)
        {
            try
            {
                if (ex.Response == null)
                {
                    // A missing response gives this marker text, while a failed read gives "", so
                    // callers can tell the two apart.
                    return "WebException:Response is NULL.";
                }
                var receiveStream = ex.Response.GetResponseStream();
                if (receiveStream == null)
                {
                    // Throwing sends a null stream to the catch below, which logs it and returns
                    // "".
                    throw new Exception("ReceiveStream is NULL.");
                }
                using (var responseStreamReader = new System.IO.StreamReader(receiveStream, Encoding.UTF8))
                {
                    return responseStreamReader.ReadToEnd().ToStringTrim();
                }
            }
            catch (Exception eii)
            {
                BFLog.Write("ExtensionWebException", "ReadWebExceptionResponseStreamString", eii);
                return "";
            }
        }

        public static HttpStatusCode GetHttpStatusCode(this WebException ex)
        {
            try
            {
                if (ex.Response == null)
                {
                    throw new Exception("Response is NULL.");
                }
                // A response that is not an HttpWebResponse ends in the catch, so callers get
                // HttpStatusCode.Unused as the no-status result.
                var httpResponse = ex.Response as HttpWebResponse;
                if (httpResponse == null)
                {
                    throw new Exception("HttpWebResponse is NULL.");
                }
                return httpResponse.StatusCode;
            }
            catch (Exception ex3)
            {
                BFLog.Write("ExtensionWebException", "", ex3);
                return HttpStatusCode.Unused;
            }
        }
    }
}
