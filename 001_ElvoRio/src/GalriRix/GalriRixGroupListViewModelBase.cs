/*
 * Builds a list of group view models for one owner, loaded from a data store that the subclass
 * supplies. If the route names a group, that group alone is shown, expanded. If the group ID is
 * empty, every group of the owner is shown. RefreshCommand asks the store to refresh and reloads
 * only when the refresh reports success. OnLoadingData and OnDataLoaded let subclasses act around
 * each load.
 */
using ElvoRio;
using static ElvoRio.BFPublicEnums;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public abstract class GalriRixGroupListViewModelBase<TOwner, TModel, TViewModel, TGroupViewModel> : GalriRixViewModelBase 
        where TOwner : GalriRixModelBase 
        where TModel : GalriRixModelBase 
        where TViewModel : GalriRixViewModelBase 
        where TGroupViewModel : GalriRixGroupViewModel<TModel, TViewModel>
    {
        protected readonly Guid _orgID;
        protected readonly Guid _groupID;


        protected abstract IGalriRixDataStore<TOwner, TModel> GetDataStore { get; }
        /// <summary>
        /// Called once per loaded group; isOnlyGroupDisplayed is true only when the route named a
        /// single group, and the group view model uses it to force itself expanded.
        /// </summary>
        protected abstract TGroupViewModel CreateGroupViewModel(GalriRixGroup<TModel> group, bool isOnlyGroupDisplayed);


        public Command RefreshCommand { get; }

        public ObservableCollection<TGroupViewModel> Groups { get; }



        protected virtual void OnLoadingData()
        {
        }

        protected virtual void OnDataLoaded()
        {
        }

        public GalriRixGroupListViewModelBase(GalriRixRoute route)
        {
            _orgID = route.OwnerID;
            _groupID = route.GroupID;

            RefreshCommand = CreateAsyncCommand(ExecuteRefresh);

            Groups = new ObservableCollection<TGroupViewModel>();
        }

        private async Task ExecuteRefresh()
        {
            var dataStore = GetDataStore;
            if (dataStore == null) throw new Exception("Failed to load DataStore");

            // When RefreshAsync returns false, the current Groups are left untouched.
            if (await dataStore.RefreshAsync())
            {
                await LoadDataAsync(dataStore);
            }
        }

        public async Task<string> LoadDataAsync(IGalriRixDataStore<TOwner, TModel> dataStore)
        {
            // Checked before the try, so a call while busy leaves the running load's IsBusy alone.
            if (IsBusy) return "";
            try
            {
                IsBusy = true;

                // Groups are cleared before loading, so a failed or empty lookup leaves the list
                // empty rather than showing stale groups.
                Groups.Clear();
                OnLoadingData();

                if (_groupID != Guid.Empty)
                {
                    var groupResult = await dataStore.GetGroupAsync(_orgID, _groupID);
                    // If the store finds no group, nothing is added and Name keeps its previous
                    // value, which the method then returns.
                    if (groupResult != null)
                    {
                        Groups.Add(CreateGroupViewModel(groupResult, true));
                        Name = groupResult.Name;
                    }
                }
                else
                {
                    var groupsResult = await dataStore.GetGroupsAsync(_orgID, false);

                    Name = dataStore.CurrentOwnerName;

                    foreach (var groupsResultItem in groupsResult)
                    {
                        Groups.Add(CreateGroupViewModel(groupsResultItem, false));
                    }
                }

                OnDataLoaded();

                return Name;
            }
            catch (Exception e)
            {
                WelsaRo.WriteLogLineErrorTHREADSAFE("LoadGroupsCommand", e);
                // On any error the partial list is discarded, and an empty string is returned
                // instead of Name.
                Groups.Clear();
            }
            finally
            {
                IsBusy = false;
            }
            return "";
        }
    }
}
