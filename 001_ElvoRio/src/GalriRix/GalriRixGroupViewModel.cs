/*
 * Represents one collapsible group as a bindable collection of item view models. The group keeps
 * its models in a cache and builds view models from them through the supplied creator only while
 * expanded; collapsing empties the collection. Toggling through GroupCollapseCommand changes the
 * local state first, then sends the group's new collapsed state to the server.
 */
using ElvoRio;
using static ElvoRio.BFPublicEnums;
using static ElvoRio.WelsaRoEnums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalriRix
{
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class GalriRixGroupViewModel<TModel, TViewModel> : ObservableCollection<TViewModel>
        where TModel : GalriRixModelBase
        where TViewModel : GalriRixViewModelBase
    {
        /// <summary>
        /// Runs on every expand, so each expansion builds new view model instances from the cached
        /// models.
        /// </summary>
        private Func<TModel, TViewModel> _viewModelCreator;
        private List<TModel> _itemsCache = new List<TModel>();
        private readonly Guid _orgID;
        private string _name = "";
        /// <summary>
        /// Starts true, so the constructor's assignment of false counts as a change and fills the
        /// items, while an assignment of true does nothing.
        /// </summary>
        private bool _isCollapsed = true;
        /// <summary>
        /// Blocks a second toggle while a previous one is still awaiting the server.
        /// </summary>
        private bool _isTogglingCollapsed = false;
        private Guid _id;

        public Guid ID
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public Command GroupCollapseCommand { get; set; }


        public ImageSource CollapseArrow
        {
            get
            {
                var color = "";
                // Example: collapsed in the dark theme asks for ArrowDownWhite, and expanded in
                // the light theme asks for ArrowUp, both at size 48.
                if (AppInfo.RequestedTheme == AppTheme.Dark) color = "White";
                return IsCollapsed ? GalriRixHelpers.GetImage("ArrowDown" + color, 48) : GalriRixHelpers.GetImage("ArrowUp" + color, 48);
            }
        }

        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (_isCollapsed != value)
                {
                    // Items is the protected inner list, so these changes raise no per-item
                    // events; the single Reset raised below tells bindings to re-read the whole
                    // collection.
                    if (value)
                        Items.Clear();
                    else
                    {
                        foreach (var itemsCacheItem in _itemsCache)
                        {
                            Items.Add(_viewModelCreator(itemsCacheItem));
                        }
                    }
                    SetProperty(ref _isCollapsed, value);
                    // CollapseArrow depends on IsCollapsed and has no setter of its own, so it is
                    // announced here.
                    OnPropertyChanged(nameof(CollapseArrow));
                    OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public GalriRixGroupViewModel(GalriRixGroup<TModel> group, bool isOnlyGroupDisplayed, Func<TModel, TViewModel> creator)
        {
            ID = group.ID;
            Name = group.Name;
            // The creator and cache must be set before IsCollapsed, because expanding reads both.
            _viewModelCreator = creator;
            _itemsCache = group.Items;
            _orgID = group.OrgID;

            var isCol = group.IsCollapsed;
            // A group shown alone is always expanded, whatever its stored collapsed state.
            if (isOnlyGroupDisplayed) isCol = false;

            IsCollapsed = isCol;

            GroupCollapseCommand = GalriRixViewModelBase.CreateAsyncCommand(ToggleGroupCollapsed);
        }


        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            // Returns false and raises nothing when the value is unchanged; otherwise onChanged
            // runs before the PropertyChanged event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private async Task ToggleGroupCollapsed()
        {
            if (_isTogglingCollapsed) return;
            _isTogglingCollapsed = true;

            try
            {
                // The UI flips at once; the server call only stores the new state, and a failure
                // there is logged without a toast.
                var collapse = !IsCollapsed;
                IsCollapsed = collapse;

                var msgRequest = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFProductID.CloudShow, _orgID);
                // With no request, the method returns with the new state kept only locally; the
                // finally block still clears the toggle guard.
                if (msgRequest == null) return;

                msgRequest.JSONWriter.AddPropertyGuid("groupID", ID);
                msgRequest.JSONWriter.AddPropertyBool("setCollapsed", collapse);

                var response = await msgRequest.SendRequestNoWindowASYNC(BFAPIFunctionEnum.SetGroupCollapsed, null, Xamarin.Essentials.VersionTracking.CurrentVersion);

                if (response == null) throw new Exception("Response is NULL.");
                if (response.Status != BFAPIResponseStatusEnum.NoError) throw new Exception("Error: " + response.Message);
            }
            catch (Exception e)
            {
                ElvoRio.WelsaRo.HandleErrorTHREADSAFE("Failed to call GalriRixGroupViewModel:ToggleGroupCollapsed.", e,
                                                   WelsaRoToastModeEnum.NoToast,
                                                   WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError,
                                                   "ToggleGroupCollapsed");
            }
            finally
            {
                _isTogglingCollapsed = false;
            }
        }
    }
}
