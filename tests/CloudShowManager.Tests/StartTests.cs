/*
 * Needs no Server, because these checks stay on the login page. A field can be typed into by its
 * placeholder text, Login stays disabled and untappable until both fields are filled, the password
 * shows masked, and an unknown command is reported.
 */
using Xunit;

namespace CloudShowManager.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLoginPageAnswersTypedCommands()
        {
            using var phone = new Phone();
            var screen = phone.Run("type email address... bob@example.com", "tap Login", "type txtPassword secret", "dance");

            Assert.Contains("[txtEmail] = bob@example.com", Phone.After(screen, "type email address... bob@example.com"));
            Assert.Contains("(Login) [disabled]", Phone.After(screen, "type email address... bob@example.com"));
            Assert.Contains("nothing to tap called \"Login\"", Phone.After(screen, "tap Login"));
            Assert.Contains("[txtPassword] = ******\n(Login)\n", Phone.After(screen, "type txtPassword secret"));
            Assert.Contains("unknown command: dance", Phone.After(screen, "dance"));
        }
    }
}
