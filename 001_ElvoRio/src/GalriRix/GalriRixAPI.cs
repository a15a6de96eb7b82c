/*
 * Server API helpers: a check of an email address against one fixed address and one domain, and a
 * builder that turns the saved login settings into an authenticated request with optional org and
 * push registration fields. Both methods catch every exception, report it through
 * WelsaRo.HandleErrorTHREADSAFE and return false or null instead of throwing.
 */
using ElvoRio;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static ElvoRio.BFPublicEnums;
using static ElvoRio.WelsaRoEnums;

namespace GalriRix
{
    public static class GalriRixAPI
    {
        public static bool IsUserPelroRaEmployee(string emailAddress)
        {
            try
            {
                // Ordinal, case-insensitive match on either the exact address or any address
                // ending in the domain suffix.
                return
                    emailAddress.EqualsOrdinalIgnoreCase("tester@mail.example") || 
                    emailAddress.EndsWithOrdinalIgnoreCase("@company.example");
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE($"Failed to call {nameof(IsUserPelroRaEmployee)}.", ex);
                return false;
            }
        }

        public static async Task<BFAPIRequestV2> BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFProductID productID, Guid orgID_optional)
        {
            try
            {
                // Without credentials the login page is forced and null is returned, so callers
                // must treat null as "no request".
                if (!await GalriRixSettings.HasCredentials())
                {
					await GalriRixHelpers.ShowLoginPageIfNeededAsync(true);
                    return null;
                }

                // The three reads start together and are awaited only when passed on below, so
                // they run concurrently.
                var taskLogin = GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserEmailAddress);
                var taskPassword = GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserPassword);
                var taskLoginToken = GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserLoginToken);

                var request = new BFAPIRequestV2(productID, Common.Constants.AppID);
                request.AddAuthenticationDataManuallyDONOTUSE(await taskLogin, await taskPassword, await taskLoginToken);
                // Guid.Empty means no org, so the orgID property is left out of the request body.
                if (orgID_optional != Guid.Empty)
                {
                    request.JSONWriter.AddPropertyGuid("orgID", orgID_optional);
                }

                string pushRegistrationID = await GalriRixSettings.GetDevicePushRegistrationIDAsync();
                // The saved push ID is preferred and the hub is asked only when it is blank; if
                // both are blank, none of the four push fields are sent.
                if (string.IsNullOrWhiteSpace(pushRegistrationID))
                {
                    pushRegistrationID = await WelsaRoPushAzureHub.Push.GetDeviceRegistrationIdFromAzureHubServerAsync();
                }
                if (!string.IsNullOrWhiteSpace(pushRegistrationID))
				{
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationID", pushRegistrationID);
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationDebugID", await GalriRixSettings.GetDevicePushRegistrationDebugIDAsync());
					request.JSONWriter.AddPropertyString("mobileDevicePushRegistrationDeviceName", DeviceInfo.Name.ToStringTrim());
					// Always the value of ConstantsBASE.ProductID_SubProduct, whatever productID
					// this request was built for.
					request.JSONWriter.AddPropertyInt("mobileDevicePushRegistrationProductOverrideID", (int)BFProductID.CloudShowManager);
				}

				return request;
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call BuildApiRequest.", ex);
                return null;
            }
        }
    }
}
