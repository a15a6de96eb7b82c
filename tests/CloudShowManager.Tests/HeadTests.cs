/*
 * Starts the app once on a fresh Phone with no typed commands and checks the printed screen for
 * the DeviceDisconnected notification channel, Firebase start and the home page, with no
 * AndroidRuntime output.
 */
using Xunit;

namespace CloudShowManager.Tests
{
    public class HeadTests
    {
        [Fact]
        public void AndroidStartsTheAppThroughMainActivity()
        {
            using var phone = new Phone();
            var screen = phone.Run();

            Assert.Contains("notification channel: DeviceDisconnected", screen);
            Assert.Contains("firebase initialised", screen);
            Assert.Contains("==== GalriRixHomePage ====\n(image AppLogo512)\nWelcome to CloudShow Manager!", screen);
            Assert.DoesNotContain("AndroidRuntime", screen);
        }
    }
}
