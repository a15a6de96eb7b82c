using System;
using System.Net;
using System.Text;

namespace ElvoRio
{
	/// <summary>
	/// A WebClient for the products' own requests that applies the timeout. Secure keeps the
	/// system's normal certificate checks.
	/// </summary>
	public class BFWebClient : WebClient
	{
		private readonly BFInterval Timeout;

		public BFWebClient(BFPublicEnums.BFProductID productID, Encoding encoding)
			: this(productID, encoding, "", null, BFPublicEnums.BFWebClientCertificateModeEnum.Secure)
		{
		}

		/// <summary>
		/// A null timeout keeps the WebRequest default (100 seconds).
		/// </summary>
		public BFWebClient(BFPublicEnums.BFProductID productID, Encoding encoding, string url, BFInterval timeout,
			BFPublicEnums.BFWebClientCertificateModeEnum certificateMode)
		{
			Encoding = encoding;
			Timeout = timeout;
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest request = base.GetWebRequest(address);
			if (request != null && Timeout != null && Timeout.HasValue)
			{
				request.Timeout = (int)Math.Min(int.MaxValue, Timeout.ValueAsMS);
			}
			return request;
		}
	}
}
