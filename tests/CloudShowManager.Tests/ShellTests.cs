/*
 * Tests the signed-in shell: group headers, device rows, the flyout, organisation switching,
 * refresh, collapsing and pairing. Each test starts a Server and a Phone, runs SignIn plus its own
 * commands, and reads screen text through Phone.After. RenameOnServer changes data behind the
 * phone's back with the project's API client, so refresh and pull can show the change.
 */
using System;
using System.Linq;
using ElvoRio;
using Xunit;

namespace CloudShowManager.Tests
{
    public class ShellTests
    {
        /// <summary>
        /// Shared by the other test classes as the standard sign-in for the seeded account.
        /// </summary>
        public static readonly string[] SignIn = { "type txtEmail alex@example.com", "type txtPassword signage1", "tap Login" };

        /// <summary>
        /// Puts SignIn in front of the given commands, so each test writes only its own steps.
        /// </summary>
        private static string[] After(params string[] commands) => SignIn.Concat(commands).ToArray();

        /// <summary>Changes a device's name on the server as another client would, with the project's own API client.</summary>
        private static BFAPIResponseV2 RenameOnServer(string deviceID, string name)
        {
            var request = new BFAPIRequestV2(BFPublicEnums.BFProductID.CloudShow, BFPublicEnums.BFAPIAppIDEnum.CloudShow_CustomerAPI);
            // Supplies the account's credentials directly, because no signed-in session exists in
            // this process.
            request.AddAuthenticationDataManuallyDONOTUSE("alex@example.com", "signage1", "");
            request.JSONWriter.AddPropertyGuid("orgID", new Guid("a1000000-0000-4000-8000-000000000001"));
            request.JSONWriter.AddPropertyGuid("deviceID", new Guid(deviceID));
            request.JSONWriter.AddPropertyString("deviceName", name);
            // .Result blocks until the server answers, so the rename is done before the phone
            // pulls.
            return request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_SetDeviceName, null, "1.0").Result;
        }

        [Fact]
        public void TheShellOpensAllGroupsOfTheOrganisation()
        {
            using var server = new Server();
            using var phone = new Phone();
            var screen = phone.Run(After("flyout"));

            // ArrowUp48 marks an expanded group that lists its devices. ArrowDown48 marks a
            // collapsed one.
            Assert.Contains("==== Harbour Cafe ====\ntoolbar: Pair New Device\n## Front Counter (ArrowUp48)\n- Counter Screen (DeviceAndroid48, DeviceConnected48, DeviceVersionNew48)\n- Window Display (DeviceWindows48, DeviceDisconnected48, DeviceVersionOld48)\n## Kitchen (ArrowDown48)", Phone.After(screen, "tap Login"));
            Assert.Contains("  Alex Rivers\n  (image ChangeOrg48)\n  Harbour Cafe\n  > All Groups\n  > Front Counter\n  > Kitchen\n  > Refresh\n  > Settings\n", Phone.After(screen, "flyout"));
        }

        [Fact]
        public void AGroupItemShowsOnlyThatGroupAndTheOrganisationIsRemembered()
        {
            using var server = new Server();
            using var phone = new Phone();
            // Picking another organisation in the flyout's pkrOrgList switches the shell. The
            // empty Run afterwards restarts the app and must reopen that organisation.
            var screen = phone.Run(After("flyout", "tap Kitchen", "flyout", "pick pkrOrgList Riverside Gym", "flyout"));

            Assert.Contains("==== Kitchen ====\ntoolbar: Pair New Device\n## Kitchen (ArrowUp48)\n- Order Board", Phone.After(screen, "tap Kitchen"));
            // The third flyout is the one after the pick. It lists the new organisation's groups.
            Assert.Contains("  Riverside Gym\n  > All Groups\n  > Studio\n  > Refresh", Phone.After(screen, "flyout", 3));
            Assert.Contains("==== Riverside Gym ====\ntoolbar: Pair New Device\n## Studio", phone.Run());
        }

        [Fact]
        public void RefreshAndPullShowWhatChangedOnTheServer()
        {
            using var server = new Server();
            using var phone = new Phone();
            Assert.Contains("- Counter Screen", phone.Run(SignIn));

            // Renames the device on the server first, so "pull" must show the new name and Refresh
            // must report with a toast.
            Assert.Equal(BFPublicEnums.BFAPIResponseStatusEnum.OK, RenameOnServer("d1000000-0000-4000-8000-000000000001", "Till Screen").Status);
            var screen = phone.Run("pull", "flyout", "tap Refresh");

            Assert.Contains("- Till Screen", Phone.After(screen, "pull"));
            Assert.Contains("toast: Refreshed", Phone.After(screen, "tap Refresh"));
        }

        [Fact]
        public void CollapsingAGroupIsKeptOnTheServer()
        {
            using var server = new Server();
            using var phone = new Phone();
            // Tapping the headers flips them: Front Counter collapses and Kitchen expands. After
            // Refresh reloads, the same states come back from the server, which logged
            // SetGroupCollapsed.
            var screen = phone.Run(After("tap Front Counter", "tap Kitchen", "flyout", "tap Refresh"));

            Assert.Contains("## Front Counter (ArrowDown48)\n## Kitchen (ArrowUp48)\n- Order Board", Phone.After(screen, "tap Refresh"));
            Assert.Contains("SetGroupCollapsed by alex@example.com", server.Output);
        }

        [Fact]
        public void PairingChecksTheCodeThenAddsTheDeviceToTheChosenGroup()
        {
            using var server = new Server();
            using var phone = new Phone();
            // Walks three pairing tries. "abc" fails the six-character check. "nope42" passes the
            // length check but no device waits for it. "pair42" pairs into Kitchen. Pulling and
            // opening Kitchen then shows the new device.
            var screen = phone.Run(After("tap Pair New Device", "answer abc", "tap OK", "tap Pair New Device", "answer nope42",
                "pick pkValue Kitchen", "tap OK", "tap OK", "tap Pair New Device", "answer pair42", "pick pkValue Kitchen", "tap OK", "pull", "tap Kitchen"));

            Assert.Contains("The pairing code must be exactly 6 characters long", Phone.After(screen, "answer abc"));
            // The second "tap OK" follows the try with an unknown code. The message echoes that
            // code in upper case.
            Assert.Contains("No device is waiting to pair with the code NOPE42.", Phone.After(screen, "tap OK", 2));
            Assert.Contains("## Kitchen (ArrowUp48)\n- Order Board (DeviceAndroid48, DeviceConnected48, DeviceVersionOld48)\n- New Player", Phone.After(screen, "tap Kitchen"));
        }
    }
}
