/*
 * Android launcher activity: it assigns the tab and toolbar layouts before the base activity's
 * OnCreate runs, loads the shared App built for this app's ID, and declares a single notification
 * channel for device-disconnect alerts.
 */
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.OS;
using ElvoRio;
using Xamarin.Essentials;

namespace CloudShowManager.Droid
{
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    [Activity(Name = "com.pelrora.cloudshowmanager.MainActivity", Label = "CloudShow Manager", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported = true)]
    public class MainActivity : WelsaRoAndroid.WelsaRoMainActivityAndroid
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Assigned before base.OnCreate so the base creation works with these layouts instead
            // of unset values.
            TabLayoutResource = Resource.Layout.tabs;
            ToolbarResource = Resource.Layout.toolbar;
            
            base.OnCreate(savedInstanceState);
        }

        protected override void OnCreateLoadApplication()
        {
            LoadApplication(new App(BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_GoogleAndroid_AzureHub));
        }

        protected override void OnCreateSetupNotificationChannels(out List<NotificationChannel> channels)
        {
            // The channel ID is the enum member's name, so renaming that member changes the ID
            // that pushes must match.
            channels = new List<NotificationChannel>
            {
                new NotificationChannel(BFPublicEnums.BFPushNotificationChannelEnum.DeviceDisconnected.ToString(), "Device Disconnected Notifications", NotificationImportance.Default)
            };
        }
    }
}
