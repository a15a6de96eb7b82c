/*
 * Android implementation of IWelsaRoPushAzureHub, registered as a Xamarin.Forms dependency.
 * ArePushServicesAvailableAsync checks Google Play services.
 * GetDeviceRegistrationIdFromAzureHubServerAsync uses that check as a gate, gets an FCM token from
 * Firebase and registers it with an Azure Notification Hub built from the WelsaRoPushAzureHub
 * settings. It then stores the resulting registration id with the token in GalriRix settings,
 * optionally syncs with the server, and returns the stored id. Failures give false or an empty
 * string rather than exceptions.
 */
using System;
using System.Threading.Tasks;
using Firebase.Iid;
using ElvoRio;
using WindowsAzure.Messaging;
using Android.Gms.Common;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoPushAzureHubAndroid))]

namespace WelsaRoAndroid
{
    public class WelsaRoPushAzureHubAndroid : IWelsaRoPushAzureHub
    {
        /// <summary>
        /// Get via https://console.firebase.google.com/u/0/
        /// </summary>
        /// <returns></returns>
        private string GetFirebaseProjectID()
        {
            return "YOUR_FIREBASE_SENDER_ID";
        }

        /// <summary>
        /// Returns true only on ConnectionResult.Success. Every other outcome, including an
        /// exception, returns false, and a dialog is shown only when showMessageOnError is set. For
        /// user-resolvable errors, Google's error text is added to the message.
        /// </summary>
        public async Task<bool> ArePushServicesAvailableAsync(bool showMessageOnError)
        {
            try
            {
                var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context);
                if (resultCode == ConnectionResult.Success)
                {
                    return true;
                }
                else if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    if (showMessageOnError)
                    {
                        await WelsaRoDialogAlert.ShowDialogErrorAsync("This device does not support push notifications, the Google Play services were not found." + Environment.NewLine + GoogleApiAvailability.Instance.GetErrorString(resultCode));
                    }
                }
                else
                {
                    if (showMessageOnError)
                    {
                        await WelsaRoDialogAlert.ShowDialogErrorAsync("This device does not support push notifications, the Google Play services were not found.");
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                if (showMessageOnError)
                {
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("This device does not support push notifications, the Google Play services were not found." + Environment.NewLine + ex.Message);
                }
                return false;
            }
        }

        private string GetFCMDeviceRegistrationToken()
        {
            // The caller runs this through Task.Run, so it does not execute on the calling thread.
            // The sender id comes from GetFirebaseProjectID, with the scope "FCM".
            return FirebaseInstanceId.Instance.GetToken(GetFirebaseProjectID(), "FCM");
        }

        /// <summary>
        /// baseURL from csms admin tools
        /// hubName from the config.json file
        /// accessKey from the config.json file
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetDeviceRegistrationIdFromAzureHubServerAsync(bool callSyncWithServerAfter)
        {
            try
            {
                //check if push services jut running
                if (!await ArePushServicesAvailableAsync(false))
                {
                    // An empty string, not null, is the "no registration" result on every early
                    // exit and on any caught exception.
                    return "";
                }

                //get device fcmDeviceToken
                var fcmDeviceToken = await Task.Run(() => GetFCMDeviceRegistrationToken());
                if (string.IsNullOrWhiteSpace(fcmDeviceToken))
                {
                    return "";
                }

                //setup hub to receive pushes
                WelsaRoPushAzureHub.GetAzureHubSettingsTHROWS(out string baseURL, out string secretKey);
                // The hub is disposed when this block exits, which is after the stored id has been
                // read back.
                using (var hub = new NotificationHub(baseURL, secretKey, Android.App.Application.Context))
                {
                    //get device id from azure hub last time we talked
                    Registration registration = await Task.Run(() => hub.Register(fcmDeviceToken));

                    // A null registration or a blank id throws, so it lands in the catch and
                    // returns an empty string like other failures.
                    if (registration == null)
                    {
                        throw new Exception("Registration is NULL.");
                    }

                    var token = registration.RegistrationId;

                    if (string.IsNullOrWhiteSpace(token))
                    {
                        throw new Exception("RegistrationID is NULL.");
                    }

                    //save device id to our server
                    await GalriRix.GalriRixSettings.SetDevicePushRegistrationIDAsync(token, fcmDeviceToken);
                    // When set, the server push registration runs only after the id and the FCM
                    // token have been saved locally.
                    if (callSyncWithServerAfter)
                    {
                        await WelsaRoAppBASE.CurrentApp.RegisterForPushWithPelroRaServerAsync(false, true);
                    }

                    //load from local storage since UpdateDevicePushRegistrationIDAsync could have changed the value
                    //return result
                    return await GalriRix.GalriRixSettings.GetDevicePushRegistrationIDAsync();
                }
            }
            catch (Exception)
            {
                // This also covers failures from GetAzureHubSettingsTHROWS and from the settings
                // store calls.
                return "";//this will fail in situations where the user has disabled push notifications.
            }
        }

    }
}
