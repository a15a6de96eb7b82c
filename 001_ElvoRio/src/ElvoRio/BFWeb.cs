using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace ElvoRio
{
	public static class BFWeb
	{
		/// <summary>
		/// GETs the address and returns the reply as text. Throws on any failure.
		/// </summary>
		public static string DownloadStringTHROWS(string url, Encoding encoding, BFPublicEnums.BFProductID productID, BFInterval timeout,
			BFPublicEnums.BFWebClientCertificateModeEnum certificateMode)
		{
			using (BFWebClient client = new BFWebClient(productID, encoding, url, timeout, certificateMode))
			{
				return client.DownloadString(url);
			}
		}

		/// <summary>
		/// POSTs the values as a form and returns the reply as text. Throws on any failure.
		/// </summary>
		public static string DownloadStringPostTHROWS(string url, Encoding requestEncoding, Encoding responseEncoding,
			BFPublicEnums.BFProductID productID, BFInterval timeout, NameValueCollection postData)
		{
			using (BFWebClient client = new BFWebClient(productID, requestEncoding, url, timeout, BFPublicEnums.BFWebClientCertificateModeEnum.Secure))
			{
				return responseEncoding.GetString(client.UploadValues(url, "POST", postData));
			}
		}

		public static string UrlEncode(string value)
		{
			return WebUtility.UrlEncode(value ?? "");
		}

		/// <summary>
		/// For a local test server only: from now on every certificate is accepted, in the whole
		/// process.
		/// </summary>
		public static void AllowSelfSignedSSLCertificatesUITHREADONLY()
		{
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
		}
	}
}
