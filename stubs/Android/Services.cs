// Stand-ins for the phone's services that the head calls: AndroidX notifications, Google Play
// services, Firebase, Azure Notification Hubs and the store-review plug-in. Each shows on the
// stand-in phone what it would do; tokens and registrations are made from their input.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace AndroidX.Core.App
{
    using Android.App;
    using Android.Content;

    public static class NotificationCompat
    {
        public class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }
            public BigTextStyle BigText(string text) { Text = text; return this; }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification Notification = new Notification();

            public Builder(Context context, string channelId) { Notification.ChannelId = channelId; }

            /// <summary>
            /// Auto-cancel, style and sound are dropped here, while AndroidX stores each of them on
            /// the built notification.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentTitle(string title) { Notification.Title = title; return this; }
            public Builder SetContentText(string text) { Notification.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { Notification.ContentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) { Notification.SmallIcon = icon; return this; }
            public Builder SetStyle(Style style) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Notification Build() => Notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>Posts to the tray; a channel that was never created shows nothing, as on Android 8+.</summary>
        public void Notify(int id, Notification notification)
        {
            if (!NotificationManager.Channels.ContainsKey(notification.ChannelId ?? ""))
            {
                Android.StandIn.Phone.Show("notification dropped: no channel " + notification.ChannelId);
                return;
            }
            Android.StandIn.Phone.Tray.Add(notification.ContentIntent?.Intent);
            Android.StandIn.Phone.Show("notification [" + notification.ChannelId + "] " + notification.Title + ": " + notification.Text);
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The stand-in phone has Google Play services.</summary>
        public int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;
        /// <summary>
        /// Only ServiceMissing counts as resolvable here; Google Play services also counts other
        /// codes, such as an outdated or disabled service, as resolvable.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;
        /// <summary>
        /// Every code but Success gives SERVICE_MISSING here, while the real method names each
        /// code.
        /// </summary>
        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "SERVICE_MISSING";
    }
}

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp Instance { get; private set; }

        public static FirebaseApp InitializeApp(Android.Content.Context context)
        {
            Instance = Instance ?? new FirebaseApp();
            Android.StandIn.Phone.Show("firebase initialised");
            return Instance;
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>Changes when the phone is given a new token (the host's `token`).</summary>
        public static int TokenGeneration = 1;

        /// <summary>
        /// The token is hashed locally from the device id, sender, scope and TokenGeneration, so
        /// equal inputs give an equal token; no server is asked.
        /// </summary>
        public string GetToken(string senderId, string scope)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Android.StandIn.Phone.AndroidId + "|" + senderId + "|" + scope + "|" + TokenGeneration));
                return "fcm-" + BitConverter.ToString(hash, 0, 12).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body) { Title = title; Body = body; }
            public string Title { get; }
            public string Body { get; }
        }

        private readonly Notification NotificationPart;

        public RemoteMessage(Notification notification, IDictionary<string, string> data)
        {
            NotificationPart = notification;
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => NotificationPart;
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }
}

namespace WindowsAzure.Messaging
{
    public class Registration : Java.Lang.Object
    {
        public Registration(string registrationId) { RegistrationId = registrationId; }
        public string RegistrationId { get; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        private readonly string HubPath;

        public NotificationHub(string notificationHubPath, string connectionString, Android.Content.Context context)
        {
            if (string.IsNullOrWhiteSpace(notificationHubPath) || string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("The hub path and connection string are required.");
            }
            HubPath = notificationHubPath;
        }

        /// <summary>The hub's registration for this token: the same token gets the same ID.</summary>
        public Registration Register(string pnsHandle, params string[] tags)
        {
            // The tags are ignored and nothing is sent to a hub; the id comes from the hub path
            // and handle alone.
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(HubPath + "|" + pnsHandle));
                var id = new Guid(new ArraySegment<byte>(hash, 0, 16).ToArray()).ToString();
                Android.StandIn.Phone.Show("hub registration: " + id);
                return new Registration(id);
            }
        }
    }
}

namespace Plugin.StoreReview
{
    public class StoreReviewImplementation
    {
        public void OpenStoreReviewPage(string appId) => Android.StandIn.Phone.Show("store page: market://details?id=" + appId);
    }

    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }
}

namespace Xamarin.Essentials
{
    /// <summary>The part of Xamarin.Essentials that takes Android types.</summary>
    public static class Platform
    {
        /// <summary>
        /// Empty here; Xamarin.Essentials uses this call to track the current activity.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
