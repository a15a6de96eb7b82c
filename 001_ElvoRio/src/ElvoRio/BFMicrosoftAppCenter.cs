using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace ElvoRio
{
	/// <summary>
	/// Starts App Center for a product and tags its reports with the signed-in user.
	/// </summary>
	public static class BFMicrosoftAppCenter
	{
		public static void Start(BFPublicEnums.BFProductID productID, string userID, LogLevel logLevel)
		{
			AppCenter.LogLevel = logLevel;
			AppCenter.Start(productID.ToString(), typeof(Analytics), typeof(Crashes));
			SetUserData(userID);
		}

		/// <summary>
		/// An empty ID (after a logout) sends the reports without a user.
		/// </summary>
		public static void SetUserData(string userID)
		{
			AppCenter.SetUserId(BFConvert.ToStringTrim(userID));
		}

		public static void LogEvent(BFPublicEnums.AppCenterAnalyticsEventsEnum analyticsEvent)
		{
			Analytics.TrackEvent(analyticsEvent.ToString());
		}
	}
}
