/*
 * End-to-end tests of the device page. Each test starts a Server and a Phone and runs the sign-in
 * script from ShellTests, a tap on Counter Screen and its own steps. It then checks the phone's
 * screen text after a chosen step and the server's console output. The server lines checked are
 * those Store prints: "function by email" for every call it receives, and "device … ran command"
 * for commands.
 */
using System.Linq;
using Xunit;

namespace CloudShowManager.Tests
{
    public class DeviceTests
    {
        private static string[] OnDevice(params string[] commands) => ShellTests.SignIn.Append("tap Counter Screen").Concat(commands).ToArray();

        [Fact]
        public void TappingADeviceOpensItsDetails()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = Phone.After(phone.Run(OnDevice()), "tap Counter Screen");

            Assert.Contains("==== Counter Screen ====\ntoolbar: Refresh | View Device on Website | Rename Device | Reload Content | Set Template\nDevice Details\n"
                + "Name: Counter Screen\nMake: Sony\nModel: Bravia 43\nDevice Type: Android (DeviceAndroid48)\nDevice OS: Android 12\nClient Version: 5.2.0\n"
                + "Template: Menu Board\nClient is Latest Version: Yes (DeviceVersionNew48)\nConnected: Yes (DeviceConnected48)\nLast Connected: 2026-12-13 09:15", screen);
        }

        [Fact]
        public void RenamingSendsOnlyANewNameAndShowsItEverywhere()
        {
            using var server = new Server();
            using var phone = new Phone();
            // The first rename is cancelled and the second types only blank text. Store.Handle
            // logs "SetDeviceName by" even for calls it then rejects, so a count of one shows
            // neither attempt reached the server.
            var screen = phone.Run(OnDevice("tap Rename Device", "cancel", "tap Rename Device", "type txtValue  ", "tap OK",
                "tap Rename Device", "type txtValue Till Screen", "tap OK", "back"));

            Assert.Contains("==== Till Screen ====", Phone.After(screen, "tap OK", 2));
            Assert.Contains("Name: Till Screen", Phone.After(screen, "tap OK", 2));
            Assert.Contains("- Till Screen (DeviceAndroid48", Phone.After(screen, "back"));
            Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(server.Output, "SetDeviceName by").Count);
        }

        [Fact]
        public void RefreshReadsTheDeviceBackFromTheServer()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(OnDevice("tap Refresh"));

            Assert.Contains("Name: Counter Screen", Phone.After(screen, "tap Refresh"));
            Assert.Contains("GetDevices by alex@example.com", server.Output);
        }

        [Fact]
        public void ReloadContentIsSentToTheDevice()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(OnDevice("tap Reload Content"));

            Assert.Contains("Command sent successfully.", Phone.After(screen, "tap Reload Content"));
            // Store.RunCommand prints this line, so the command the page sends is reload.
            Assert.Contains("device Counter Screen ran reload", server.Output);
        }

        [Fact]
        public void SetTemplateOffersNoTemplateFirstAndTheCurrentOneSelected()
        {
            using var server = new Server();
            using var phone = new Phone();
            // The picker lists "-- No Template --" first, then the server's templates, with the
            // current one between asterisks. Picking the first sends an empty name;
            // Store.SetTemplate turns that into removing the device's template, which the page
            // shows as "-".
            var screen = phone.Run(OnDevice("tap Set Template", "pick pkValue -- No Template --", "tap OK"));

            Assert.Contains("[pkValue: -- No Template -- | Lobby Loop | *Menu Board* | Emergency Notice]", Phone.After(screen, "tap Set Template"));
            Assert.Contains("Template: -\n", Phone.After(screen, "tap OK"));
        }

        [Fact]
        public void ViewOnWebsiteOpensTheDevicesAddress()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(OnDevice("tap View Device on Website"));

            // Store.WriteDevice builds this address from a fixed prefix and the device id in D
            // format.
            Assert.Contains("open https://signage.example/Devices/Details/d1000000-0000-4000-8000-000000000001/", screen);
        }

        [Fact]
        public void AServerFailureIsShownAndThePageStaysUsable()
        {
            using var server = new Server();
            using var phone = new Phone();
            // The hook disposes the server when the phone reaches the wait step, so each later
            // call fails. Opening the website makes no call and still works.
            var screen = phone.Run(line => { if (line == "> wait 3") server.Dispose(); },
                OnDevice("wait 3", "tap Reload Content", "tap Set Template", "tap OK", "tap View Device on Website"));

            Assert.Contains("toast: An error has occurred while sending the command.", Phone.After(screen, "tap Reload Content"));
            Assert.Contains("An error has occurred while getting the templates.", Phone.After(screen, "tap Set Template"));
            Assert.Contains("open https://signage.example/Devices/Details/", Phone.After(screen, "tap View Device on Website"));
        }
    }
}
