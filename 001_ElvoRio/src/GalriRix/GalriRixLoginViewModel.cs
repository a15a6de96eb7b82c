/*
 * Drives the login screen: it enables login only for a valid-looking email and a non-empty
 * password, then authenticates against the API and saves the returned user and login token. If the
 * server answers without user data but asks for two-factor authentication, the user is prompted
 * for a code. The request is then sent again, recursively, with the two-factor ID and code until
 * it succeeds, is cancelled or runs out of attempts. The reset, register and support commands only
 * open external pages or a dialog.
 */
using ElvoRio;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public class GalriRixLoginViewModel : GalriRixViewModelBase
    {
        /// <summary>
        /// Shorter passwords are rejected locally before any request is sent.
        /// </summary>
        private const int MinPasswordLength = 6;

        public Command LoginCommand { get; }
        public Command ResetPasswordCommand { get; }
        public Command RegisterCommand { get; }
        public Command SupportRequestCommand { get; }


        private string _email = "";
        public string Email
        {
            get { return _email; }
            // CanSubmit depends on both fields, so each setter re-announces it.
            set { SetProperty(ref _email, value); OnPropertyChanged(nameof(CanSubmit)); }
        }
        public string _password = "";
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); OnPropertyChanged(nameof(CanSubmit)); }
        }
        public bool CanSubmit
        {
            get
            {
                if (IsBusy) return false;
                if (string.IsNullOrEmpty(Email)) return false;
                if (string.IsNullOrEmpty(Password)) return false;
                // Only the email format is checked here; the password length rule is applied
                // later, in DoAuthenticationAsyncTHROWS.
                return BFEmails.CheckEmailAddress(Email);
            }
        }

        public GalriRixLoginViewModel()
        {
            LoginCommand = CreateAsyncCommand(ExecuteLoginAsync);
            ResetPasswordCommand = CreateAsyncCommand(() => Xamarin.Essentials.Launcher.OpenAsync("https://portal.example/Account/PasswordReset/?EmailAddress=" + System.Web.HttpUtility.UrlEncode(Email)));
            RegisterCommand = CreateAsyncCommand(() => Xamarin.Essentials.Launcher.OpenAsync("https://portal.example/Account/Create/"));
            SupportRequestCommand = CreateAsyncCommand(WelsaRoDialogSupportRequest.ShowDialogAsync);

            OnPropertyChanged(nameof(CanSubmit));
        }

        public async Task ExecuteLoginAsync()
        {
            try
            {
                // Returns before IsBusy is set, but the finally block still clears IsBusy and
                // re-announces CanSubmit.
                if (!CanSubmit) return;

                IsBusy = true;
                OnPropertyChanged(nameof(CanSubmit));

                // Saved credentials are removed before authenticating, so a failed attempt leaves
                // none saved.
                GalriRixSettings.RemoveCredentials();

                // The first call carries no login token and no two-factor data; timesCalled starts
                // at 1 for the attempt limit.
                if (await DoAuthenticationAsyncTHROWS(Email, Password, "", "", Guid.Empty, "", true, 1))
                {
                    await WelsaRoAppBASE.CurrentApp.ProcessLoginSuccessAsync(null);
                }
            }
            catch (Exception e)
            {
                ElvoRio.WelsaRo.WriteLogLineErrorTHREADSAFE("ExecuteLoginAsync", e);
            }
            finally
            {
                IsBusy = false;
                OnPropertyChanged(nameof(CanSubmit));
            }
        }

        private async Task<bool> DoAuthenticationAsyncTHROWS(String givenEmailAddress, String givenPassword, String givenUserLoginToken, String givenTwoFactorCode, Guid givenTwoFactorID, string givenTwoFactorMessage, bool showErrorDialogsIfNeeded, int timesCalled)
        {
            givenEmailAddress = givenEmailAddress.Trim().ToLowerInvariant();

            if (!BFEmails.CheckEmailAddress(givenEmailAddress))
            {
                if (showErrorDialogsIfNeeded) await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a valid email address and try again.");
                return false;
            }
            // Measured on the raw password, with no trimming.
            if (givenPassword.Length < MinPasswordLength)
            {
                if (showErrorDialogsIfNeeded) await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a valid password and try again.");
                return false;
            }

            var msgRequest = new BFAPIRequestV2(BFPublicEnums.BFProductID.CloudShow, Common.ConstantsBASE.AppID);
            msgRequest.AddAuthenticationDataManuallyDONOTUSE(givenEmailAddress, givenPassword, givenUserLoginToken);
            msgRequest.JSONWriter.AddPropertyGuid("twoFactorID", givenTwoFactorID);
            msgRequest.JSONWriter.AddPropertyString("twoFactorCode", givenTwoFactorCode);

            var response = await msgRequest.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.Authenticate, null, VersionTracking.CurrentVersion);
            if (response == null) throw new Exception("Response is NULL.");

            // A non-empty two-factor ID means this is a follow-up request carrying a code the user
            // entered.
            if (givenTwoFactorID != Guid.Empty)
            {
                // SENT TWO-FACTOR INFORMATION.  THIS IS OUR RESPONSE.
                if (response.Status == BFPublicEnums.BFAPIResponseStatusEnum.NoError)
                {
                    // TWO-FACTOR AUTHENTICATION WAS A SUCCESS.

                    var user = DoAuthenticationReadUserData(response, out var loginToken);
                    // In the two-factor step the server must return full user data; missing data
                    // is thrown rather than treated as another challenge.
                    if (user == null || user.IDGuid == Guid.Empty) throw new Exception("UserResponseRetry is NULL.");

                    await GalriRixSettings.SaveUserCredentialsAsync(user, givenEmailAddress, givenPassword, loginToken);

                    return true;
                }
                else if (response.Status == BFPublicEnums.BFAPIResponseStatusEnum.ErrorIncorrectTwoFactorCode)
                {
                    // Counting attempts: the first request is call 1, and it sends the first code
                    // as call 2. Wrong codes lead to calls 3 and 4, and a wrong code in call 4
                    // ends here, so at most three codes are sent.
                    if (timesCalled >= 4) return false;

                    var twoFactorCode = await DoAuthenticationGetTwoFactorCodeAsync(givenTwoFactorMessage, showErrorDialogsIfNeeded);
                    // An empty code means the user cancelled or entered nothing, which ends the
                    // login quietly.
                    if (twoFactorCode.Length == 0) return false;

                    return await DoAuthenticationAsyncTHROWS(givenEmailAddress, givenPassword, givenUserLoginToken, twoFactorCode, givenTwoFactorID, givenTwoFactorMessage, showErrorDialogsIfNeeded, ++timesCalled);
                }
                else
                {
                    // Other error statuses in the two-factor step return false without showing a
                    // message.
                    return false;
                }
            }
            else
            {
                // THIS IS THE FIRST REQUEST.
                if (response.Status == BFPublicEnums.BFAPIResponseStatusEnum.NoError)
                {
                    var user = DoAuthenticationReadUserData(response, out var loginToken);
                    // A successful status with complete user data means no second factor is
                    // needed.
                    if (user != null && user.IDGuid != Guid.Empty)
                    {
                        await GalriRixSettings.SaveUserCredentialsAsync(user, givenEmailAddress, givenPassword, loginToken);
                        return true;
                    }

                    // This is the first request and the user needs to authenticate as a two-factor user.
                    var nodeAuth = response.ReadNode("auth");
                    if (nodeAuth == null) throw new Exception("NodeAuth is NULL.");
                    // A successful status without user data is accepted only as a two-factor
                    // challenge; anything else is thrown and logged by ExecuteLoginAsync.
                    if (!nodeAuth.ReadValueBool("needsTwoFactor", false)) throw new Exception("User is null and two-factor is disabled.");

                    if (givenTwoFactorID != Guid.Empty) return false;

                    var twoFactorID = nodeAuth.ReadValueGuid("twoFactorID");
                    if (twoFactorID == Guid.Empty) throw new Exception("TwoFactorID is NULL.");

                    var twoFactorMessage = nodeAuth.ReadValueStringBase64("twoFactorMessage");
                    if (twoFactorMessage.Length == 0) throw new Exception("TwoFactorMessage is NULL.");

                    var twoFactorCode = await DoAuthenticationGetTwoFactorCodeAsync(twoFactorMessage, showErrorDialogsIfNeeded);
                    if (twoFactorCode.Length == 0) return false;

                    // Repeat request and populate the two-factor information.
                    return await DoAuthenticationAsyncTHROWS(givenEmailAddress, givenPassword, givenUserLoginToken, twoFactorCode, twoFactorID, twoFactorMessage, showErrorDialogsIfNeeded, ++timesCalled);
                }
                else
                {
                    // Shown even when showErrorDialogsIfNeeded is false.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync(response.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns a user only when the auth node has a non-empty login token and the user node has
        /// a non-empty alias, a non-zero integer ID and a non-empty GUID; otherwise it returns null
        /// with an empty loginToken.
        /// </summary>
        private static BFAPIUser DoAuthenticationReadUserData(BFAPIResponseV2 response, out string loginToken)
        {
            var nodeAuth = response.ReadNode("auth");
            if (nodeAuth == null)
            {
                loginToken = "";
                return null;
            }

            loginToken = nodeAuth.ReadValueStringBase64("loginToken");
            if (loginToken.Length == 0)
            {
                loginToken = "";
                return null;
            }

            var nodeUser = response.ReadNode("user");
            if (nodeUser == null)
            {
                loginToken = "";
                return null;
            }

            var user = new BFAPIUser(nodeUser.ReadValueStringBase64("alias"), nodeUser.ReadValueInt("idInt", 0), nodeUser.ReadValueGuid("idGuid"));
            if (user.Alias.Length == 0 || user.IDInt == 0 || user.IDGuid == Guid.Empty)
            {
                loginToken = "";
                return null;
            }

            return user;
        }
        private async Task<string> DoAuthenticationGetTwoFactorCodeAsync(string twoFactorMessage, bool showErrorDialogsIfNeeded)
        {
            // The dialog accepts digits only, up to 150 characters, and a cancelled dialog yields
            // an empty string.
            var inputResult = await WelsaRoDialogInput.ShowDialogAsync(null, "Two-Factor Authentication", twoFactorMessage, keyboard: Keyboard.Numeric, isPassword: false, maxLength: 150, textChangeMode: WelsaRoDialogInput.TextChangeModeEnum.NumbersOnly, valueCheckMode: WelsaRoDialogInput.ValueCheckModeEnum.ValueRequired);
            if (!inputResult.IsOK) return "";

            if (String.IsNullOrWhiteSpace(inputResult.Value))
            {
                if (showErrorDialogsIfNeeded) await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a valid two-factor code and try again.");
                return "";
            }

            return inputResult.Value;
        }
    }
}
