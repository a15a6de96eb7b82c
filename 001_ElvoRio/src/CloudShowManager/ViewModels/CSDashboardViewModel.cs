/*
 * Loads and shows the groups of one organization and lets the user pair a new device into one of
 * them. Create builds the view model from a route. LoadDataAsync clears Groups and refills it,
 * either with the one group named by the route or with every group of the organization, and sets
 * Name from the group or the owner. RefreshCommand asks App.DataStore to refresh and reloads only
 * when that succeeds. PairDeviceCommand runs a prompt, group choice, API request and store refresh
 * in that order, stopping at the first step that is cancelled or fails.
 */
#region INCLUDES

using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;

using ElvoRio;
using GalriRix;

#endregion

namespace CloudShowManager.ViewModels
{
    [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
    public class CSDashboardViewModel : GalriRixViewModelBase
    {
        /*************************************************************************/
        #region Objects, Variables, Etc.

        private readonly Guid _orgID;
        /// <summary>
        /// Guid.Empty here makes LoadDataAsync list every group of the organization instead of a
        /// single group.
        /// </summary>
        private readonly Guid _groupID;

        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        #endregion  // OBJECTS, VARIABLES, ETC.
        /*************************************************************************/
        #region Commands

        public Command RefreshCommand { get; }
        /// <summary>
        /// The command parameter must be the Page that shows the pairing prompt; anything else is
        /// reported as an error.
        /// </summary>
        public Command<object> PairDeviceCommand { get; }

        #endregion  // COMMANDS
        /*************************************************************************/
        #region Collections

        public ObservableCollection<GalriRixGroupViewModel<CSDevice, CSDeviceViewModel>> Groups { get; }

        #endregion  // COLLECTIONS
        /*************************************************************************/
        #region Initialization

        public static CSDashboardViewModel Create(GalriRixRoute route)
        {
            // Callers must handle a null result: it comes back for a null route or an empty owner
            // ID, while an empty GroupID is allowed and selects the all-groups view.
            if(route == null) return null;
            if(route.OwnerID == Guid.Empty) return null;

            return new CSDashboardViewModel(route.OwnerID, route.GroupID);
        }
        private CSDashboardViewModel(Guid orgID, Guid groupID)
        {
            _orgID = orgID;
            _groupID = groupID;

            RefreshCommand = CreateAsyncCommand(ExecuteRefresh);
            PairDeviceCommand = new Command<object>(async (o) => await mniPairDevice_Clicked(o));

            Groups = new ObservableCollection<GalriRixGroupViewModel<CSDevice, CSDeviceViewModel>>();
        }

        #endregion  // INITIALIZATION
        /*************************************************************************/
        #region Methods
        
        private async Task ExecuteRefresh()
        {
            // LoadDataAsync runs only when RefreshAsync returns true; on false, Groups keeps what
            // it showed before.
            if(await App.DataStore.RefreshAsync()) await LoadDataAsync();
        }

        [SuppressMessage("Style", "IDE0031:Use null propagation", Justification = "ViewModel is not accessing UI")]
        public async Task<string> LoadDataAsync()
        {
            // Guards against overlapping loads; a second call while busy returns an empty name
            // and leaves Groups, IsBusy and IsRefreshing to the running load.
            if(IsBusy) return "";
            try
            {
                IsBusy = true;

                // Cleared before any await so old groups never mix with the new ones.
                Groups.Clear();
                if(_groupID != Guid.Empty)
                {
                    var group = await App.DataStore.GetGroupAsync(_orgID, _groupID);
                    if(group != null)
                    {
                        // Single-group mode passes true to the group view model, and list mode
                        // passes false; each device in the group is wrapped through
                        // CSDeviceViewModel.Initialize.
                        Groups.Add(new GalriRixGroupViewModel<CSDevice, CSDeviceViewModel>(group, true, (device) => new CSDeviceViewModel().Initialize(device)));
                        // If the group is not found, Name keeps its earlier value and that value
                        // is returned.
                        Name = group.Name;
                    }
                }
                else
                {
                    var groups = await App.DataStore.GetGroupsAsync(_orgID);
                    // Reset first so that when no owner is found the name is empty rather than
                    // left from an earlier load.
                    Name = "";
                    var owner = await App.DataStore.GetOwnerAsync(_orgID, true);
                    if(owner != null) Name = owner.Name;
                    // A null groups list would throw here and end in the catch below, which
                    // empties Groups.
                    foreach(var group in groups) Groups.Add(new GalriRixGroupViewModel<CSDevice, CSDeviceViewModel>(group, false, (device) => new CSDeviceViewModel().Initialize(device)));
                }

                return Name;
            }
            catch(Exception ex)
            {
                // Groups is cleared again so a load that failed partway shows nothing instead of a
                // partial list.
                WelsaRo.WriteLogLineErrorTHREADSAFE("LoadGroupsCommand", ex);
                Groups.Clear();
                return "";
            }
            finally
            {
                IsBusy = false;
                // IsRefreshing is reset here so a pull-to-refresh spinner stops even when the load
                // finds nothing or throws.
                IsRefreshing = false;
            }
        }

        private async Task mniPairDevice_Clicked(object o)
        {
            try
            {
                if(!(o is Page page)) throw new Exception("Page is NULL");

                // Prompt user to enter pairing code.
                var code = await page.DisplayPromptAsync("Pair New Device", "Enter the 6 character pairing code from your device's screen.", "OK", "Cancel", null, -1, Keyboard.Create(KeyboardFlags.CapitalizeCharacter));
                // Cancel or an empty entry ends the command silently.
                if(string.IsNullOrEmpty(code)) return;
                // Uppercased before the length check, so "ab12cd" is sent as "AB12CD"; any length
                // other than 6 is rejected.
                code = code.ToUpperInvariant();
                if(code.Length != 6) {
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("The pairing code must be exactly 6 characters long, please try again.");
                    return;
                }

                // Prompt user to select device's group.
                var resultGroup = await WelsaRoDialogSelect.ShowDialogAsync("Select Group", "Select a group for your new device.", 500, Groups.Select(group => group.Name).ToList(), "");
                if(!resultGroup.IsOK) return;

                // Build the environment.
                var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFPublicEnums.BFProductID.CloudShow, _orgID);
                if(request == null) return;
                request.JSONWriter.AddPropertyString("pairingCode", code);
                request.JSONWriter.AddPropertyString("groupName", resultGroup.Value);

                // Send the request.
                var response = await request.SendRequestNoWindowASYNC(BFPublicEnums.BFAPIFunctionEnum.CloudShow_PairDevice, null, VersionTracking.CurrentVersion);
                if(response.Status != BFPublicEnums.BFAPIResponseStatusEnum.OK)
                {
                    // Show an error to the user.
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("An error has occurred while pairing your device." + Environment.NewLine + response.Message);
                    return;
                }

                // Only the data store is refreshed; Groups is not rebuilt here.
                await App.DataStore.RefreshAsync();
            }
            catch(Exception ex) { WelsaRo.HandleErrorTHREADSAFE("Failed to pair the device.", ex); }
        }

        #endregion  // METHODS
        /*************************************************************************/
    }
}
