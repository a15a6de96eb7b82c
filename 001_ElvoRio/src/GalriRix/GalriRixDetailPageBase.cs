/*
 * Generic base for detail pages opened through Shell navigation. The Shell fills OrgID and ItemID
 * from the route's query string, and OnLoadedAsync converts them to Guids, loads the item through
 * the subclass's LoadItemAsync and passes it to OnLoadedWorker. GoToAsync builds the matching
 * route URI from the lower-cased model type name. Empty IDs or a null item send the user to the
 * org route, and the page returns an empty string.
 */
using System;
using System.Threading.Tasks;
using ElvoRio;
using Xamarin.Forms;

namespace GalriRix
{
    [QueryProperty("OrgID", "OrgID")]
    [QueryProperty("ItemID", "ItemID")]
    public abstract class GalriRixDetailPageBase<TItem, TViewModel> : GalriRixContentPage where TItem : GalriRixModelBase where TViewModel : GalriRixViewModelBase, new()
    {
        public GalriRixDetailPageBase() : base()
        {
            // The new() constraint lets each page create its own view model, which then becomes
            // the binding context.
            _viewModel = new TViewModel();
            BindingContext = _viewModel;
        }


        protected TViewModel _viewModel;


        protected abstract Task<TItem> LoadItemAsync(Guid ownerID, Guid itemID);



        private string _orgID = "";
        private string _itemID = "";

        //the following ID properties are automatically set based off Shell navigation querystring (query property attributes) 
        public string OrgID
        {
            get { return _orgID; }
            // Null becomes "", so the ItemID comparison in GoToAsync never works on null.
            set { _orgID = Uri.UnescapeDataString(value ?? ""); }
        }

        public string ItemID
        {
            get { return _itemID; }
            set { _itemID = Uri.UnescapeDataString(value ?? ""); }
        }



        //---simple template to allow for specifying the route path as the same as the model class in lower case
        public static string RoutePath { get { return typeof(TItem).Name.ToLowerInvariant(); } }



        //---static worked method to navigate, including creating the proper URI for the route
        public static Task GoToAsync(Guid orgID, Guid itemID)
        {
            if (itemID == Guid.Empty) 
            {
                return GalriRixRoute.Org(orgID).GoToAsync();
            }

            var backSlash = "";
            // If the current page already shows this item, the "../" prefix makes Shell go back
            // one level before pushing, so the same detail page is not stacked twice.
            if (BFAppShellBase.CurrentPageStatic is GalriRixDetailPageBase<TItem, TViewModel> detPage && 
                detPage.ItemID.EqualsOrdinalIgnoreCase(itemID.ToStringLowerInvariant())) backSlash = "../";

            // For a model class named Event this gives "event?OrgID=…&ItemID=…".
            var uriToGo = $@"{backSlash}{RoutePath}?OrgID={orgID.ToStringLowerInvariant()}&ItemID={itemID.ToStringLowerInvariant()}";

            return Shell.Current.GoToAsync(uriToGo);
        }




        public override async Task<string> OnLoadedAsync()
        {
            var orgID = BFConvert.ToGuid(OrgID);
            var itemID = BFConvert.ToGuid(ItemID);

            var orgRoute = GalriRixRoute.Org(orgID);
            
            // Either ID being Guid.Empty stops loading before LoadItemAsync is called.
            if (orgID == Guid.Empty || itemID == Guid.Empty) 
            {
                await orgRoute.GoToAsync();
                return "";     
            }
            
            var item = await LoadItemAsync(orgID, itemID);
            if (item == null) 
            {
                await orgRoute.GoToAsync();
                return "";                
            }
               
            return await OnLoadedWorker(item);
        }



        public abstract Task<string> OnLoadedWorker(TItem item);
    }
}
