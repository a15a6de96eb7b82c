/*
 * Implements the Android side of the shared IWelsaRo service, and the assembly attribute registers
 * it with the Xamarin.Forms DependencyService so shared code can resolve it. Error handling writes
 * to the logcat info log, can show a long toast, and can track the error in App Center once App
 * Center is configured. System notifications are built from push custom data: "channel_id" picks
 * the channel, every key is copied into the launch intent, and below Android 8 an optional "sound"
 * key is resolved through the notification setup service. The static MainActivity is set by
 * WelsaRoMainActivityBASE and read by the ChromeOS check and by sibling classes.
 */
using ElvoRio;
using static ElvoRio.WelsaRoPush;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoAndroid))]

namespace WelsaRoAndroid
{
    /// <summary>
    /// Android implementation of IWelsaRo. The methods marked MAINTHREADONLY must be called on
    /// the UI thread.
    /// </summary>
    public class WelsaRoAndroid : IWelsaRo
    {
        /// <summary>
        /// Used both as the pending intent request code and as the ID passed to Notify; because it
        /// is fixed, each new system notification replaces the previous one instead of stacking,
        /// and UpdateCurrent refreshes the extras of the existing pending intent.
        /// </summary>
        private const int DefaultNotificationID = 12341234;

        /// <summary>
        /// Null until WelsaRoMainActivityBASE.OnCreate assigns it after base.OnCreate, so every
        /// reader here and in the memory and orientation classes null-checks it.
        /// </summary>
        internal static global::Android.App.Activity MainActivity { get; set; }

        internal static void Activity_OnCreate_SetThemeColours(global::Android.App.Activity activity) { }

