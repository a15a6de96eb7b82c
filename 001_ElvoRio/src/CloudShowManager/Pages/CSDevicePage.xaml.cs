/*
 * Displays one CSDevice on a detail page. LoadItemAsync fetches it from App.DataStore by owner and
 * item ID, and OnLoadedWorker passes it with slDevice to the view model and returns the view
 * model's Name.
 */
using ElvoRio;
using CloudShowManager.ViewModels;
using Xamarin.Forms;

namespace CloudShowManager.Pages
{
    [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
    public partial class CSDevicePage : GalriRix.GalriRixDetailPageBase<CSDevice, CSDeviceDetailViewModel>
    {
        public CSDevicePage()
        {
            InitializeComponent();

            // Each toolbar item's BindingContext is set to the view model so its bindings resolve
            // against the view model.
            foreach (var tbItem in ToolbarItems)
            {
                tbItem.BindingContext = _viewModel;
            }
        }

        protected override System.Threading.Tasks.Task<CSDevice> LoadItemAsync(System.Guid ownerID, System.Guid itemID)
        {
            return App.DataStore.GetItemAsync(ownerID, itemID);
        }

        public override System.Threading.Tasks.Task<string> OnLoadedWorker(CSDevice device)
        {
            _viewModel.Initialize(slDevice, device);

            // Initialize runs synchronously, so the name is wrapped in an already completed task.
            return System.Threading.Tasks.Task.FromResult(_viewModel.Name);
        }
    }
}
