/*
 * Covers the settings page and the store-review prompt against a running Server. The flow goes
 * through a second account, the chkDisableStorePrompt switch, logout and the saved first-run time.
 * SetSecureSetting backdates AppFirstRunDateTimeUTC, so the prompt's day-after-first-run rule is
 * reached without a real wait.
 */
using System;
using System.Linq;
using Xunit;

namespace CloudShowManager.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Signs in as a second seeded account, so the settings page shows that account's name and
        /// email rather than the one in ShellTests.SignIn.
        /// </summary>
        private static readonly string[] StaffSignIn = { "type txtEmail jo@company.example", "type txtPassword staff333", "tap Login" };

        [Fact]
        public void SettingsShowTheAccountAndDeviceOnceAndKeepTheSwitch()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(StaffSignIn.Concat(new[] { "flyout", "tap Settings", "toggle chkDisableStorePrompt", "back", "flyout", "tap Settings",
                "push Title=Offline OrgID=a1000000-0000-4000-8000-000000000001 DeviceID=d1000000-0000-4000-8000-000000000002", "tap Yes", "back", "tap Support Request" }).ToArray());

            // The second "tap Settings" is the page reopened after the toggle. It must still show
            // the switch on, and show the Support Info block only once.
            var settings = Phone.After(screen, "tap Settings", 2);
            Assert.Contains("[chkDisableStorePrompt] on\nAccount\nName: Jo Staff\nEmail: jo@company.example\n(Logout)\nSupport Info\nApp Version: 1.0.0\nDevice Manufacturer: StandIn\nDevice Model: Headless Phone\n", settings);
            Assert.Contains("Device Platform: Android\nDevice OS Version: 13.0\n[ADMIN] AppFirstRunDateTimeUTC: ", settings);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(settings, "App Version"));
            // The second "back" follows the device opened from the push. Returning must not repeat
            // the App Version line either.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Phone.After(screen, "back", 2), "App Version"));
            Assert.Contains("[txtName] = Jo Staff\n[txtEmailAddress] = jo@company.example", Phone.After(screen, "tap Support Request"));
            // A new Run on the same phone still shows the switch on, so the choice is kept across
            // starts.
            Assert.Contains("[chkDisableStorePrompt] on", Phone.After(phone.Run("flyout", "tap Settings"), "tap Settings"));
        }

        [Fact]
        public void LogoutForgetsTheAccount()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(ShellTests.SignIn.Concat(new[] { "flyout", "tap Settings", "tap Logout" }).ToArray());

            Assert.Contains("[txtEmail] = \n[txtPassword] = \n(Login) [disabled]", Phone.After(screen, "tap Logout"));
            Assert.Contains("==== GalriRixLoginPage ====", phone.Run());
        }

        [Fact]
        public void TheReviewPromptComesADayAfterTheFirstRunAndThenNotFor60Days()
        {
            using var server = new Server();
            using var phone = new Phone();
            var start = phone.Run(ShellTests.SignIn.Concat(new[] { "wait 16" }).ToArray());
            Assert.DoesNotContain("Review CloudShow Manager", start);

            // Backdating the first run by two days puts it past the one-day threshold, so the next
            // "wait 16" brings up the prompt.
            phone.SetSecureSetting("AppFirstRunDateTimeUTC", DateTime.UtcNow.AddDays(-2).Ticks.ToString());
            var screen = phone.Run("wait 16", "tap Sure!");
            Assert.Contains("==== WelsaRoDialogPrompt ====\nReview CloudShow Manager\nIt looks like you're enjoying CloudShow Manager!", Phone.After(screen, "wait 16"));
            Assert.Contains("store page: market://details?id=com.pelrora.cloudshowmanager", Phone.After(screen, "tap Sure!"));

            // Once the prompt has been accepted, a later wait shows none.
            Assert.DoesNotContain("Review CloudShow Manager", phone.Run("wait 16"));
        }

        [Fact]
        public void TheSwitchTurnsTheReviewPromptOff()
        {
            using var server = new Server();
            using var phone = new Phone();
            phone.Run(ShellTests.SignIn.Concat(new[] { "flyout", "tap Settings", "toggle chkDisableStorePrompt" }).ToArray());

            phone.SetSecureSetting("AppFirstRunDateTimeUTC", DateTime.UtcNow.AddDays(-2).Ticks.ToString());
            // The same two-day backdating yields no prompt when the switch is on.
            Assert.DoesNotContain("Review CloudShow Manager", phone.Run("wait 16"));
        }

        [Fact]
        public void AStartTellsAppCenterTheSavedUser()
        {
            using var server = new Server();
            using var phone = new Phone();
            phone.Run(ShellTests.SignIn);

            // Sleeping and resuming starts analytics again with the saved user id and returns to
            // the organisation's shell, without going back to the login page.
            var screen = phone.Run("sleep", "resume");
            Assert.Contains("AppCenter: start CloudShowManager [Analytics, Crashes]\nAppCenter: user 6f1c2d3e-0001-4a5b-8c9d-000000000001", screen);
            Assert.Contains("==== Harbour Cafe ====", Phone.After(screen, "resume"));
        }
    }
}
