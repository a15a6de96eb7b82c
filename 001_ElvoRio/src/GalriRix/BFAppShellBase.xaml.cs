/*
 * Hosts the app's Shell navigation: it rebuilds the root flyout's tabs from an owner's groups and
 * routes to the first new tab. Setup loads the menu view model, then either wires the owner
 * picker, whose selection changes run LoadGroupData, or calls LoadGroupData directly. Each
 * navigation then lets the presented GalriRixContentPage load and supply its title. The view
 * model's IsBusy flag, shared through the binding context, keeps two group loads from running at
 * once.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ElvoRio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")] // This is so we can reference in other assemblies without uglifier renaming
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BFAppShellBase : Shell
    {
        /// <summary>
        /// A null or empty value drops the all-groups tab, so the first group's route becomes the
        /// first route.
        /// </summary>
        private readonly string _allGroupsDisplayName;
        private readonly GalriRixViewModelBase _viewModel;
        /// <summary>
        /// Every generated tab shares this template; if it is null, LoadGroupData throws inside its
        /// try and only reports the error.
        /// </summary>
        private readonly DataTemplate _defaultPageTemplateCache;

        /// <summary>
        /// Throws when there is no current shell or it is another Shell type, so callers never get
        /// null.
        /// </summary>
        public static BFAppShellBase CurrentShell => Shell.Current as BFAppShellBase ?? throw new Exception("AppShell must inherit from BFAppShellBase");

        /// <summary>
        /// Yields null if the shell, item or section is missing or the section is not an
        /// IShellSectionController.
        /// </summary>
        public static Page CurrentPageStatic => (Shell.Current?.CurrentItem?.CurrentItem as IShellSectionController)?.PresentedPage;

        public BFAppShellBase(GalriRixViewModelBase viewModel, DataTemplate defaultPageTemplate, string allGroupsDisplayName = "All Groups")
        {
            this.InitializeComponent();

            this._defaultPageTemplateCache = defaultPageTemplate;
            this._allGroupsDisplayName = allGroupsDisplayName;
            Routing.RegisterRoute(GalriRixSettingsPage.Route, typeof(GalriRixSettingsPage));
            this._viewModel = viewModel;
            this.BindingContext = this._viewModel;

            GalriRixHelpers.SetImageAppTheme(imgChangeOrg, Image.SourceProperty, "ChangeOrg");
            GalriRixHelpers.SetImageAppTheme(mnuRefresh, MenuItem.IconImageSourceProperty, "Refresh");
            GalriRixHelpers.SetImageAppTheme(mnuSettings, MenuItem.IconImageSourceProperty, "Settings");
        }

        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // On Android the base notification for CurrentItem runs only after a 300 ms delay, so
            // listeners see the change late; other properties and platforms notify at once.
            if (propertyName != null && propertyName.Equals("CurrentItem") && Device.RuntimePlatform == Device.Android) // If we don't do this the flyout menu wont close when selecting menu items
            {
                this.FlyoutIsPresented = false;
                await Task.Delay(300);
            }
            base.OnPropertyChanged(propertyName);
        }
        public async Task Setup<TOwner, TItem>(IGalriRixDataStore<TOwner, TItem> dataStore)
            where TOwner : GalriRixModelBase
            where TItem : GalriRixModelBase
        {
            // Navigated fires after every route change and lets the presented content page load
            // and set its title, so it is hooked before the first navigation below.
            Shell.Current.Navigated -= Current_Navigated; // We need to remove first as the setup function can be called multiple times
            Shell.Current.Navigated += Current_Navigated;
            // Only an owner type of GalriRixOrg<TItem> counts as org based; any other owner skips
            // the picker.
            bool isOrgBased = typeof(TOwner) == typeof(GalriRixOrg<TItem>);
            Guid orgID = ElvoRio.BFConvert.ToGuid(GalriRixSettings.ReadCacheValue(GalriRixSettings.CacheKey_LastOwnerID, ""));
            // If the view model is not the matching menu view model, Setup only hooks Navigated
            // and loads nothing.
            if (_viewModel is GalriRixMenuViewModel<TOwner, TItem> menuViewModel)
            {
                TOwner defaultOwner = await menuViewModel.LoadDataAsync(orgID, true);
                if (isOrgBased)
                {
                    pkrOrgList.SelectedIndexChanged -= OnChanged<TItem>; // We need to remove first as the setup function can be called multiple times
                    pkrOrgList.SelectedIndexChanged += OnChanged<TItem>;
                    if (defaultOwner != null)
                    {
                        // Setting the selection fires SelectedIndexChanged, so OnChanged loads the
                        // groups. If there is no default owner and the list is empty, nothing
                        // loads.
                        pkrOrgList.SelectedItem = defaultOwner;
                    }
                    else if (pkrOrgList.Items.Count > 0)
                    {
                        pkrOrgList.SelectedIndex = 0;
                    }
                }
                else
                {
                    await LoadGroupData(dataStore, orgID);
                }
            }
        }

        public async Task LoadGroupData<TOwner, T>(IGalriRixDataStore<TOwner, T> dataStore, Guid orgID)
                where TOwner : GalriRixModelBase
                where T : GalriRixModelBase
        {
            // A second load started while one is running is dropped rather than queued, before
            // the try, so it leaves the running load's IsBusy alone. The finally block clears
            // IsBusy on every later path, including the early returns and exceptions.
            if (_viewModel.IsBusy)
                return;

            try
            {
                _viewModel.IsBusy = true;

                if (dataStore == null)
                    throw new Exception("Unable to resolve data store");

                if (_defaultPageTemplateCache == null)
                    throw new Exception("Org Page Template is NULL.");

                this.FlyoutIsPresented = false;

                // An empty ID falls back to the last owner ID kept in the settings cache.
                if (orgID == Guid.Empty)
                    orgID = BFConvert.ToGuid(GalriRixSettings.ReadCacheValue(GalriRixSettings.CacheKey_LastOwnerID, ""));

                TOwner org = await dataStore.GetOwnerAsync(orgID, true);
                // With no owner, the tabs stay as they were and the finally block still clears
                // IsBusy.
                if (org == null)
                    return;

                IEnumerable<GalriRixGroup<T>> groups = await dataStore.GetGroupsAsync(org.ID, false);

                // WORKAROUND: This is supposed to just be shlRoot.Items.Clear(), but it's not working atm
                int originalItems = shlRoot.Items.Count;

                GalriRixRoute firstRoute = null;

                // All Items
                if (!String.IsNullOrEmpty(_allGroupsDisplayName))
                {
                    firstRoute = GalriRixRoute.Org(org.ID);
                    shlRoot.Items.Add(new ShellContent
                    {
                        Title = _allGroupsDisplayName,
                        Route = firstRoute.Route,
                        ContentTemplate = _defaultPageTemplateCache
                    });
                }

                //Groups
                foreach (var group in groups)
                {
                    ShellContent tab = new ShellContent
                    {
                        Title = group.Name,
                        ContentTemplate = _defaultPageTemplateCache,
                    };
                    var tabRoute = GalriRixRoute.Group(org.ID, group.ID);
                    tab.Route = tabRoute.Route;
                    if (firstRoute == null)
                        firstRoute = tabRoute;

                    shlRoot.Items.Add(tab);
                }

                // New tabs were appended after the old ones, so removing index 0 once per old item
                // leaves only the new set. For example, 3 old tabs plus an all-groups tab and 2
                // group tabs give 6 items, and 3 removals leave the 3 new ones.
                for (int i = 0; i < originalItems; i++)
                {
                    shlRoot.Items.RemoveAt(0);
                }

                // The owner is recorded only after the tabs are rebuilt, so a failure earlier
                // leaves the previous owner in place.
                if (_viewModel is GalriRixMenuViewModel<TOwner, T> menuViewModel)
                {
                    menuViewModel.CurrentOwner = org;
                }

                // With no all-groups name and no groups, no navigation happens.
                if (firstRoute != null)
                    await firstRoute.GoToAsync();
            }
            catch (Exception ex)
            {
                // Errors, including the two thrown above, are reported here and not rethrown, so
                // an awaiting caller completes normally.
                ElvoRio.WelsaRo.HandleErrorTHREADSAFE("Failed to change orgs", ex);
            }
            finally
            {
                _viewModel.IsBusy = false;
            }
        }

        protected void lblChangeOrg_Tapped(Object sender, EventArgs e)
        {
            // Focusing the picker opens its list, and a new choice reaches LoadGroupData through
            // OnChanged.
            this.pkrOrgList.Focus();
        }

        async void Current_Navigated(object sender, ShellNavigatedEventArgs e)
        {
            // Read after navigation completes, so this is the page the new route presents. Other
            // page types get no load step or title.
            Page currentPage = CurrentPageStatic;
            if (currentPage is GalriRixContentPage page)
            {
                // The title comes from the page's own async load and is applied only after that
                // load finishes.
                string pageTitle = await page.OnLoadedAsync();
                page.SetPageTitle(pageTitle);
            }
        }
        async void OnChanged<T>(object sender, EventArgs e)
            where T : GalriRixModelBase
        {
            // The data store is resolved here rather than taken from Setup, keyed by
            // GalriRixOrg<T> and T, so such a store must be registered with DependencyService.
            if (pkrOrgList.SelectedItem is GalriRixModelBase org)
            {
                IGalriRixDataStore<GalriRixOrg<T>, T> datastore = DependencyService.Get<IGalriRixDataStore<GalriRixOrg<T>, T>>();
                await LoadGroupData(datastore, org.ID);
            }
        }
        public void SetPageTitle(string pageTitle)
        {
            // Does nothing when the presented page is not a GalriRixContentPage or there is no
            // current page.
            if (CurrentPageStatic is GalriRixContentPage page)
            {
                page.SetPageTitle(pageTitle);
            }
        }
    }
}
