/*
 * Runs the Android head's platform code inside the test process. A static constructor points
 * XDG_DATA_HOME at a new temporary directory and then launches one AndroidHost.Host, which every
 * test shares. The host reports lines through a callback that appends them to the shared Shown
 * list. Each test drives WelsaRo's thread-safe calls, DependencyService lookups, the web-view
 * renderer or the long-press effect. It calls Settle, then checks Shown or the
 * Android.StandIn.Phone state. Shown and Phone outlive each test, so the checks use Contains
 * rather than exact lists, because lines from other tests pile up.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ElvoRio;
using Xamarin.Forms;
using Xunit;

namespace CloudShowManager.Tests
{
    /// <summary>
    /// The Android head's platform services, renderer and effect, run in this process on the
    /// stand-in platform as the head registers them (no page of the app uses them).
    /// </summary>
    public class PlatformTests
    {
        /// <summary>
        /// Gathers every line the host reports, from all tests in the class. Writes lock on the
        /// list itself, and nothing ever clears it.
        /// </summary>
        private static readonly List<string> Shown = new List<string>();
        private static readonly AndroidHost.Host Phone;

        static PlatformTests()
        {
            // Runs before Start, so the host is launched with the variable already set.
            // CreateTempSubdirectory gives each run a fresh directory whose name starts with
            // "phone".
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Directory.CreateTempSubdirectory("phone").FullName);
            Phone = Start();
        }

        private static AndroidHost.Host Start()
        {
            // The callback is the only route by which host output reaches Shown.
            var host = new AndroidHost.Host(line => { lock (Shown) Shown.Add(line); }) { WatchThreadPool = false };
            host.Launch();
            return host;
        }

        private static void Settle() => Phone.Settle();

        [Fact]
        public void ASystemNotificationGoesToThePushsChannelWithTheAppIcon()
        {
            // Registers the channel whose id the push names in channel_id below, so that the first
            // notification has a channel to go to.
            Android.App.NotificationManager.FromContext(null).CreateNotificationChannels(new[] { new Android.App.NotificationChannel("DeviceDisconnected", "Device Disconnected Notifications", Android.App.NotificationImportance.Default) });
            var push = new WelsaRoPush.PushNotificationEventArgs(WelsaRoPush.PushNotificationEventArgs.PushNotificationModeEnum.BFPush, WelsaRoPush.PushNotificationEventArgs.PushCallbackSourceEnum.AppRunning);
            push.CustomData["channel_id"] = "DeviceDisconnected";
            push.CustomData["DeviceID"] = "d1";

            // The first call carries a channel_id through its push args. The second passes no push
            // args, so it has no channel id and is expected to log an error instead of showing
            // anything.
            WelsaRo.ShowSystemNotificationTHREADSAFE("Window Display offline", "It stopped", push);
            WelsaRo.ShowSystemNotificationTHREADSAFE("No channel", "dropped", null);
            Settle();

            Assert.Contains("notification [DeviceDisconnected] Window Display offline: It stopped", Shown);
            // Tray[^1] is the most recent notification, so this checks that the DeviceID custom
            // data rode along as an extra.
            Assert.Equal("d1", Android.StandIn.Phone.Tray[^1].Extras.GetString("DeviceID"));
            Assert.Contains(Shown, l => l.StartsWith("log E/WriteLogLineError: Failed to call ShowSystemNotification: ChannelID is NULL."));
        }

        [Fact]
        public void ErrorsToastAndLogsGoToTheAndroidLog()
        {
            WelsaRo.HandleErrorTHREADSAFE("Could not load", new Exception("boom"));
            // NoToast mode keeps this error out of the toast lines, which the DoesNotContain check
            // below relies on.
            WelsaRo.HandleErrorTHREADSAFE("Quiet", new Exception("hush"), WelsaRoEnums.WelsaRoToastModeEnum.NoToast);
            WelsaRo.WriteLogLineErrorTHREADSAFE("broken");
            Settle();

            Assert.Contains(Shown, l => l.StartsWith("toast: Could not load\nboom"));
            Assert.DoesNotContain(Shown, l => l.StartsWith("toast: Quiet"));
            Assert.Contains(Shown, l => l.StartsWith("log E/WriteLogLineError: broken"));
        }

        [Fact]
        public void PlatformServicesAnswerFromThePhone()
        {
            Assert.Equal(Android.StandIn.Phone.AndroidId, WelsaRo.GetUniqueSystemDeviceID());
            Assert.False(WelsaRo.IsChromeOS());
            var memory = DependencyService.Get<IWelsaRoMemoryStats>();
            Assert.True(memory.DeviceTotal > 0 && memory.AppUsage > 0 && memory.TotalUsage <= memory.DeviceTotal);

            var orientation = DependencyService.Get<IWelsaRoScreenOrientation>();
            // Setting the phone's rotation is what the orientation service reads back: Rotation90
            // must come out as LandscapeLeft.
            Android.StandIn.Phone.Rotation = Android.Views.SurfaceOrientation.Rotation90;
            Assert.Equal(BFPublicEnums.BFMonitorOrientationEnum.LandscapeLeft, orientation.Orientation);
            orientation.Orientation = BFPublicEnums.BFMonitorOrientationEnum.PortraitBottom;
            Assert.Equal(BFPublicEnums.BFMonitorOrientationEnum.PortraitBottom, orientation.Orientation);
        }

        [Fact]
        public void TheWebViewRendererWiresTheElementsPropertiesAndEvents()
        {
            var view = new WelsaRoWebView();
            var renderer = new WelsaRoAndroid.WelsaRoWebViewRendererAndroid(Android.App.Application.Context);
            renderer.SetElement(view);
            var loaded = new List<string>();
            view.PageLoadFinished += loaded.Add;
            var console = new List<string>();
            view.JavascriptConsoleMessageReceived += console.Add;

            // The renderer turns ScaleFactor 150 into an InitialScale of 450 on the control, while
            // the element keeps 150. Both values are checked below.
            view.ScaleFactor = 150;
            view.IgnoreSSLErrors = true;
            renderer.Control.LoadUrl("https://signage.example/");
            renderer.Control.ChromeClient.OnConsoleMessage(new Android.Webkit.ConsoleMessage("hello", "page.js", 3, Android.Webkit.ConsoleMessage.MessageLevel.Log));
            var ssl = new Android.Webkit.SslErrorHandler();
            // Because IgnoreSSLErrors was set above, the client is expected to tell the handler to
            // proceed, which is checked through ssl.Proceeded.
            renderer.Control.Client.OnReceivedSslError(renderer.Control, ssl, new Android.Net.Http.SslError());

            Assert.Equal(150, view.ScaleFactor);
            Assert.Equal(450, renderer.Control.InitialScale);
            Assert.Equal(new[] { "https://signage.example/" }, loaded);
            Assert.Equal(new[] { "JS LogLevel: Log -::- Line: 3 -::- hello" }, console);
            Assert.True(ssl.Proceeded);
            Assert.Contains("; EVVONEX-CloudShowManager_Xamarin_GoogleAndroid_AzureHub-1.0.0)", renderer.Control.Settings.UserAgentString);

            var touches = new List<string>();
            renderer.Touch += (s, e) => touches.Add(e.Event.Action + " " + e.Event.X + "," + e.Event.Y);
            // A layout of 40,30 to 240,130 is 200 wide and 100 high, so its middle is 100,50. That
            // is where ClickMiddleDelegate's down and up touches must land.
            renderer.Layout(40, 30, 240, 130);
            view.ClickMiddleDelegate();
            // Gives the click time to deliver both the down and the up event before the list is
            // compared.
            Phone.Wait(0.5);
            Assert.Equal(new[] { "Down 100,50", "Up 100,50" }, touches);
        }

        /// <summary>
        /// Acts as the label's effect provider and hands each registered effect this one Android
        /// View as its container. The test can then long-press the view the effect is attached to.
        /// </summary>
        private sealed class NativeViews : IEffectControlProvider
        {
            public readonly Android.Views.View View = new Android.Views.View();
            public void RegisterEffect(Effect effect) => ((Xamarin.Forms.Platform.Android.PlatformEffect)effect).SetContainer(View);
        }

        [Fact]
        public void ALongPressRunsTheAttachedCommand()
        {
            object ran = null;
            var label = new Label();
            BFLongPressEffect.SetCommand(label, new Command(p => ran = p));
            BFLongPressEffect.SetCommandParameter(label, "row 3");
            label.Effects.Add(new BFLongPressEffect());
            var native = new NativeViews();
            ((IElementController)label).EffectControlProvider = native;

            // PerformLongClick returning true shows that the effect handled the press. The command
            // receives the CommandParameter set on the label.
            Assert.True(native.View.PerformLongClick());
            Assert.Equal("row 3", ran);
        }
    }
}
