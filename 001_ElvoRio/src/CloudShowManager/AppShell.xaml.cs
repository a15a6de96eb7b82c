/*
 * Main shell, built on BFAppShellBase rather than Xamarin Shell. It supplies the org/device menu
 * view model, a dashboard page template and an "All Groups" label.
 */
using ElvoRio;
using GalriRix;
using CloudShowManager.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CloudShowManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : BFAppShellBase
    {

        //###############################################################
        //### We're NOT using 'Shell', but the "BFAppShellBase" class ###
        //###############################################################

        public AppShell() : base(new GalriRixMenuViewModel<GalriRixOrg<CSDevice>, CSDevice>(), new DataTemplate(typeof(Pages.CSDashboardPage)), "All Groups")
            {
            InitializeComponent();

            // Maps the device detail route to CSDevicePage so that GoToAsync can reach it.
            Routing.RegisterRoute(GalriRixDetailPageBase<CSDevice, CSDeviceDetailViewModel>.RoutePath, typeof(Pages.CSDevicePage));
        }
    }

}
