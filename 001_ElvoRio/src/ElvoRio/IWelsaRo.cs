/*
 * Shared code reaches the device through these members. The names carry their calling rules, main
 * thread only and not for direct calls, but the interface itself enforces neither.
 */
using System;
using System.Threading.Tasks;

namespace ElvoRio
{
	/// <summary>
	/// The platform's side of WelsaRo: each head registers one with DependencyService.
	/// </summary>
	public interface IWelsaRo
	{
		void HandleErrorMAINTHREADONLY_DONOTCALLDIRECTLY(string message, Exception ex, WelsaRoEnums.WelsaRoToastModeEnum toastMode, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum submitToAppCenterMode);
		void ShowToastMAINTHREADONLY_DONOTCALLDIRECTLY(string message);
		/// <summary>
		/// argsCANBENULL may be null, so an implementation cannot count on push arguments being
		/// present.
		/// </summary>
		void ShowSystemNotificationMAINTHREADONLY_DONOTCALLDIRECTLY(string title, string message, WelsaRoPush.PushNotificationEventArgs argsCANBENULL);
		void WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY(string message);
		void WriteLogLineErrorMAINTHREADONLY_DONOTCALLDIRECTLY(string message);
		string GetUniqueSystemDeviceID();
		Task ShowManageWiFiNetworksDialogAsyncMAINTHREADONLY(Xamarin.Forms.ContentPage pageOwner);
		bool IsChromeOS();
	}
}
