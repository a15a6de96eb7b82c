/*
 * Application class for the device manager. The constructor registers CSDataStore with
 * DependencyService, runs the base setup and shows a home page. InitShellIfNeededAsync later puts
 * AppShell in place and hands it that same store. A push notification carrying an organisation ID
 * and a device ID becomes a yes/no prompt that can open that device's detail page, and a flag lets
 * only one such prompt run at a time.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ElvoRio;
using GalriRix;

namespace CloudShowManager
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : WelsaRoAppBASE
    {
        /// <summary>
        /// Set while a push prompt is being handled. Pushes that arrive in the meantime are
        /// dropped, not queued.
        /// </summary>
        bool AlreadyShowingPushReceivedPrompt = false;

        /// <summary>
        /// Resolves the store through the data-store interface on every access and casts it to
        /// CSDataStore, throwing if the cast yields null. It works only after the constructor has
        /// registered CSDataStore.
        /// </summary>
        public static CSDataStore DataStore { get { return DependencyService.Get<IGalriRixDataStore<GalriRixOrg<CSDevice>, CSDevice>>() as CSDataStore ?? throw new Exception("Invalid DataStore Class"); } }

        public App(BFPublicEnums.BFAPIAppIDEnum appID) : base(appID)
        {
            InitializeComponent();

            // Registered before Setup and the home page are created, so DataStore can be resolved
            // from this point on.
            DependencyService.Register<CSDataStore>();
            Setup(AppStoreReviewPromptModeEnum.Allowed);

            MainPage = new GalriRixHomePage();
        }

        public async override Task LogoutAsync()
        {
            await DataStore.LogoutAsync();
            await GalriRixHelpers.ShowLoginPageIfNeededAsync(true);
        }

        public override Task InitShellIfNeededAsync()
        {
            try
            {
                //Pointless unlike the MainMenu, no tabs, however, checks, just in case.
                if (!(Current.MainPage is BFAppShellBase))
                {
                    Current.MainPage = new AppShell();
                }
                
                
                // Runs whether or not the main page was just replaced, so the shell is set up with
                // the store on every call.
                return BFAppShellBase.CurrentShell.Setup<GalriRixOrg<CSDevice>, CSDevice>(DataStore);
            }
            catch (Exception ex)
            {
                WelsaRo.WriteLogLineErrorTHREADSAFE("InitShellIfNeededAsync", ex);
                // The exception is logged and returned as a faulted task, so a caller sees it when
                // awaiting rather than as a synchronous throw.
                return Task.FromException(ex);
            }
        }

        protected override async Task PushReceivedWorkerAsync(WelsaRoPush.PushNotificationEventArgs e)
        {

            if (AlreadyShowingPushReceivedPrompt)
            {
                //We've already processed a device message, but haven't been able to handle it yet.
                return;
            }
            try
            {
                AlreadyShowingPushReceivedPrompt = true;

                // A missing key falls back to an empty string. The prompt is shown only if both
                // values convert to non-empty GUIDs.
                var custOrgID = BFConvert.ToGuid(e.CustomData.GetValueForKeySAFE("OrgID", ""));
                var custDeviceID = BFConvert.ToGuid(e.CustomData.GetValueForKeySAFE("DeviceID", ""));

                //# If the payload contains OrgID and DeviceID, go to this page.

                if (custOrgID != Guid.Empty && custDeviceID != Guid.Empty)
                {
                    var pushTitle = BFConvert.ToStringTrim(e.Title);
                    if (pushTitle.Length == 0)
                    {
                        pushTitle = "Device Disconnected";
                    }

                    var pushBody = BFConvert.ToStringTrim(e.Message);
                    if (pushBody.Length == 0)
                    {
                        pushBody = "Would you like to view the disconnected device?";
                    }
                    else
                    {
                        // For example, a message of "Lost power" becomes "Lost power", a newline,
                        // then "Would you like to view this device?".
                        pushBody = pushBody + Environment.NewLine + "Would you like to view this device?";
                    }

                    if (await WelsaRoDialogPrompt.ShowDialogAsync(null, pushTitle, pushBody, "Yes", "No"))
                    {
                        // AppShell registers this detail page type's RoutePath to CSDevicePage.
                        await GalriRixDetailPageBase<CSDevice, ViewModels.CSDeviceDetailViewModel>.GoToAsync(custOrgID, custDeviceID);
                    }
                }
                else
                {
                    WelsaRo.WriteLogLineErrorTHREADSAFE("Unknown Push Notification: " + e.Title + ", " + e.Message);
                }
            }
            finally
            {
                // Cleared in finally, so an exception from the dialog or the navigation does not
                // block later pushes.
                AlreadyShowingPushReceivedPrompt = false;
            }
        }

    }
}
