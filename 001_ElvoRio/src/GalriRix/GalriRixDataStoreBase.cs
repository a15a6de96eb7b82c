/*
 * Generic in-memory store of owners, their groups and items, filled from the server API or from a
 * local cache of the API's JSON. Every public getter first calls LoadDataIfNeededAsync, which
 * returns at once when data is recent and owners exist; otherwise it starts one load per cache
 * key, optionally clears the old data, passes each result to the subclass's LoadDataWorker and
 * writes the JSON back to the cache. Subclasses supply the keys, the API call and the parsing. The
 * IsWorking flag keeps loads from overlapping, and CurrentOwner saves the chosen owner ID so it
 * can be restored later.
 */
using ElvoRio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static ElvoRio.WelsaRoEnums;

namespace GalriRix
{
    public abstract class GalriRixDataStoreBase<TOwner, TItem> : GalriRixPropertyChanged, IGalriRixDataStore<TOwner, TItem> where TOwner : GalriRixModelBase where TItem: GalriRixModelBase
    {
        /// <summary>
        /// Data under 20 minutes old is reused: refreshed at 10:00 UTC, a call at 10:19 is served
        /// from memory, while one at 10:21 reloads.
        /// </summary>
        protected const int DataAgeMaxMins = 20;

        /// <summary>
        /// MinValue makes the first freshness check fail, so the first load skips the cache and
        /// calls the API.
        /// </summary>
        protected DateTime LastRefreshed = DateTime.MinValue;

        protected List<TOwner> Owners = new List<TOwner>();
        /// <summary>
        /// Groups are keyed first by owner ID, then by group ID; Items is one flat map across all
        /// owners, keyed by item ID.
        /// </summary>
        protected Dictionary<Guid, BFDictionaryOrdered<Guid, GalriRixGroup<TItem>>> Groups = new Dictionary<Guid, BFDictionaryOrdered<Guid, GalriRixGroup<TItem>>>();
        protected Dictionary<Guid, TItem> Items = new Dictionary<Guid, TItem>();

        /// <summary>
        /// Set while a load runs; other callers poll it every 50 ms instead of starting a second
        /// load. It is reset in the finally block of LoadDataIfNeededAsync.
        /// </summary>
        protected bool IsWorking = false;

        /// <summary>
        /// When true, all in-memory data and cached API values are wiped before the new results are
        /// parsed.
        /// </summary>
        protected virtual bool ClearDataOnReload { get; } = true;

        public abstract List<GalriRixCacheKey> APIDataCacheKeys { get; }

        public string CurrentOwnerName => CurrentOwner?.Name ?? BFProducts.GetProductNameDisplay(Common.ConstantsBASE.ProductID_MainProduct); 

        protected TOwner _currentOwner;
        public TOwner CurrentOwner
        {
            get { return _currentOwner; }
            set
            {
                var idOld = _currentOwner?.ID;
                var idNew = value?.ID;
                // SetProperty raises PropertyChanged only when the value differs by default
                // equality; the ID below is saved only for a non-null owner whose ID changed, so
                // setting null keeps the saved ID.
                SetProperty(ref _currentOwner, value);

				// When we change orgs only - save that value so we remember it when app is restarted
				if (idNew != null && idOld != idNew)
				{
					GalriRixSettings.WriteCacheValue(GalriRixSettings.CacheKey_LastOwnerID, idNew.Value.ToStringLowerInvariant());
				}
			}
		}

        public abstract WelsaRoDateTimeFormat CurrentDateTimeFormat { get; }

        /// <summary>
        /// Removes the credentials and all data, including cached API values, then pops the Shell
        /// stack without animation and makes the login page the main page.
        /// </summary>
        public async Task<bool> LogoutAsync()
        {
            GalriRixSettings.RemoveCredentials();
            ClearData();

            await Shell.Current.Navigation.PopToRootAsync(false);
            Application.Current.MainPage = new GalriRixLoginPage();
            return true;
        }

        public async Task<GalriRixGroup<TItem>> GetGroupAsync(Guid ownerID, Guid groupID)
        {
            await LoadDataIfNeededAsync(ownerID, nameof(GetGroupAsync));
            if (Groups.TryGetValue(ownerID, out var value) && value.TryGetValue(groupID, out var result))
            {
                return result;
            }
            return null;
        }

        public async Task<IEnumerable<GalriRixGroup<TItem>>> GetGroupsAsync(Guid ownerID, bool forceRefresh = false)
        {
            await LoadDataIfNeededAsync(ownerID, nameof(GetGroupsAsync), forceRefresh);

            if (Groups.TryGetValue(ownerID, out var mygroups))
            {
                return mygroups.Values;
            }
            return new List<GalriRixGroup<TItem>>();
        }

        public async Task<TItem> GetItemAsync(Guid ownerID, Guid id)
        {
            await LoadDataIfNeededAsync(ownerID, nameof(GetItemAsync));

            if (Items.TryGetValue(id, out var value))
            {
                return value;
            }
            return null;
        }

        public async Task<TOwner> GetOwnerAsync(Guid id, bool loadFirstAsDefault)
        {
            var owner = await GetOwnerAsyncWorker(id, loadFirstAsDefault);
            // Besides returning the owner, this selects it, which can save its ID; a null result
            // clears the selection.
            CurrentOwner = owner; 
            return owner;
        }

