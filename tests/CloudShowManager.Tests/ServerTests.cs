/*
 * Signs in by typing into each field, then checks that the shell opens on the first seeded
 * organisation with a device's status icons. It also checks that the flyout names the organisation
 * under its change-organisation image.
 */
using Xunit;

namespace CloudShowManager.Tests
{
    public class ServerTests
    {
        [Fact]
        public void SigningInLoadsTheSeedOrganisations()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run("type txtEmail alex@example.com", "type txtPassword signage1", "tap Login", "flyout");

            var shell = Phone.After(screen, "tap Login");
            Assert.Contains("==== Harbour Cafe ====", shell);
            Assert.Contains("- Counter Screen (DeviceAndroid48, DeviceConnected48, DeviceVersionNew48)", shell);
            Assert.Contains("(image ChangeOrg48)\n  Harbour Cafe\n", Phone.After(screen, "flyout"));
        }
    }
}
