// Stand-in for the Android platform APIs the head calls (Android.App, Content, OS, Util, Widget,
// Provider, Net, Media, Views, Graphics, Webkit). What a phone would show is printed as one line
// through Android.StandIn.Phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.StandIn
{
    /// <summary>The stand-in phone's own state: its screen lines, its tray and its settings.</summary>
    public static class Phone
    {
        /// <summary>Where the phone's own lines (toast, notification, log, …) go.</summary>
        public static Action<string> Show = Console.WriteLine;

        /// <summary>Notifications in the tray: what tapping each one starts.</summary>
        public static readonly List<Content.Intent> Tray = new List<Content.Intent>();

        public static Views.SurfaceOrientation Rotation = Views.SurfaceOrientation.Rotation0;
        /// <summary>
        /// A fixed id made from this machine's lower-cased name, unlike Android, where the id is a
        /// 64-bit number written in hex.
        /// </summary>
        public static string AndroidId = Environment.MachineName.ToLowerInvariant();
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class Application : Context
    {
        /// <summary>The application's context, set when the phone creates the application.</summary>
        public static Context Context { get; private set; }

        public Application(IntPtr handle, Runtime.JniHandleOwnership transfer)
        {
            Context = this;
        }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        private Content.PM.ScreenOrientation Orientation = Content.PM.ScreenOrientation.User;

        /// <summary>The phone turns its display to a requested fixed orientation.</summary>
        public Content.PM.ScreenOrientation RequestedOrientation
        {
            get => Orientation;
            set
            {
                Orientation = value;
                switch (value)
                {
                    case Content.PM.ScreenOrientation.Portrait: StandIn.Phone.Rotation = Views.SurfaceOrientation.Rotation0; break;
                    case Content.PM.ScreenOrientation.Landscape: StandIn.Phone.Rotation = Views.SurfaceOrientation.Rotation90; break;
                    case Content.PM.ScreenOrientation.ReversePortrait: StandIn.Phone.Rotation = Views.SurfaceOrientation.Rotation180; break;
                    case Content.PM.ScreenOrientation.ReverseLandscape: StandIn.Phone.Rotation = Views.SurfaceOrientation.Rotation270; break;
                }
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) => Intent = intent;
        /// <summary>
        /// Only prints a line; Android's default finishes the activity.
        /// </summary>
        public virtual void OnBackPressed() => StandIn.Phone.Show("activity finished");
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults) { }
    }

    public class Service : Context { }

    public enum NotificationImportance { None, Min, Low, Default, High, Max }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public int LightColor { get; set; }
        /// <summary>
        /// The sound, vibration and light settings are dropped by this stub, where Android keeps
        /// them on the channel.
        /// </summary>
        public void SetSound(Net.Uri sound, Media.AudioAttributes attributes) { }
        public void EnableVibration(bool value) { }
        public void EnableLights(bool value) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();

        public static NotificationManager FromContext(Context context) => new NotificationManager();

        public void CreateNotificationChannels(IList<NotificationChannel> channels)
        {
            foreach (var channel in channels)
            {
                Channels[channel.Id] = channel;
                StandIn.Phone.Show("notification channel: " + channel.Id + " (" + channel.Name + ")");
            }
        }

        public void DeleteNotificationChannel(string channelId) => Channels.Remove(channelId);
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId, Title, Text;
        public int SmallIcon;
        public PendingIntent ContentIntent;
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728, Immutable = 67108864 }

    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        /// <summary>
        /// The request code and flags are ignored and each call gives a new object, where Android
        /// reuses a matching pending intent and, with UpdateCurrent, replaces its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem;
            public long AvailMem;
        }

        /// <summary>The stand-in phone's memory is this machine's.</summary>
        public void GetMemoryInfo(MemoryInfo info)
        {
            var gc = GC.GetGCMemoryInfo();
            info.TotalMem = gc.TotalAvailableMemoryBytes;
            info.AvailMem = Math.Max(0, gc.TotalAvailableMemoryBytes - gc.MemoryLoadBytes);
        }
    }
}

namespace Android.Content
{
    using Android.OS;

    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string WindowService = "window";
        public const string ActivityService = "activity";

