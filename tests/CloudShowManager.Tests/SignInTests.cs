/*
 * Covers the login page against the Server's seeded accounts. It checks local password validation,
 * a wrong password, Return as submit, two-factor retry and cancel, the reset and account links,
 * and the support form. Count tallies literal matches in server.Output, so repeated sign-ins can
 * be caught. An empty phone.Run() restarts the app and shows whether the sign-in was kept.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CloudShowManager.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Escapes the text first, so characters such as '.' or '+' in it are matched literally.
        /// </summary>
        private static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

        [Fact]
        public void ReturnOnThePasswordSignsInOnceAndTheNextStartSkipsTheLogin()
        {
            using var server = new Server();
            using var phone = new Phone();
            // "abc" is rejected on the phone, and "wrong-one" is rejected by the server. "enter
            // txtPassword" submits with the Return key, and the server output must show one
            // Authenticate-by line for the account.
            var screen = phone.Run("type txtEmail alex@example.com", "type txtPassword abc", "tap Login", "tap OK",
                "type txtPassword wrong-one", "tap Login", "tap OK", "type txtPassword signage1", "enter txtPassword");

            Assert.Contains("Please enter a valid password and try again.", Phone.After(screen, "tap Login"));
            Assert.Contains("The email address or password is incorrect.", screen);
            Assert.Contains("==== Harbour Cafe ====", Phone.After(screen, "enter txtPassword"));
            Assert.Equal(1, Count(server.Output, "Authenticate by alex@example.com"));

            // With no commands, this restart skips the login page and opens the shell, so the
            // sign-in was saved.
            var again = phone.Run();
            Assert.DoesNotContain("GalriRixLoginPage", again);
            Assert.Contains("==== Harbour Cafe ====", again);
        }

        [Fact]
        public void TwoFactorAsksAgainAfterAWrongCode()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run("type txtEmail sam@example.com", "type txtPassword secure22", "tap Login",
                "type txtValue 1a11", "tap OK", "type txtValue 424242", "tap OK");

            // Typing "1a11" leaves "111", so only the digits reach the code field.
            Assert.Contains("[txtValue] = 111", Phone.After(screen, "type txtValue 1a11"));
            // The first OK sends the wrong code, and the server answers
            // ErrorIncorrectTwoFactorCode. The phone asks again, and the second OK, with 424242,
            // gets in.
            Assert.Contains("Two-Factor Authentication", Phone.After(screen, "tap OK"));
            Assert.Contains("==== Harbour Cafe ====", Phone.After(screen, "tap OK", 2));
            Assert.Contains("Authenticate: ErrorIncorrectTwoFactorCode", server.Output);
        }

        [Fact]
        public void CancellingTheTwoFactorCodeSavesNothing()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run("type txtEmail sam@example.com", "type txtPassword secure22", "tap Login", "cancel");

            Assert.Contains("==== GalriRixLoginPage ====", Phone.After(screen, "cancel"));
            // After cancelling, a restart still shows the login page, so nothing from the
            // half-finished sign-in was stored.
            Assert.Contains("==== GalriRixLoginPage ====", phone.Run());
        }

        [Fact]
        public void PasswordResetAndAccountLinksOpenTheirAddresses()
        {
            using var phone = new Phone();
            var screen = phone.Run("type txtEmail a+b@example.com", "tap Reset My Password", "tap Create Free Account!");

            // The typed email is URL-encoded into the reset address: '+' becomes %2b and '@'
            // becomes %40.
            Assert.Contains("open https://portal.example/Account/PasswordReset/?EmailAddress=a%2bb%40example.com", screen);
            Assert.Contains("open https://portal.example/Account/Create/", screen);
        }

        [Fact]
        public void SupportRequestChecksItsFieldsInOrderThenSends()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run("tap Support Request", "type txtEmailAddress pat@", "tap Submit", "back",
                "type txtName Pat Doe", "tap Submit", "tap OK", "type txtEmailAddress pat@example.com", "tap Submit", "tap OK",
                "type txtMessage Screens are blank", "tap Submit", "tap OK");

            // The form stops at the first bad field in turn: the name, then the email ("valid"),
            // then the message. Each fix moves the error to the next field until the request is
            // sent.
            var errors = Regex.Matches(screen, "Please enter a (\\w+)").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "name", "valid", "message" }, errors);
            Assert.Contains("[txtEmailAddress] = pat@", Phone.After(screen, "back"));
            Assert.Contains("Support request sent successfully.", screen);
            // The third "tap OK" dismisses the success message and returns to the login page.
            Assert.Contains("==== GalriRixLoginPage ====", Phone.After(screen, "tap OK", 3));
            // The Server writes what it received to SupportLog, so the sent fields and the device
            // model can be checked there.
            var received = File.ReadAllText(server.SupportLog);
            Assert.Contains("ProductID: 131\nName: Pat Doe\nEmailAddress: pat@example.com\nSubject: CloudShow Manager Support\nMessage: Screens are blank", received);
            Assert.Contains("Device Model: Headless Phone", received);
        }
    }
}
