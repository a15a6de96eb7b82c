using Xamarin.Forms;		// Needed for DependencyService, Device.
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace ElvoRio
{

	/// <summary>
	/// Handles all Cross-Platform and Platform-Specific Xamarin behavior for this app.
	/// Use only for initialization code in App.cs. Use BFApp.cs for accessing global app data.
	/// Use IWelsaRo for specific declarations.
	/// </summary>
	public static class WelsaRo
	{

		/// <summary>
		/// Delegate of a Push notification event handler.
		/// </summary>
		/// <param name="e">The data related to this event.</param>
		public delegate Task OnPushReceivedDelegate(WelsaRoPush.PushNotificationEventArgs e);


		/// <summary>
		/// Returns true if this is an Android device.
		/// </summary>
		public static bool IsAndroid
		{
			get { return Device.RuntimePlatform == Device.Android; }
		}


		/// <summary>
		/// Returns true if this is an iOS device.
		/// </summary>
		public static bool IsiOS
		{
			get { return Device.RuntimePlatform == Device.iOS; }
		}


		/// <summary>
		/// Returns true if this is a Universal Windows Platform device.
		/// </summary>
		public static bool IsUWP
		{
			get { return Device.RuntimePlatform == Device.UWP; }
		}


		/// <summary>
		/// Returns true of User Control's behavior should be to allow and support wireless network management.
		/// </summary>
		public static bool AppSupportsWiFiManagement
		{
			get { return IsUWP && false; }    // WiFi version is incomplete - needs PassKeys showing.
		}


		/// <summary>
		/// Returns true if the pointer cursor should be hidden automatically.
		/// </summary>
		public static bool AppSupportsPointerCursorAutoHiding
		{
			get { return IsUWP && false; }    // Not yet implemented on UWP.
		}


		/// <summary>
		/// Returns the Resource class specific to this app.
		/// </summary>
		public static IWelsaRoResources Resources
		{
			get { return new Lazy<IWelsaRoResources>(() => DependencyService.Get<IWelsaRoResources>(DependencyFetchTarget.GlobalInstance)).Value; }
		}


		/// <summary>
		/// Returns a user agent string that identifies this App.
		/// </summary>	
		public static string ChangeUserAgentForWebRequests(string userAgent)
		{
			// A failure at any step reports the error without a toast and returns the user agent
			// as far as it was trimmed, so a request never loses its user agent.
			try
			{
				userAgent = BFConvert.ToStringTrim(userAgent);
				var version = BFConvert.ToStringTrim(AppInfo.VersionString);


				// We don't want to blind-append our App info, since the user agent string gets stored as-is to EVVONEX's API servers.
				// So, only add the App logging info if the user agent string contains a closing parenthesis.
				if (userAgent.IndexOfOrdinalIgnoreCase(")") > 0)
				{
					var idx = userAgent.IndexOfOrdinalIgnoreCase(")");
					var toAdd = "";

					// We need this check to ensure proper formatting when Android otherwise adds ") " to a regular user agent string.
					if (userAgent[idx - 1] != ';')
					{
						toAdd = ";";
					}

					toAdd = toAdd + " EVVONEX-" + Common.ConstantsBASE.AppID.ToString() + "-" + version;
					// Insert at the first ")" so the tag lands at the end of that section, before
					// the closing parenthesis.
					return userAgent.Insert(idx, toAdd);
				}
				else
				{
					return userAgent;
				}
			}
			catch (Exception ex)
			{
				HandleErrorTHREADSAFE("ChangeUserAgentForWebRequests failed.", ex, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
				return userAgent;
			}
		}


		/// <summary>
		/// Displays a toast or error dialog box (or both) with the code that called this method.
		/// THREADSAFE.
		/// </summary>
		/// <param name="message">The message to display.</param>
		/// <param name="ex">The exception that was thrown.</param>
		/// <param name="toastMode">Choose whether or not to show a toast.</param>
		/// <param name="submitToAppCenterMode">Choose whether or not to submit this error to Microsoft App Center.</param>
		/// <param name="callerMemberName">Used internally.</param>
		/// <param name="callerFilePath">Used internally.</param>
		/// <param name="callerLineNumber">Used internally.</param>
		public static void HandleErrorTHREADSAFE(string message, Exception ex, WelsaRoEnums.WelsaRoToastModeEnum toastMode = WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum submitToAppCenterMode = WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				// Build the full text before dispatching so the lambda captures one finished
				// string. An empty message leaves just the exception details, after the outer
				// Trim.
				message = (BFConvert.ToStringTrim(message) + Environment.NewLine + BFExceptions.BuildMessages(ex, false)).Trim();
				// This only queues work on the UI thread and returns at once. Anything the
				// platform handler throws happens later on the UI thread and is not caught here.
				Device.BeginInvokeOnMainThread(() => DependencyService.Get<IWelsaRo>(DependencyFetchTarget.GlobalInstance).HandleErrorMAINTHREADONLY_DONOTCALLDIRECTLY(message, ex, toastMode, submitToAppCenterMode));
			}
			catch (Exception ex2)
			{
				// Fall back to the log. WriteLogLineErrorTHREADSAFE never throws, so this catch
				// cannot fail in turn.
				WriteLogLineErrorTHREADSAFE("ShowToastWithoutAppCenterErrorLogTHREADSAFE", ex2, callerMemberName, callerFilePath, callerLineNumber);
			}
		}


		/// <summary>
		/// Displays a toast or error dialog box (or both) with the code that called this method,
		/// and does not submit the app to the AppCentre server.
		/// THREADSAFE.
		/// </summary>
		/// <param name="message">The message to display.</param>
		/// <param name="ex">The exception that was thrown.</param>
		/// <param name="callerMemberName">Used internally.</param>
		/// <param name="callerFilePath">Used internally.</param>
		/// <param name="callerLineNumber">Used internally.</param>
		public static void ShowToastWithoutAppCenterErrorLogTHREADSAFE(string message, Exception ex = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				message = (BFConvert.ToStringTrim(message) + Environment.NewLine + BFExceptions.BuildMessages(ex, false)).Trim();
				// Unlike HandleErrorTHREADSAFE, only the message reaches the platform, with no
				// exception and no submit mode.
				Device.BeginInvokeOnMainThread(() => DependencyService.Get<IWelsaRo>(DependencyFetchTarget.GlobalInstance).ShowToastMAINTHREADONLY_DONOTCALLDIRECTLY(message));
			}
			catch (Exception ex2)
			{
				WriteLogLineErrorTHREADSAFE("ShowToastWithoutAppCenterErrorLogTHREADSAFE", ex2, callerMemberName, callerFilePath, callerLineNumber);
			}
		}


		/// <summary>
		/// Thread-safe. Displays a system notification.
		/// </summary>
		/// <param name="title">The title to display.</param>
		/// <param name="message">The message to display.</param>
		/// <param name="argsCANBENULL">NULL if no push-notification for this event.</param>
		public static void ShowSystemNotificationTHREADSAFE(string title, string message, WelsaRoPush.PushNotificationEventArgs argsCANBENULL, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				title = BFConvert.ToStringTrim(title);
				message = BFConvert.ToStringTrim(message);
				// argsCANBENULL is passed through as given. Null means the notification has no
				// push event behind it.
				Device.BeginInvokeOnMainThread(() => DependencyService.Get<IWelsaRo>(DependencyFetchTarget.GlobalInstance).ShowSystemNotificationMAINTHREADONLY_DONOTCALLDIRECTLY(title, message, argsCANBENULL));
			}
			catch (Exception ex)
			{
				WriteLogLineErrorTHREADSAFE("ShowSystemNotificationTHREADSAFE", ex, callerMemberName, callerFilePath, callerLineNumber);
			}
		}


		/// <summary>
		/// Thread-safe. Call this when logging critical information. 
		/// This information will always write, and never be cleared by the OS.
		/// </summary>
		public static void WriteLogLineInfoTHREADSAFE(string message, Exception ex = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				// Layout is one item per line: message, caller member, file path, line number,
				// then exception details. The final Trim drops trailing blank lines when ex is
				// null.
				message = (BFConvert.ToStringTrim(message) + Environment.NewLine + BFConvert.ToStringTrim(callerMemberName) + Environment.NewLine + BFConvert.ToStringTrim(callerFilePath) +
					Environment.NewLine + callerLineNumber.ToStringInvariantWithCommas() + Environment.NewLine + BFExceptions.BuildMessages(ex, false)).Trim();
				Device.BeginInvokeOnMainThread(() => DependencyService.Get<IWelsaRo>(DependencyFetchTarget.GlobalInstance).WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY(message));
			}
			catch
			{
				// Do nothing.
			}
		}


		/// <summary>
		/// Thread-safe. Call this when logging critical information. 
		/// This information will always write, and never be cleared by the OS.
		/// </summary>
		public static void WriteLogLineErrorTHREADSAFE(string message, Exception ex = null, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				message = (BFConvert.ToStringTrim(message) + Environment.NewLine + BFConvert.ToStringTrim(callerMemberName) + Environment.NewLine + BFConvert.ToStringTrim(callerFilePath) +
					Environment.NewLine + callerLineNumber.ToStringInvariantWithCommas() + Environment.NewLine + BFExceptions.BuildMessages(ex, false)).Trim();
				Device.BeginInvokeOnMainThread(() => DependencyService.Get<IWelsaRo>(DependencyFetchTarget.GlobalInstance).WriteLogLineErrorMAINTHREADONLY_DONOTCALLDIRECTLY(message));
			}
			catch
			{
				// Do nothing.
			}
		}

		/// <summary>
		/// Thread-safe. This is application-specific code.
		/// </summary>
		public static async Task OpenAppStoreReviewWindowIfNeededTHREADSAFE()
		{
			try
			{
				// Convert to non-task variables to use inside threads (which have delayed execution).
				var neverShowPromptForAppStoreReview = await GalriRix.GalriRixSettings.GetNeverShowAppStoreReviewPrompt();

				// Return if the user has previously configured this value to never show.
				if (neverShowPromptForAppStoreReview) { return; }

				var dtReview = await GalriRix.GalriRixSettings.GetAppStoreReviewDateTimeUTCAsync();
				var dtFirstRun = await GalriRix.GalriRixSettings.CheckAppFirstRunDateTimeUTCAsync();

				// Return if no review date has been set yet and the app was first run less than a day ago.
				if (dtReview == DateTime.MinValue)
				{
					// DateTime.MinValue means no review date has been saved yet. The first prompt
					// then waits until a full day has passed since the first run.
					if (DateTime.UtcNow.Subtract(dtFirstRun).TotalDays < 1) { return; }
				}

				// Return if we're still within the 60-day embargo window.
				if (dtReview != DateTime.MinValue)
				{
					// Example: a date saved 59 days ago still returns here, and one saved 60 or
					// more days ago lets the prompt show.
					if (DateTime.UtcNow.Subtract(dtReview).TotalDays < 60) { return; }
				}

				// Do not remove "async" - it's more than just a BeginInvokeMain wrapper.
				Device.BeginInvokeOnMainThread(async () =>
				{
					// Ask the user whether they want to leave a review.
					var userConfirmedLeaveReview = await WelsaRoDialogPrompt.ShowDialogAsync(
						null,
						"Review " + BFProducts.GetProductNameDisplay(BFPublicEnums.BFProductID.CloudShowManager),
						"It looks like you're enjoying " + BFProducts.GetProductNameDisplay(BFPublicEnums.BFProductID.CloudShowManager) + "!" + Environment.NewLine + "Would you mind leaving us a review to help spread the word?",
						"Sure!",
						"No Thanks");

					if (userConfirmedLeaveReview)
					{
						// Set the data source in memory.
						await GalriRix.GalriRixSettings.SetAppStoreReviewDateTimeUTCAsync(DateTime.UtcNow);

						// Invoke the app store review window.
						DependencyService.Get<IWelsaRoAppStoreReview>(DependencyFetchTarget.GlobalInstance).OpenAppStoreReviewWindowMAINTHREADONLY();
					}
					else
					{
						// Log it.
						WriteLogLineInfoTHREADSAFE("OpenAppStoreReviewWindow: User selected no.");

						// Set the data source in memory.
						await GalriRix.GalriRixSettings.SetAppStoreReviewDateTimeUTCAsync(DateTime.UtcNow.AddDays(-45));
					}
				});
			}
			catch (Exception ex)
			{
				HandleErrorTHREADSAFE("OpenAppStoreReviewWindowIfNeeded failed.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
			}
		}


		/// <summary>
		/// UI thread only. Shows the Manage WiFi Networks modal dialog box.
		/// </summary>
		public static async Task ShowManageWiFiNetworksDialogAsyncUITHREADONLY(ContentPage pageOwner)
		{
			try
			{
				// Get<T>() without a target uses the same global instance as the calls above.
				await DependencyService.Get<IWelsaRo>().ShowManageWiFiNetworksDialogAsyncMAINTHREADONLY(pageOwner);
			}
			catch (Exception ex)
			{
				HandleErrorTHREADSAFE("Failed to call ShowManageWiFiNetworksDialogAsync.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
			}
		}


		/// <summary>
		/// Attempts to get a unique ID for the current system.
		/// </summary>
		public static string GetUniqueSystemDeviceID()
		{
			try
			{
				return DependencyService.Get<IWelsaRo>().GetUniqueSystemDeviceID();
			}
			catch (Exception ex)
			{
				HandleErrorTHREADSAFE("Failed to call GetUniqueSystemDeviceID.", ex, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
				// Callers get an empty string, not an exception, when the platform call fails.
				return "";
			}
		}


		/// <summary>
		/// Returns true if this app is running in ChromeOS.
		/// </summary>
		public static bool IsChromeOS()
		{
			try
			{
				return DependencyService.Get<IWelsaRo>().IsChromeOS();
			}
			catch (Exception ex)
			{
				HandleErrorTHREADSAFE("Failed to call IsChromeOS.", ex, WelsaRoEnums.WelsaRoToastModeEnum.NoToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
				// A failure is reported as "not ChromeOS".
				return false;
			}
		}

	}   // End of class.
}   // End of namespace.