        /// <summary>
        /// A fixed package name, where Android returns the one the running app was installed under.
        /// </summary>
        public string PackageName => "com.pelrora.cloudshowmanager";
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return new App.NotificationManager();
                case WindowService: return new Views.WindowManager();
                case ActivityService: return new App.ActivityManager();
                // Only these three names give a service in this stub; any other gives null, where
                // Android returns the named service.
                default: return null;
            }
        }

        /// <summary>Started services are created and run by the phone (see ServiceStarting).</summary>
        public static Action<Intent> ServiceStarting;

        public void StartService(Intent intent)
        {
            StandIn.Phone.Show("start service: " + (intent.Component?.FullName ?? intent.Action));
            ServiceStarting?.Invoke(intent);
        }

        /// <summary>
        /// Only prints a line: no activity is created, unlike Android, which launches it.
        /// </summary>
        public void StartActivity(Intent intent) => StandIn.Phone.Show("start activity: " + (intent.Component?.FullName ?? intent.Action));
    }

    public class ContentResolver : Java.Lang.Object { }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [Flags]
    public enum ActivityFlags { NewTask = 268435456 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = type; }

        public string Action { get; }
        public Type Component { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            Extras = Extras ?? new Bundle();
            Extras.PutString(name, value);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetClass(Context context, Type type)
        {
            Component = type;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, ReverseLandscape = 8, ReversePortrait = 9 }

    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The stand-in phone is a plain Android phone.</summary>
        public bool HasSystemFeature(string name) => false;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void PutString(string key, string value) => Values[key] = value;
        public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;
        public ICollection<string> KeySet() => Values.Keys.ToList();
    }

    public enum BuildVersionCodes { Oreo = 26, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// A fixed level of 33, where Android reports the device's own API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public static class SystemClock
    {
        /// <summary>Milliseconds since the phone started, the clock motion events are timed on.</summary>
        public static long UptimeMillis() => Environment.TickCount64;
    }
}

namespace Android.Util
{
    public static class Log
    {
        private static string OneLine(string message) => string.Join(" | ", (message ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));

        public static int Info(string tag, string message)
        {
            StandIn.Phone.Show("log I/" + tag + ": " + OneLine(message));
            // Returns 0, where Android returns the number of bytes written.
            return 0;
        }

        public static int Error(string tag, string message)
        {
            StandIn.Phone.Show("log E/" + tag + ": " + OneLine(message));
            return 0;
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast : Java.Lang.Object
    {
        private string Text;

        /// <summary>
        /// The duration is ignored, and Show prints the text at once instead of displaying it for
        /// that time.
        /// </summary>
        public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new Toast { Text = text };

        public void Show() => StandIn.Phone.Show("toast: " + Text);
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ExtraChannelId = "android.provider.extra.CHANNEL_ID";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// Only android_id is known; any other setting name gives null here, where Android
            /// returns its stored value.
            /// </summary>
            public static string GetString(Content.ContentResolver resolver, string name) => name == AndroidId ? StandIn.Phone.AndroidId : null;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private string Value;

        public static Uri Parse(string value) => new Uri { Value = value };

        public override string ToString() => Value;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object { }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }
    public enum AudioUsageKind { Notification = 5 }
    public enum AudioContentType { Sonification = 4 }

    public static class RingtoneManager
    {
        /// <summary>
        /// The ringtone type is ignored and the same notification sound address always comes back.
        /// </summary>
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/notification_sound");
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder SetUsage(AudioUsageKind usage) => this;
            public Builder SetContentType(AudioContentType contentType) => this;
            public AudioAttributes Build() => new AudioAttributes();
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object { }
}

namespace Android.Views
{
    public enum SurfaceOrientation { Rotation0, Rotation90, Rotation180, Rotation270 }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => StandIn.Phone.Rotation;
    }

    public enum MotionEventActions { Down = 0, Up = 1 }

    [Flags]
    public enum MetaKeyStates { None = 0 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }

        /// <summary>
        /// The down time, event time and meta state are dropped; only the action and position are
        /// kept.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) => new MotionEvent { Action = action, X = x, Y = y };

        public void Recycle() { }
    }

    public class TouchEventArgs : EventArgs
    {
        public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
        public bool Handled { get; set; }
        public MotionEvent Event { get; }
    }

    public class View : Java.Lang.Object
    {
        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<LongClickEventArgs> LongClick;

        public bool LongClickable { get; set; }

        /// <summary>A long press on the view: the LongClick handlers run when it is long-clickable.</summary>
        public bool PerformLongClick()
        {
            if (!LongClickable) return false;
            var args = new LongClickEventArgs();
            LongClick?.Invoke(this, args);
            return args.Handled;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>The parent places the view: its size comes from the edges it is given.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            // Only the size is kept; the position is dropped and no child is laid out, unlike
            // Android's layout pass.
            Width = r - l;
            Height = b - t;
        }

        /// <summary>Runs the action on the main thread after the delay.</summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            OS.Looper.MainLooper.PostDelayed(action, TimeSpan.FromMilliseconds(delayMillis));
            return true;
        }

        /// <summary>A touch goes to the Touch handlers; unhandled, the view takes it.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(false, e);
            Touch?.Invoke(this, args);
            // Returns true whatever the handlers set on Handled, and the event reaches no child
            // view, where Android returns whether the touch was consumed.
            return true;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Done = 6 }
}
