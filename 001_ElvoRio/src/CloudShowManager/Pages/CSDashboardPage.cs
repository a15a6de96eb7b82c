/*
 * Shows a dashboard that takes group and organization identifiers as URL query values and stores
 * them as Guids. On load it builds its view model from the current route. If that fails, it
 * returns to the root route. Otherwise it binds the page and its toolbar items to the view model
 * and returns the view model's load result. Tapping a device row opens that device's detail page.
 */
namespace CloudShowManager.Pages
{
    #region Using Directives

    using System;
    using System.Reflection;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ElvoRio;
    using ViewModels;
    using GalriRix;

    #endregion

    [Obfuscation(Exclude = true, Feature = "renaming")]
    [XamlCompilation(XamlCompilationOptions.Compile), QueryProperty(nameof(GroupID), nameof(GroupID)), QueryProperty(nameof(OrgID), nameof(OrgID))]
    public partial class CSDashboardPage : GalriRixContentPage
    {
        private Guid _groupID = Guid.Empty;

        private Guid _orgID = Guid.Empty;

        private CSDashboardViewModel _viewModel;

        public string GroupID
        {
            get
            {
                return ExtensionGuid.ToStringLowerInvariant(_groupID);
            }
            set
            {
                // Query values arrive URL-escaped, so they are unescaped before conversion, and a
                // null value becomes an empty string first.
                this._groupID = BFConvert.ToGuid(Uri.UnescapeDataString(value ?? string.Empty));
            }
        }

        public string OrgID
        {
            get
            {
                return ExtensionGuid.ToStringLowerInvariant(_orgID);
            }
            set
            {
                _orgID = BFConvert.ToGuid(Uri.UnescapeDataString(value ?? string.Empty));
            }
        }

        public CSDashboardPage()
        {
            InitializeComponent();
        }

        public override async Task<string> OnLoadedAsync()
        {
            var r = GalriRixRoute.LoadCurrentRoute();

            this._viewModel = CSDashboardViewModel.Create(r);
            if (this._viewModel == null)
            {
                // Without a view model there is nothing to bind, so it leaves the page and returns
                // an empty string instead of loading data.
                await Shell.Current.GoToAsync("//root");
                return "";
            }

            foreach(var tbi in this.ToolbarItems)
            {
                tbi.BindingContext = this._viewModel;
            }

            this.BindingContext = this._viewModel;

            return await this._viewModel.LoadDataAsync();
        }
        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is CSDeviceViewModel vm)
            {
                // Only rows holding a device view model navigate, and any other tapped item is
                // ignored.
                await GalriRixDetailPageBase<CSDevice, CSDeviceDetailViewModel>.GoToAsync(vm.OrgID, vm.ID);
            }
        }
    }
}
