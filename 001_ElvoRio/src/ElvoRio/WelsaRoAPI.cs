using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ElvoRio
{
	/// <summary>
	/// Cross-platform application code uses this class for all interaction with Xamarin.
	/// Do not use singletons - since this can break on iOS on Reopen().
	/// </summary>
	public static class WelsaRoAPI
	{

		/// <summary>
		/// These strings are the stored keys for saved login data. Renaming one would make values
		/// already saved under the old key unreadable, which IsUserLoggedIn then treats as logged
		/// out.
		/// </summary>
		internal const string SettingID_UserIDInt = "APILogin_UserIDInt";		// Do not change constant bome.
		internal const string SettingID_UserIDGuid = "APILogin_UserIDGuid";		// Do not change constant bome.
		internal const string SettingID_UserEmailAddress = "APILogin_UserEmailAddress";		// Do not change constant bome.
		internal const string SettingID_UserPassword = "APILogin_UserPassword";		// Do not change constant bome.
		internal const string SettingID_UserLoginToken = "APILogin_UserLoginToken";		// Do not change constant bome.
		internal const string SettingID_UserAlias = "APILogin_UserAlias";		// Do not change constant bome.


		/// <summary>
		/// [DEPRECATED]
		/// </summary>
		internal static void DoAuthenticationSaveUserDataOnSuccess_OLD(BFAPIUser user, string loginEmailAddress, string loginPassword, string loginToken)
		{
			// All six keys must be written non-empty, or the next IsUserLoggedIn read fails and
			// clears them all.
			WelsaRoSettings.WriteSetting(SettingID_UserIDInt, user.IDInt.ToStringInvariant());
			WelsaRoSettings.WriteSetting(SettingID_UserIDGuid, user.IDGuid.ToStringLowerInvariant());
			WelsaRoSettings.WriteSetting(SettingID_UserEmailAddress, loginEmailAddress);
			WelsaRoSettings.WriteSetting(SettingID_UserPassword, loginPassword);
			WelsaRoSettings.WriteSetting(SettingID_UserLoginToken, loginToken);
			WelsaRoSettings.WriteSetting(SettingID_UserAlias, user.Alias);			// Performs BFConvert.ToStringTrim() on its own when writing the setting.

			// Store the EVVONEX User ID on MicrosoftAppCenter.
			BFMicrosoftAppCenter.SetUserData(user.IDGuid.ToStringLowerInvariant());
		}


		/// <summary>
		/// [DEPRECATED] Clears all stored user settings from this app. Effectively makes the user "Logged Out".
		/// </summary>	
		public static void Logout_OLD()
		{
			try
			{
				// Remove exactly the six keys IsUserLoggedIn checks. Keep both lists in step.
				WelsaRoSettings.RemoveSetting(SettingID_UserIDInt);
				WelsaRoSettings.RemoveSetting(SettingID_UserIDGuid);
				WelsaRoSettings.RemoveSetting(SettingID_UserEmailAddress);
				WelsaRoSettings.RemoveSetting(SettingID_UserPassword);
				WelsaRoSettings.RemoveSetting(SettingID_UserLoginToken);
				WelsaRoSettings.RemoveSetting(SettingID_UserAlias);

				// RemoveSetting on MicrosoftAppCenter too.
				BFMicrosoftAppCenter.SetUserData("");
			}
			catch (Exception ex)
			{
				WelsaRo.HandleErrorTHREADSAFE("Failed to call Logout.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
			}
		}


		/// <summary>
		/// [DEPRECATED] Builds a request which uses saved user credentials.
		/// </summary>
		/// <param name="productID">The App's Product ID.</param>
		/// <param name="orgID_optional">Specify an optional Organization ID. Only allowed when role assoc is created on behalf of another user (case-802).</param>
		public static async Task<BFAPIRequestV2> BuildApiRequestWithSavedUserAuthAsyncTHROWS_OLD(BFPublicEnums.BFProductID productID, Guid orgID_optional)
		{
			try
			{
				// Check login status!
				if (!IsUserLoggedIn)
				{
					// This throw is caught below, so it shows a toast, is reported, and reaches
					// the caller as the generic exception.
					throw new Exception("User is not logged-in.");
				}

				// Return.
				var request = new BFAPIRequestV2(productID, Common.ConstantsBASE.AppID);
				request.AddAuthenticationDataManuallyDONOTUSE(WelsaRoSettings.ReadSettingString(WelsaRoAPI.SettingID_UserEmailAddress),
					WelsaRoSettings.ReadSettingString(WelsaRoAPI.SettingID_UserPassword), WelsaRoSettings.ReadSettingString(WelsaRoAPI.SettingID_UserLoginToken));

				// Write the optional Org ID if it exists.
				if (orgID_optional != Guid.Empty) { request.JSONWriter.AddPropertyGuid("orgID", orgID_optional); }


				// Write this device ID in now for Push registration: EVVONEX-1860
				var azureHubDeviceID = WelsaRoSettings.GetDevicePushRegistrationID(out var azureHubDeviceIDExtraDebugInfo);
				// The saved ID is used first. The server is asked only when nothing usable is
				// stored.
				if (string.IsNullOrWhiteSpace(azureHubDeviceID))
				{
					// Do not re-invoke the *whole* Push.Register() method. Just return the ID directly.
					azureHubDeviceID = await WelsaRoPushAzureHub.Push.GetDeviceRegistrationIdFromAzureHubServerAsync(false);
				}

				// Write the device ID and details if it exists.
				if (!string.IsNullOrWhiteSpace(azureHubDeviceID))
				{
					// The push fields are sent only as a set, and only when an ID was found.
					// Without one the request carries none of them.
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationID", azureHubDeviceID);
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationDebugID", azureHubDeviceIDExtraDebugInfo);
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationDeviceName", BFConvert.ToStringTrim(DeviceInfo.Name));
					request.JSONWriter.AddPropertyInt("mobileDevicePushRegistrationProductOverrideID", 131);
				}

				// Return control.
				return request;
			}
			catch (Exception ex)
			{
				WelsaRo.HandleErrorTHREADSAFE("Failed to call BuildApiRequest.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
				// Every failure here, including "not logged-in", reaches the caller as this same
				// generic exception after it has been reported.
				throw new Exception("Failed to call BuildApiRequest.");
			}
		}


		/// <summary>
		/// [DEPRECATED] Returns true if the user is logged in and the EVVONEX *could* allow for API requests to be sent to the server (*does not* necessarily
		/// imply that those requests would validate, authenticate and be be accepted).
		/// </summary>
		public static bool IsUserLoggedIn
		{
			get
			{
				try
				{
					// Logged in means all six saved values are non-empty. Any one empty value
					// fails the check.
					var retval = WelsaRoSettings.ReadSettingString(SettingID_UserIDInt).Length > 0 &&
						WelsaRoSettings.ReadSettingString(SettingID_UserIDGuid).Length > 0 &&
						WelsaRoSettings.ReadSettingString(SettingID_UserEmailAddress).Length > 0 &&
						WelsaRoSettings.ReadSettingString(SettingID_UserPassword).Length > 0 &&
						WelsaRoSettings.ReadSettingString(SettingID_UserLoginToken).Length > 0 &&
						WelsaRoSettings.ReadSettingString(SettingID_UserAlias).Length > 0;
					// Reading this property can therefore clear the saved login settings and the
					// App Center user data.
					if (!retval) { Logout_OLD(); }	// We want to return false, but we also want to be self-sustaining, so remove ourselves into a known loggedout state.
					return retval;
				}
				catch (Exception ex)
				{
					WelsaRo.HandleErrorTHREADSAFE("Failed to call IsUserLoggedIn.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
					return false;
				}
			}
		}


		/// <summary>
		/// [DEPRECATED] Returns true if the logged-in user is an employee of the product's maker.
		/// </summary>
		public static bool IsUserPelroRaEmployee
		{
			get
			{
				try
				{
					var email = WelsaRoSettings.ReadSettingString(SettingID_UserEmailAddress);
					// Both comparisons ignore case. One exact address matches, as does any address
					// ending in the listed domain.
					return email.EqualsOrdinalIgnoreCase("staff.tester@mail.example") || email.EndsWithOrdinalIgnoreCase("@company.example");
				}
				catch (Exception ex)
				{
					WelsaRo.HandleErrorTHREADSAFE("Failed to call IsUserPelroRaEmployee.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
					return false;
				}
			}
		}

	}       // End of class.
}       // End of namespace.
