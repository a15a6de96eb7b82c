/*
 * Abstract base for the main activity. After creation it checks push availability and shows a
 * dialog if push is missing, creates the notification channels a subclass supplies, and handles
 * any push carried in the launch intent. It then initializes Firebase. Errors while creating
 * channels are reported, not thrown.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using ElvoRio;
using static ElvoRio.WelsaRoEnums;
using Firebase;

namespace WelsaRoAndroid
{
    [System.Reflection.Obfuscation(Feature = "renaming", ApplyToMembers = false, Exclude = true)]
    public abstract class WelsaRoMainActivityAndroid : WelsaRoMainActivityBASE
    {
        protected override async void OnCreateAfter()
        {
            //setup push notifications
            await WelsaRoPushAzureHub.Push.ArePushServicesAvailableAsync(true);
            CreateNotificationChannels();
            await ProcessIntentAndHandlePushNotificationIfNeededAsync(Intent);

            //Initialize firebase messaging for push notifications using google.
            FirebaseApp.InitializeApp(this);
        }

        /// <summary>
        /// Subclasses supply the channels to register here. This is only called on API level 26 or
        /// higher.
        /// </summary>
        protected abstract void OnCreateSetupNotificationChannels(out List<Android.App.NotificationChannel> channels);

        private void CreateNotificationChannels()
        {
            try
            {
                // The subclass hook is called only after this check, so subclasses need not guard
                // against older API levels themselves.
                if ((int)Build.VERSION.SdkInt < 26)
                {
                    return;//notification channels don't exist for lower than Oreo
                }

                OnCreateSetupNotificationChannels(out List<NotificationChannel> channels);

                // If the system service is not a NotificationManager, the channels are not created
                // and no error is raised.
                if (GetSystemService(Android.Content.Context.NotificationService) is NotificationManager notificationManager)
                {
                    notificationManager.CreateNotificationChannels(channels);
                }
            }
            catch (System.Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call CreateNotificationChannels.", ex,
                    WelsaRoToastModeEnum.ShowToastWhenErrorLoggedErrorOccurs, WelsaRoSubmitToAppCenterModeEnum.CreateNewErrorLog);
            }
        }
    }
}