        private async Task<TOwner> GetOwnerAsyncWorker(Guid id, bool loadFirstAsDefault)
        {
            // Guid.Empty without fallback returns null without loading; with loadFirstAsDefault,
            // an unknown or empty ID yields the first owner, or null if there are none.
            if (id == Guid.Empty && !loadFirstAsDefault)
            {
                return null;
            }

            var value = await GetOwnersAsync();
            foreach (var item in value)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }

            if (loadFirstAsDefault)
            {
                return value.FirstOrDefault();
            }
            return null;
        }

        public async Task<bool> RefreshAsync()
        {
            var ownerID = (CurrentOwner != null ? CurrentOwner.ID : Guid.Empty);
            await LoadDataIfNeededAsync(ownerID, nameof(RefreshAsync), forceRefresh: true);
            return true;
        }

        public async Task<IEnumerable<TOwner>> GetOwnersAsync(bool forceRefresh = false)
        {
            var ownerID = (CurrentOwner != null ? CurrentOwner.ID : Guid.Empty);
            await LoadDataIfNeededAsync(ownerID, nameof(GetOwnersAsync), forceRefresh);
            if (Owners == null)
            {
                return new List<TOwner>();
            }
            return Owners;
        }

        protected async Task<bool> LoadDataIfNeededAsync(Guid currentOwnerID, string reason, bool forceRefresh = false, IEnumerable<GalriRixCacheKey> keysToLoad = null)
        {
            try
            {
                // Without credentials the store is emptied and true returned, so callers get empty
                // results rather than an error.
                if (!await GalriRixSettings.HasCredentials())
                {
                    ClearData();
                    return true;
                }

                // A load already running is waited for, so this call returns with its data.
                if (IsWorking)
                {
                    while (IsWorking) await Task.Delay(50);
                    return true;
                }

                IsWorking = true;

                // Recent data with owners loaded returns at once; recent data with no owners reads
                // each key from the local cache before falling back to the API.
                var useCache = !forceRefresh && LastRefreshed.AddMinutes(DataAgeMaxMins) > DateTime.UtcNow;
                if (useCache && Owners.Count > 0)
                {
                    return true;
                }

                var taskDataLoads = new Dictionary<GalriRixCacheKey, Task<BFJsonNode>>();
                // Each LoadData call runs synchronously up to its first await, so cached values
                // are read here before ClearData below deletes them; clearing before this loop
                // would leave only the API path.
                foreach (var key in keysToLoad ?? APIDataCacheKeys)
                {
                    taskDataLoads[key] = LoadData(key, useCache);
                }

                if (ClearDataOnReload)
                {
                    ClearData();
                }

                bool hasFailures = false;
                foreach (var task in taskDataLoads)
                {
                    // Results are awaited in key order; a null node is logged and counted as a
                    // failure, and the other keys still load.
                    var apiDataNode = await task.Value;
                    if (apiDataNode == null)
                    {
                        WelsaRo.WriteLogLineErrorTHREADSAFE("OwnerData is NULL: " + (string)task.Key);
                        hasFailures = true;
                        continue;
                    }

                    LoadDataWorker(task.Key, apiDataNode, currentOwnerID);
                    GalriRixSettings.WriteCacheValue(task.Key, apiDataNode.ToString());
                }

                if (hasFailures)
                {
                    WelsaRo.ShowToastWithoutAppCenterErrorLogTHREADSAFE("Warning: failed to load all data");
                }

                // Updated even when some keys failed, so partial data counts as fresh for the next
                // 20 minutes.
                LastRefreshed = DateTime.UtcNow;

                return true;
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to load data", ex);
                return false;
            }
            finally
            {
                IsWorking = false;
            }
        }

        private async Task<BFJsonNode> LoadData(GalriRixCacheKey key, bool useCache)
        {
            BFJsonNode apiDataNode = null;

            if (useCache)
            {
                // Owners already loaded means nothing is needed, so null is returned;
                // LoadDataIfNeededAsync only gets here with useCache set when Owners is empty.
                if (Owners.Count > 0)
                {
                    return apiDataNode;
                }

                var cachedValue = GalriRixSettings.ReadCacheValue(key, "");
                apiDataNode = BFJson.Parse(cachedValue);
            }

            if (apiDataNode == null || apiDataNode.Count == 0)
            {
                var response = await LoadAPIResponse(key);
                if (response == null)
                {
                    return apiDataNode;
                }

                if (response.Status != BFPublicEnums.BFAPIResponseStatusEnum.Success)
                {
                    WelsaRo.ShowToastWithoutAppCenterErrorLogTHREADSAFE(response.Message);
                    return apiDataNode;
                }

                apiDataNode = response.ReadNodeRoot();
            }
            return apiDataNode;
        }

        protected abstract Task<BFAPIResponseV2> LoadAPIResponse(GalriRixCacheKey key);

        /// <summary>
        /// Clears the backing field directly, so no PropertyChanged is raised and the saved
        /// last-owner ID stays; cached values for every key are removed.
        /// </summary>
        protected void ClearData()
        {
            _currentOwner = null;
            Owners.Clear();
            Groups.Clear();
            Items.Clear();
            foreach (var key in APIDataCacheKeys)
            {
                GalriRixSettings.RemoveCacheValue(key);
            }
        }

        protected abstract void LoadDataWorker(GalriRixCacheKey key, BFJsonNode apiRootNode, Guid currentOwnerID);

    }
}
