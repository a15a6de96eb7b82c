using ElvoRio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalriRix
{
    /// <summary>
    /// The app's data: owners (organisations), their groups and the items in them.
    /// GalriRixDataStoreBase implements it; the app registers its store with DependencyService.
    /// </summary>
    public interface IGalriRixDataStore<TOwner, TItem> where TOwner : GalriRixModelBase where TItem : GalriRixModelBase
    {
        string CurrentOwnerName { get; }
        TOwner CurrentOwner { get; set; }
        WelsaRoDateTimeFormat CurrentDateTimeFormat { get; }
        Task<bool> LogoutAsync();
        Task<GalriRixGroup<TItem>> GetGroupAsync(Guid ownerID, Guid groupID);
        Task<IEnumerable<GalriRixGroup<TItem>>> GetGroupsAsync(Guid ownerID, bool forceRefresh = false);
        Task<TItem> GetItemAsync(Guid ownerID, Guid id);
        Task<TOwner> GetOwnerAsync(Guid id, bool loadFirstAsDefault);
        Task<bool> RefreshAsync();
        Task<IEnumerable<TOwner>> GetOwnersAsync(bool forceRefresh = false);
    }
}
