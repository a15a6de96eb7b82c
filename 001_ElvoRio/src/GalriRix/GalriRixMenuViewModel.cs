/*
 * Backs the app's menu: the signed-in user's alias and avatar, the list of owners the user belongs
 * to and the currently selected owner. LoadDataAsync fills these from saved settings and the data
 * store, choosing the owner with the requested ID or else the first one. When no credentials are
 * saved, it clears them and shows the login page instead. ExecuteRefreshCommand closes the flyout,
 * refreshes the data store and reloads while holding IsBusy.
 */
using ElvoRio;
using static ElvoRio.BFPublicEnums;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public class GalriRixMenuViewModel<TOwner, TItem> : GalriRixViewModelBase
        where TOwner : GalriRixModelBase
        where TItem : GalriRixModelBase
    {
        private string _userName = "";
        private Xamarin.Forms.ImageSource _userIcon;
        private TOwner _currentOwner = default;

        public Command RefreshCommand { get; }
        public Command SettingsCommand { get; }

        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); OnPropertyChanged(nameof(UserName)); }
        }
        public ImageSource UserIcon
        {
            get { return _userIcon; }
            set { SetProperty(ref _userIcon, value); OnPropertyChanged(nameof(UserIcon)); }
        }
        public string ChooseOrgStyle { get
            {
                if (ShowOrgPicker) return "HighlightTextLabel";
                return "";
            }
        }

        /// <summary>
        /// With one owner or none, the picker is hidden, ChooseOrgStyle is empty and ShowOrgName is
        /// true; with two or more, the picker shows and ChooseOrgStyle names the highlight style.
        /// </summary>
        public bool ShowOrgPicker { get { return UserOrgs.Count > 1; } }
        public virtual bool ShowOrgName { get { return !ShowOrgPicker; } }

        public String CurrentOrgName { get
            {
                return _currentOwner?.Name ?? "";
            }
        }
        public ObservableCollection<TOwner> UserOrgs { get; set; }
        public TOwner CurrentOwner
        {
            get { return _currentOwner; }
            set
            {
                // CurrentOrgName is derived from the owner, so it is re-announced with it.
                SetProperty(ref _currentOwner, value);
                OnPropertyChanged(nameof(CurrentOrgName));
            }
        }


        public GalriRixMenuViewModel()
        {
            RefreshCommand = CreateAsyncCommand(ExecuteRefreshCommand);
            SettingsCommand = CreateAsyncCommand(() => { return GalriRixSettingsPage.ShowSettingsPage(); });

            UserOrgs = new ObservableCollection<TOwner>();
        }

        public async Task ExecuteRefreshCommand()
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                Xamarin.Forms.Shell.Current.FlyoutIsPresented = false;

                // Keeps the selected owner across the refresh; with none selected, it falls back
                // to the last owner ID cached in settings, converted from its stored string.
                var orgID = _currentOwner != null ? _currentOwner.ID : BFConvert.ToGuid(GalriRixSettings.ReadCacheValue(GalriRixSettings.CacheKey_LastOwnerID, ""));

                await DependencyService.Get<IGalriRixDataStore<TOwner, TItem>>().RefreshAsync();

                // LoadDataAsync is started before IsBusy is cleared, so it passes ignoreBusyState
                // false. It therefore returns at once, because this method has already set IsBusy;
                // InitShellIfNeededAsync reloads the menu data through Setup.
                var dataLoad = LoadDataAsync(orgID, false);
                await WelsaRoAppBASE.CurrentApp.InitShellIfNeededAsync();
                await dataLoad;

                WelsaRo.ShowToastWithoutAppCenterErrorLogTHREADSAFE("Refreshed");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task<TOwner> LoadDataAsync(Guid currentOrgID, bool ignoreBusyState)
        {
            // Checked before the try, so a call while busy leaves the running operation's IsBusy
            // alone.
            if (IsBusy && !ignoreBusyState) return _currentOwner;
            try
            {
                IsBusy = true;

                var hasCreds = await GalriRixSettings.HasCredentials();
                if (!hasCreds)
                {
                    // Without saved credentials, the menu is emptied before the login page is
                    // shown.
                    UserName = "";
                    UserIcon = null;
                    UserOrgs.Clear();
                    CurrentOwner = default(TOwner);
                    await GalriRixHelpers.ShowLoginPageIfNeededAsync(true);
                    return default;
                }

                var dataStore = DependencyService.Get<IGalriRixDataStore<TOwner, TItem>>();
                // The owners request is started before the settings reads and awaited after them,
                // so they overlap.
                var orgsTask = dataStore.GetOwnersAsync(false);
                UserName = await GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserAlias, "");

                var emailAddress = await GalriRixSettings.ReadSettingAsync(GalriRixSettings.SettingKeyEnum.APILogin_UserEmailAddress, "");
                // The avatar address is built from the MD5 hash of the stored email address and
                // requests a 48-pixel image.
                UserIcon = ImageSource.FromUri(new Uri("https://www.gravatar.com/avatar/" + BFHash.GetHashMD5(emailAddress, Encoding.UTF8) + ".jpg?s=48"));

                var ownerData = await orgsTask;
                UserOrgs.Clear();

                // The backing field is set directly here, so CurrentOrgName and the picker
                // properties are announced by hand once the list is complete.
                _currentOwner = default(TOwner);
                foreach (var userOrg in ownerData)
                {
                    if (userOrg == null) continue;

                    UserOrgs.Add(userOrg);
                    if (userOrg.ID == currentOrgID) _currentOwner = userOrg;
                }

                // Example: with owners A and B and a currentOrgID that matches neither, A is
                // selected.
                if (_currentOwner == null) _currentOwner = ownerData.FirstOrDefault();

                OnPropertyChanged(nameof(CurrentOrgName));
                OnPropertyChanged(nameof(ChooseOrgStyle));
                OnPropertyChanged(nameof(ShowOrgPicker));
                OnPropertyChanged(nameof(ShowOrgName));
                return _currentOwner;
            }
            catch (Exception e)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to load organization data", e, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
                // On failure the selection is cleared through the setter, so CurrentOrgName
                // updates, and the method returns the default value.
                CurrentOwner = default;
                return _currentOwner;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Binds the menu's owner type to GalriRixOrg of the item type.
    /// </summary>
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public class GalriRixOrgMenuViewModel<T> : GalriRixMenuViewModel<GalriRixOrg<T>, T>
        where T : GalriRixModelBase
    {
    }
}
