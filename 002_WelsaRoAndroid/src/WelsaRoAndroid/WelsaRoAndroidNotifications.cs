/*
 * Provides Android notification helpers behind IWelsaRoNotificationSetup, registered with the
 * DependencyService. Sound lookup maps three known sound file names, compared ordinally and
 * ignoring case, to raw app resources exposed as android.resource URIs, and uses the system
 * default notification sound for any other name or on error. The static channel setup runs only on
 * Android 8 and later, creating one channel per known sound through the same resource IDs and
 * BuildUri, then deleting the "bfs_notifications" channel. OpenNotificationSettings opens the
 * system settings screen for the whole app or for one channel.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using ElvoRio;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(WelsaRoAndroid.WelsaRoAndroidNotifications))]

namespace WelsaRoAndroid
{
    public class WelsaRoAndroidNotifications : IWelsaRoNotificationSetup
    {
        public void OpenNotificationSettings(string channelID)
        {
            Android.Content.Context context = Android.App.Application.Context;
            Intent intent;
            // A null or empty channel ID opens the app-wide notification settings; otherwise the
            // per-channel screen is opened for that ID.
            if (string.IsNullOrEmpty(channelID))
            {
                intent = new Intent(Android.Provider.Settings.ActionAppNotificationSettings);
            }
            else
            {
                intent = new Intent("android.settings.CHANNEL_NOTIFICATION_SETTINGS");
                intent.PutExtra(Android.Provider.Settings.ExtraChannelId, channelID);
            }
            // NewTask is needed because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra(Android.Provider.Settings.ExtraAppPackage, context.PackageName);
            context.StartActivity(intent);
        }

        public string GetSoundResourceUri(string sound)
        {
            // Instance wrapper for shared code: returns the URI as text, or an empty string if the
            // lookup gave null.
            return GetSoundResourceURI(global::Android.App.Application.Context, sound)?.ToString() ?? "";
        }
        public static global::Android.Net.Uri GetSoundResourceURI(global::Android.Content.Context context, string soundValue)
        {
            try
            {
                // Any ID that is not positive, whether from no name matching or from the resource
                // lookup, falls back to the default sound.
                int id = 0;
                if (soundValue.EqualsOrdinalIgnoreCase("CheckCentral Success.wav"))
                {
                    id = WelsaRo.Resources.GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum.CheckCentralSuccessAndroid);
                }
                else if (soundValue.EqualsOrdinalIgnoreCase("CheckCentral Warning.wav"))
                {
                    id = WelsaRo.Resources.GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum.CheckCentralWarningAndroid);
                }
                else if (soundValue.EqualsOrdinalIgnoreCase("CheckCentral Failure.wav"))
                {
                    id = WelsaRo.Resources.GetAndroidResourceID(WelsaRoEnums.WelsaRoResourceEnum.CheckCentralFailureAndroid);
                }

                if (id > 0)
                {
                    return BuildUri(context, id);
                }
                else
                {
                    return RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                }
            }
            catch (System.Exception ex)
            {
                // Reports with a toast yet still returns the default URI, so a failed lookup still
                // yields a sound.
                WelsaRo.HandleErrorTHREADSAFE("WelsaRoAndroidNotifications:GetSoundResourceURI", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShouldShowToast);
                return RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            }
        }
        public static Android.Net.Uri BuildUri(Context context, int identifier)
        {
            return Android.Net.Uri.Parse("android.resource://" + context.PackageName + "/" + identifier.ToStringInvariant());
        }

        /// <summary>
        /// Below Android 8 notification channels do not exist, so the method returns early and
        /// sounds are set per notification instead.
        /// </summary>
        public static void SetupNotifications_CheckCentralAndroid(Context context)
        {
            //If Android version is lower than 8.0 (26), we don't need to setup
            if (Xamarin.Essentials.DeviceInfo.Version.Major < 8)
                return;

            //Create channels
            var channels = new System.Collections.Generic.List<global::Android.App.NotificationChannel>();

            //Build audio attributes
            var attributes = new Android.Media.AudioAttributes.Builder()
                .SetUsage(AudioUsageKind.Notification)
                .SetContentType(AudioContentType.Sonification)
                .Build();

            //Setup notification
            void SetupChannel(string channelID, string channelName, WelsaRoEnums.WelsaRoResourceEnum soundResource)
            {
                // Each channel gets default importance and its own sound; if building the sound
                // URI fails, the empty catch leaves the channel with the system default sound and
                // it is still added.
                var success = new NotificationChannel(channelID, channelName, NotificationImportance.Default);
                try
                {
                    var soundUri = WelsaRoAndroidNotifications.BuildUri(context, WelsaRo.Resources.GetAndroidResourceID(soundResource));
                    success.SetSound(soundUri, attributes);
                }
#pragma warning disable RECS0022 // A catch clause that catches System.Exception and has an empty body
                catch { }
#pragma warning restore RECS0022 // A catch clause that catches System.Exception and has an empty body
                success.EnableVibration(true);
                success.EnableLights(true);
                success.LightColor = 4;
                channels.Add(success);
            }

            SetupChannel("bfs_notifications_ccsuccess", "Check Success", WelsaRoEnums.WelsaRoResourceEnum.CheckCentralSuccessAndroid);
            SetupChannel("bfs_notifications_ccwarning", "Check Warning", WelsaRoEnums.WelsaRoResourceEnum.CheckCentralWarningAndroid);
            SetupChannel("bfs_notifications_ccfailure", "Check Failure", WelsaRoEnums.WelsaRoResourceEnum.CheckCentralFailureAndroid);

            //Register channels with Android manager
            var notificationManager = NotificationManager.FromContext(context);

            // Both calls are skipped when the manager is null; the old channel ID is deleted only
            // after the new channels are registered.
            notificationManager?.CreateNotificationChannels(channels);

            notificationManager?.DeleteNotificationChannel("bfs_notifications");
        }
    }
}