        /// <summary>
        /// Logs first so the message reaches logcat even if the toast or App Center call fails; the
        /// empty catch keeps error reporting from throwing back into the caller.
        /// </summary>
        public void HandleErrorMAINTHREADONLY_DONOTCALLDIRECTLY(string message, Exception ex, WelsaRoEnums.WelsaRoToastModeEnum toastMode, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum submitToAppCenterMode)
        {
            try
            {
                WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY("HandleError: " + message);

                if (toastMode == WelsaRoEnums.WelsaRoToastModeEnum.ShouldShowToast)
                    ShowToastMAINTHREADONLY_DONOTCALLDIRECTLY(message);

                // Submits only when the caller asked for it and the App Center SDK is configured;
                // earlier calls just log and toast.
                if ((submitToAppCenterMode == WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.ShouldSubmitToAppCenter) && (Microsoft.AppCenter.AppCenter.Configured))
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            catch { }
        }
        public void ShowToastMAINTHREADONLY_DONOTCALLDIRECTLY(string message)
        {
            try
            {
                WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY("ShowToast: " + message);

                // Uses the application context, so a toast needs no live activity; the
                // null-conditional skips Show when MakeText returns null.
                global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, message, global::Android.Widget.ToastLength.Long)?.Show();
            }
            catch (Exception ex)
            {
                WriteLogLineErrorMAINTHREADONLY_DONOTCALLDIRECTLY("Failed to call ShowToast: " + BFExceptions.BuildMessages(ex, false));
            }
        }
        /// <summary>
        /// Posts a notification that opens the main app type when tapped. Throwing on a missing
        /// context or channel jumps to the outer catch, which logs and posts nothing; a null
        /// argsCANBENULL yields no channel ID, so nothing is posted either way.
        /// </summary>
        public void ShowSystemNotificationMAINTHREADONLY_DONOTCALLDIRECTLY(string title, string message, PushNotificationEventArgs argsCANBENULL)
        {
            try
            {
                WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY("ShowSystemNotification: " + title + ": " + message);

                //Ensure context
                if (global::Android.App.Application.Context == null)
                    throw new Exception("Context is NULL.");

                //Get channel id
                var channelID = BFConvert.ToStringTrim(argsCANBENULL?.CustomData.GetValueForKeySAFE("channel_id"));
                // Empty after trimming counts as missing, and the notification builder below needs
                // a channel ID.
                if (channelID.Length == 0)
                    throw new Exception("ChannelID is NULL.");

                //Build intent for start app activity
                var intent = new global::Android.Content.Intent(global::Android.App.Application.Context, WelsaRo.Resources.GetMainAppType());
                if (argsCANBENULL != null)
                {
                    // Each custom data entry becomes an extra on the launch intent, which
                    // WelsaRoMainActivityBASE.OnNewIntent turns back into push data when the
                    // intent reaches it.
                    foreach (var key in argsCANBENULL.CustomData.Keys)
                        intent.PutExtra(key, argsCANBENULL.CustomData[key]);
                }
                var pendingIntent = global::Android.App.PendingIntent.GetActivity(global::Android.App.Application.Context, DefaultNotificationID, intent, global::Android.App.PendingIntentFlags.UpdateCurrent);

                //Build notification
                var notification = new global::AndroidX.Core.App.NotificationCompat.Builder(global::Android.App.Application.Context, channelID);
                // Auto-cancel removes the notification once tapped; BigTextStyle lets long
                // messages expand beyond the single collapsed line.
                notification.SetAutoCancel(true)
                            .SetContentTitle(title)
                            .SetContentText(message)
                            .SetContentIntent(pendingIntent)
                            .SetSmallIcon(WelsaRo.Resources.GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum.AppIconNotificationAndroid))
                            .SetStyle(new global::AndroidX.Core.App.NotificationCompat.BigTextStyle().BigText(message));

                //Set sound if Android version is lower than 8.0 (26)
                if (Xamarin.Essentials.DeviceInfo.Version.Major < 8)
                {
                    //Try to get sound type, ignore if failed
                    try
                    {
                        var sound = BFConvert.ToStringTrim(argsCANBENULL?.CustomData.GetValueForKeySAFE("sound"));
                        if (sound.Length > 0)
                        {
                            // The notification setup service maps known sound names to raw
                            // resources and falls back to the default notification sound.
                            var soundUri = DependencyService.Get<IWelsaRoNotificationSetup>().GetSoundResourceUri(sound);
                            notification.SetSound(global::Android.Net.Uri.Parse(soundUri));
                        }
                    }
                    catch (Exception ex)
                    {
                        // A sound failure is reported but does not stop the notification from
                        // being posted.
                        WelsaRo.HandleErrorTHREADSAFE("WelsaRoHandleErrorAndroid:ShowSystemNotification" , ex);
                    }
                }

                //Create manager
                var manager = global::AndroidX.Core.App.NotificationManagerCompat.From(global::Android.App.Application.Context);
                // Notify with the fixed ID replaces any notification this method posted earlier.
                if (manager != null) 
                    manager.Notify(DefaultNotificationID, notification.Build());
            }
            catch (Exception ex)
            {
                WriteLogLineErrorMAINTHREADONLY_DONOTCALLDIRECTLY("Failed to call ShowSystemNotification: " + BFExceptions.BuildMessages(ex, false));
            }
        }
        public void WriteLogLineInfoMAINTHREADONLY_DONOTCALLDIRECTLY(string message)
        {
            try
            { 
                // Both log helpers use a fixed tag per level and swallow failures, so catch blocks
                // can call them without another try.
                global::Android.Util.Log.Info("WriteLogLineInfo", message);
            }
            catch
            { }
        }
        public void WriteLogLineErrorMAINTHREADONLY_DONOTCALLDIRECTLY(string message)
        {
            try
            { 
                global::Android.Util.Log.Error("WriteLogLineError", message);
            }
            catch
            { }
        }



        /// <summary>
        /// Reads Settings.Secure ANDROID_ID through the application context's content resolver and
        /// trims it; any failure yields an empty string rather than an exception.
        /// </summary>
        public string GetUniqueSystemDeviceID()
        {
            try
            {
                return BFConvert.ToStringTrim(
                    global::Android.Provider.Settings.Secure.GetString(
                        global::Android.App.Application.Context.ContentResolver, 
                        global::Android.Provider.Settings.Secure.AndroidId));
            }
            catch (Exception)
            {
                return "";
            }
        }



        public Task ShowManageWiFiNetworksDialogAsyncMAINTHREADONLY(Xamarin.Forms.ContentPage pageOwner)
        {
            // Throws synchronously instead of returning a faulted task, so the exception surfaces
            // at the call itself.
            throw new Exception("Not supported.");
        }

        public bool IsChromeOS()
        {
            try
            {
                // The chained null-conditionals give false when the activity or its package
                // manager is unavailable; exceptions are logged and also give false.
                return MainActivity?.PackageManager?.HasSystemFeature("org.chromium.arc.device_management") ?? false;
            }
            catch (Exception ex)
            {
                WelsaRo.WriteLogLineErrorTHREADSAFE($"{nameof(WelsaRoAndroid)}::{nameof(IsChromeOS)}", ex);
                return false;
            }
        }
    }
}
