/*
 * Provides an abstract Xamarin.Forms application base that derived apps extend to get shared
 * startup, lifecycle tracking, push registration and login handling. The constructor stores the
 * app ID, registers the dialog service and merges the shared resource dictionaries. Setup may then
 * change the review prompt mode, which OnStart reads once. OnStart runs its startup steps one
 * after another and stops at the first exception. OnSleep and OnResume keep the static AppState in
 * step with the app's visibility. Push delivery, logout and shell creation are left to the derived
 * class through abstract methods, which PushReceivedAsyncUITHREADONLY and ProcessLoginSuccessAsync
 * call.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElvoRio
{
    public abstract class WelsaRoAppBASE : Application
    {
        #region State

        /// <summary>
        /// Application.Current is cast with "as", so this throws both when no application exists
        /// yet and when the running application derives from some other class.
        /// </summary>
        public static WelsaRoAppBASE CurrentApp => Current as WelsaRoAppBASE ?? throw new Exception("Application must inherit from WelsaRoAppBASE");

        /// <summary>
        /// Static and shared by the whole process; on UWP this class never writes it, so there it
        /// keeps its default, Background, the first enum member.
        /// </summary>
        public static AppStateEnum AppState { get; set; }

        public enum AppStateEnum
        {
            Background,
            Foreground
        }

        /////////////////////////////////////////////////////////////////

        #endregion
        #region AppStoreReviewPromptMode

        public enum AppStoreReviewPromptModeEnum
        {
            NotAllowed,
            Allowed
        }

        /// <summary>
        /// Defaults to Allowed, so the review prompt timer starts unless a derived class calls
        /// Setup with NotAllowed before OnStart runs.
        /// </summary>
        private AppStoreReviewPromptModeEnum AppStoreReviewPromptMode { get; set; } = AppStoreReviewPromptModeEnum.Allowed;

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Locals.Instance

        private System.Threading.Timer TimerAppStoreReview;

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Constructor & Setup

        protected WelsaRoAppBASE(BFPublicEnums.BFAPIAppIDEnum appID)
        {
            Common.ConstantsBASE.AppID = appID; // Rather than having all product's custom enums in ConstantsBASE.
            // Registered in the constructor so the dialog service can already be resolved when
            // OnStart shows dialogs such as the WiFi one.
            DependencyService.Register<GalriRix.GalriRixDialogService>();
            Resources.MergedDictionaries.Add(new GalriRix.DefaultTheme());
            Resources.MergedDictionaries.Add(new GalriRix.GalriRixResources());
        }

        /// <summary>
        /// Only takes effect if called before OnStart, because OnStart checks the mode once and
        /// never again.
        /// </summary>
        protected void Setup(AppStoreReviewPromptModeEnum appStoreReviewPromptMode)
        {
            AppStoreReviewPromptMode = appStoreReviewPromptMode;
        }

        /// <summary>
        /// async void so it can await inside the platform callback. Any exception is logged by
        /// the catch below, which skips every later step, including the navigation bar colour.
        /// </summary>
        protected override async void OnStart()
        {
            try
            {
                // On UWP the lifecycle hooks never change AppState, here and in OnSleep and
                // OnResume alike.
                if (!WelsaRo.IsUWP)
                {
                    AppState = AppStateEnum.Foreground;
                }

                // Continue track
                VersionTracking.Track();

                // Record when the app was first run
                DateTime appInstallDateUTC = await GalriRix.GalriRixSettings.CheckAppFirstRunDateTimeUTCAsync();
                WelsaRo.WriteLogLineInfoTHREADSAFE("App Install DateTime UTC: " + appInstallDateUTC.ToStringInvariant());

                // EVVONEX App Center - get registration ID from Azure Hub Server
                await WelsaRoPushAzureHub.Push.GetDeviceRegistrationIdFromAzureHubServerAsync(true);

                // EVVONEX App Center
                Task<Guid> taskAPILogin_UserIDGuid = GalriRix.GalriRixSettings.ReadSettingGuidAsync(GalriRix.GalriRixSettings.SettingKeyEnum.APILogin_UserIDGuid);
                // The user ID Guid is passed as lower-case invariant text; the read was started on
                // the line above and is awaited only here.
                BFMicrosoftAppCenter.Start(BFPublicEnums.BFProductID.CloudShowManager, (await taskAPILogin_UserIDGuid).ToStringLowerInvariant(), Microsoft.AppCenter.LogLevel.Verbose);

                // App Store Review Prompt (if we want it?)
                if (AppStoreReviewPromptMode == AppStoreReviewPromptModeEnum.Allowed)
                {
                    // One-shot use: the callback first disposes the timer through the ref, which
                    // also clears the field, then runs the review check 15 seconds after start on
                    // a timer thread, hence the THREADSAFE call.
                    TimerAppStoreReview = BFTimerThreading.GetTimer(async _ =>
                    {
                        BFDispose.Dispose(ref TimerAppStoreReview);
                        await WelsaRo.OpenAppStoreReviewWindowIfNeededTHREADSAFE();
                    }, BFInterval.FromSeconds(15));
                }

                // WiFi Management
                if (WelsaRo.AppSupportsWiFiManagement && AppNeedsWiFiManagementShowOnStart())
                {
                    // Awaited, so the navigation bar colour is set only after this dialog call
                    // completes.
                    await WelsaRo.ShowManageWiFiNetworksDialogAsyncUITHREADONLY(null);
                }

                // Navigation bar colour
                Current.MainPage.SetValue(NavigationPage.BarBackgroundColorProperty, Color.Black);
            }
            catch (Exception ex) { WelsaRo.WriteLogLineErrorTHREADSAFE("OnStart", ex); }
        }

        /////////////////////////////////////////////////////////////////

        #endregion
        #region EventHandlers & PushReceived

        protected override void OnSleep()
        {
            if (!WelsaRo.IsUWP)
            {
                AppState = AppStateEnum.Background;
            }
        }

        protected override void OnResume()
        {
            if (!WelsaRo.IsUWP)
            {
                AppState = AppStateEnum.Foreground;
            }
        }

        /// <summary>
        /// Logs the analytics event, then awaits the derived worker; the empty catch discards any
        /// exception, so callers never see a failure from either step.
        /// </summary>
        public async Task PushReceivedAsyncUITHREADONLY(WelsaRoPush.PushNotificationEventArgs e)
        {
            try
            {
                BFMicrosoftAppCenter.LogEvent(BFPublicEnums.AppCenterAnalyticsEventsEnum.PushReceived);
                await PushReceivedWorkerAsync(e);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Receives every push that reaches PushReceivedAsyncUITHREADONLY after the analytics event
        /// has been logged.
        /// </summary>
        protected abstract Task PushReceivedWorkerAsync(WelsaRoPush.PushNotificationEventArgs e);

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Register for Push

        public virtual async Task<bool> RegisterForPushWithPelroRaServerAsync(
            bool isUnRegistration,
            bool csForceLoadFromServerAfterSuccess)
        {
            // Both settings reads start before either is awaited, so they run at the same time.
            try
            {
                Task<bool> taskHasCredentials = GalriRix.GalriRixSettings.HasCredentials();
                Task<string> taskRegID = GalriRix.GalriRixSettings.GetDevicePushRegistrationIDAsync();
                // The || short-circuits: without credentials the registration ID task is never
                // awaited and the method returns false at once.
                if (!await taskHasCredentials || string.IsNullOrWhiteSpace(await taskRegID))
                {
                    return false; // -------- not an error
                }

                BFAPIRequestV2 requestBFAPI = await GalriRix.GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(
                    BFPublicEnums.BFProductID.CloudShowManager,
                    Guid.Empty);
                if (requestBFAPI == null) { throw new Exception("Request is NULL."); }

                // Unregistration uses the same request and function, adding only
                // deleteRegistration = true to the body.
                if (isUnRegistration)
                {
                    requestBFAPI.JSONWriter.AddPropertyBool("deleteRegistration", true);
                }

                // The current app version from VersionTracking goes with the request.
                BFAPIResponseV2 responseBFAPI = await requestBFAPI.SendRequestNoWindowASYNC(
                    BFPublicEnums.BFAPIFunctionEnum.RegisterPushDevice,
                    null,
                    VersionTracking.CurrentVersion);
                if (responseBFAPI == null) { throw new Exception("Response is NULL."); }

                // A non-success status becomes an exception carrying the server message, which the
                // catch below reports before returning false.
                if (responseBFAPI.Status != BFPublicEnums.BFAPIResponseStatusEnum.Success)
                {
                    throw new Exception("Failed to register your device for push." + Environment.NewLine + responseBFAPI.Message);
                }

                // A missing root node or a missing "success" field both give false.
                return responseBFAPI.ReadNodeRoot()?.ReadValueBool("success", false) ?? false;
            }
            catch (Exception e)
            {
                // Errors are reported without a toast and sent to App Center as errors.
                WelsaRo.HandleErrorTHREADSAFE(
                    "Failed to call RegisterForPushWithPelroRaServerAsync.",
                    e,
                    WelsaRoEnums.WelsaRoToastModeEnum.NoToast,
                    WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
                return false;
            }
        }

        /////////////////////////////////////////////////////////////////

        #endregion
        #region WiFi Management

        public virtual bool AppNeedsWiFiManagementShowOnStart() { return false; }

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Login/logout

        public async Task ProcessLoginSuccessAsync(ShellNavigationState routeToLoadIfLoggedIn = null)
        {
            // Handle the case where the login finish occurred AFTER logout was called.
            try
            {
                // Credentials are checked again here, so a logout made after the login began still
                // ends in LogoutAsync instead of a shell.
                if (await GalriRix.GalriRixSettings.HasCredentials())
                {
                    await InitShellIfNeededAsync();

                    // With a null route the shell is only set up and the current page stays.
                    if (routeToLoadIfLoggedIn != null)
                    {
                        await Shell.Current.GoToAsync(routeToLoadIfLoggedIn);
                    }
                    return; // -------- early return
                }
                else // User logged out.
                {
                    await LogoutAsync();
                }
            }
            catch (Exception e)
            {
                WelsaRo.WriteLogLineErrorTHREADSAFE(nameof(ProcessLoginSuccessAsync), e);
            }
        }

        public abstract Task LogoutAsync();

        public abstract Task InitShellIfNeededAsync();

        /////////////////////////////////////////////////////////////////

        #endregion
    }
}
