/*
 * Receives Firebase Cloud Messaging callbacks and hands each message to the shared app as
 * PushNotificationEventArgs on the UI thread. A message with a notification payload uses its title
 * and body and the BFPush mode; a data-only message takes its title and message from the "Title"
 * and "Message" data keys and is marked LocalNotification. In both cases every data entry is
 * copied into CustomData. Both overrides are async void, so failures are caught and reported
 * instead of thrown.
 */
using Android.App;
using ElvoRio;
using static ElvoRio.WelsaRoPush;
using Firebase.Messaging;
using System;
using Xamarin.Forms;

namespace WelsaRoAndroid
{
    [Service(Name = "com.pelrora.cloudshowmanager.WelsaRoPushAzureHubFirebaseService")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class WelsaRoPushAzureHubFirebaseService : FirebaseMessagingService
    {
        public override async void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var Notification = message.GetNotification();
                if (Notification != null)
                {
                    var data = new PushNotificationEventArgs(
                        Notification.Title,
                        Notification.Body,
                        PushNotificationEventArgs.PushNotificationModeEnum.BFPush,
                        PushNotificationEventArgs.PushCallbackSourceEnum.AppRunning);

                    // Data sent alongside a notification is kept, so keys such as "channel_id" and
                    // "sound", which ShowSystemNotification reads, stay in CustomData.
                    if (message.Data != null)
                    {
                        foreach (var key in message.Data.Keys)
                            data.CustomData.Add(key, message.Data[key]);
                    }

                    await Device.InvokeOnMainThreadAsync(async () => await WelsaRoAppBASE.CurrentApp.PushReceivedAsyncUITHREADONLY(data));

                }
                else if (message.Data != null)
                {
                    // Data-only fallback; a message with neither payload matches no branch and is
                    // dropped.
                    var dataFallback = new PushNotificationEventArgs(
                       message.Data.GetValueForKeySAFE("Title"),
                       message.Data.GetValueForKeySAFE("Message"),
                       PushNotificationEventArgs.PushNotificationModeEnum.LocalNotification,
                       PushNotificationEventArgs.PushCallbackSourceEnum.AppRunning);

                    foreach (var key in message.Data.Keys)
                        dataFallback.CustomData.Add(key, message.Data[key]);


                    await Device.InvokeOnMainThreadAsync(async () => await WelsaRoAppBASE.CurrentApp.PushReceivedAsyncUITHREADONLY(dataFallback));

                }

            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call OnMessageReceived.", ex);
            }
        }


        public override async void OnNewToken(string token)
        {
            try
            {
                // The token argument is not passed on; only the hub registration call runs, with
                // true.
                await ElvoRio.WelsaRoPushAzureHub.Push.GetDeviceRegistrationIdFromAzureHubServerAsync(true);
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call OnNewToken.", ex);
            }
        }
    }
}
