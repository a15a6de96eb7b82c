/*
 * Settings page reached through a Shell route, backed by a view model created once in the
 * constructor. On each appearance it clears the rows a previous appearance added below the
 * XAML-declared rows, has the view model append fresh ones, then syncs the store-prompt switch
 * from the view model. Toggling that switch passes the new value back to the view model.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Obfuscation(Exclude=true, Feature = "renaming")]
    public partial class GalriRixSettingsPage : GalriRixContentPage
    {
        GalriRixSettingsViewModel _viewModel;
        // The rows the page itself declares; LoadDataAsync appends the rest after them.
        readonly int _pageRowCount;
        public static readonly string Route = "settings";

        public static Task ShowSettingsPage()
        {
            // The flyout is closed before navigating, so the menu does not stay open over the
            // page.
            Shell.Current.FlyoutIsPresented = false;
            return Shell.Current.GoToAsync(GalriRixSettingsPage.Route);
        }
        public GalriRixSettingsPage()
        {
            InitializeComponent();
            // Counted right after InitializeComponent, so only the XAML-declared children are
            // included.
            _pageRowCount = stkSettings.Children.Count;

            _viewModel = new GalriRixSettingsViewModel();
            BindingContext = _viewModel;
            SetPageTitle("Settings");
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Rows appended by an earlier appearance are removed, so each shows once.
            while (stkSettings.Children.Count > _pageRowCount) stkSettings.Children.RemoveAt(_pageRowCount);
            await _viewModel.LoadDataAsync(stkSettings);

            chkDisableStorePrompt.IsToggled = _viewModel.DisableStoreRatingPrompt;
            // Removing before adding keeps exactly one subscription however many times the page
            // appears.
            chkDisableStorePrompt.Toggled -= Switch_Toggled;
            chkDisableStorePrompt.Toggled += Switch_Toggled;
        }
        async void Switch_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            await _viewModel.SetNeverShowAppStoreReviewPrompt(e.Value);
        }
        public override Task<string> OnLoadedAsync()
        {
            // Completes at once with an empty string.
            return Task.FromResult("");
        }
    }
}
