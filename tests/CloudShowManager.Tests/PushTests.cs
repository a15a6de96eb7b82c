/*
 * Drives push notifications end to end. Each test starts a Server and a Phone, both disposed by
 * using, and signs in with ShellTests.SignIn. It then feeds push, sleep, open, boot and tap
 * commands as text. Phone.After cuts out the screen text that follows a given command, so each
 * check looks only at what that step produced.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CloudShowManager.Tests
{
    public class PushTests
    {
        /// <summary>
        /// Gives the OrgID and DeviceID that a push needs to point at a device.
        /// AnUnknownDeviceGoesBackToTheOrganisation swaps in a different DeviceID for its case.
        /// </summary>
        private const string Ids = "OrgID=a1000000-0000-4000-8000-000000000001 DeviceID=d1000000-0000-4000-8000-000000000002";

        [Fact]
        public void TheDeviceRegistersForPushAtStartAndOnANewToken()
        {
            using var server = new Server();
            using var phone = new Phone();
            phone.Run(ShellTests.SignIn);
            // The token command makes the phone register again. Two registrations are stored, with
            // different tokens, and the hub ends up with the later one.
            var screen = phone.Run("token");

            var stored = Regex.Matches(server.Output, "push registration stored for alex@example.com: (\\S+)");
            Assert.Equal(2, stored.Count);
            Assert.NotEqual(stored[0].Groups[1].Value, stored[1].Groups[1].Value);
            Assert.Contains("hub registration: " + stored[1].Groups[1].Value, Phone.After(screen, "token"));
        }

        [Fact]
        public void APushWhileRunningOffersToOpenTheDevice()
        {
            using var server = new Server();
            using var phone = new Phone();
            // Underscores in the push fields become spaces on screen. A second push while the
            // first prompt is open still leaves "It stopped" in view. A push with no Ids is shown
            // as unknown, and a Message without a Title gets the Device Disconnected title.
            var screen = phone.Run(ShellTests.SignIn.Concat(new[] {
                "push Title=Window_Display_offline Body=It_stopped " + Ids, "push Title=Second " + Ids, "tap Yes",
                "push Title=Hello", "push Message=From_data " + Ids, "tap No" }).ToArray());

            Assert.Contains("==== WelsaRoDialogPrompt ====\nWindow Display offline\nIt stopped\nWould you like to view this device?\n(Yes)\n(No)", Phone.After(screen, "push Title=Window_Display_offline Body=It_stopped " + Ids));
            Assert.Contains("\nIt stopped\n", Phone.After(screen, "push Title=Second " + Ids));
            Assert.Contains("==== Window Display ====", Phone.After(screen, "tap Yes"));
            Assert.Contains("Unknown Push Notification: Hello", Phone.After(screen, "push Title=Hello"));
            Assert.Contains("Device Disconnected\nFrom data\nWould you like to view this device?", Phone.After(screen, "push Message=From_data " + Ids));
            Assert.Contains("==== Window Display ====", Phone.After(screen, "tap No"));
        }

        [Fact]
        public void APushWhileAsleepWaitsInTheTrayUntilOpened()
        {
            using var server = new Server();
            using var phone = new Phone();
            // While asleep, a push only goes to the tray as a notification. Opening the app then
            // shows the disconnected-device prompt, with wording that differs from the running
            // case.
            var screen = phone.Run(ShellTests.SignIn.Concat(new[] { "sleep", "push Title=Offline " + Ids, "open", "tap Yes" }).ToArray());

            Assert.Contains("notification Offline: ", Phone.After(screen, "push Title=Offline " + Ids));
            Assert.DoesNotContain("WelsaRoDialogPrompt", Phone.After(screen, "push Title=Offline " + Ids));
            Assert.Contains("Device Disconnected\nWould you like to view the disconnected device?", Phone.After(screen, "open"));
            Assert.Contains("==== Window Display ====", Phone.After(screen, "tap Yes"));
        }

        [Fact]
        public void AnUnknownDeviceGoesBackToTheOrganisation()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(ShellTests.SignIn.Concat(new[] { "push Title=Gone OrgID=a1000000-0000-4000-8000-000000000001 DeviceID=d1000000-0000-4000-8000-0000000000ff", "tap Yes" }).ToArray());

            // Yes on a push whose DeviceID matches no device lands on the organisation's device
            // list instead of a device page.
            Assert.Contains("==== Harbour Cafe ====\ntoolbar: Pair New Device\n## Front Counter", Phone.After(screen, "tap Yes"));
        }

        [Fact]
        public void BootStartsThePushService()
        {
            using var phone = new Phone();
            // Needs no Server: the boot command alone must start the push service.
            Assert.Contains("start service: WelsaRoAndroid.WelsaRoPushAzureHubFirebaseService", Phone.After(phone.Run("boot"), "boot"));
        }
    }
}
