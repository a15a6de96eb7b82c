/*
 * Starts WelsaRoPushAzureHubFirebaseService after the device finishes booting, by answering the
 * boot-completed broadcast; a null context or failed start is only written to the error log.
 */
using Android.App;
using Android.Content;
using System;

namespace WelsaRoAndroid
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class WelsaRoBroadcastReceiverBoot : BroadcastReceiver
    {
        public override void OnReceive(Context context,
                                       Intent intentFromReceived)
        {
            try
            {
                if (context == null)
                    throw new Exception("Context is NULL.");

                var newIntent = new Intent("com.pelrora.cloudshowmanager.WelsaRoPushAzureHubFirebaseService");
                // SetClass makes the intent explicit, so it reaches this app's service class
                // whatever its action string.
                newIntent.SetClass(context, typeof(WelsaRoPushAzureHubFirebaseService));

                context.StartService(newIntent);
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Error(nameof(WelsaRoBroadcastReceiverBoot), "Failed to call OnReceive: " + ex.Message);
            }
        }
    }
}
