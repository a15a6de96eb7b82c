/*
 * Holds a page's title and loading flag for binding, with the title starting as the product's
 * display name.
 */
using ElvoRio;
using static ElvoRio.BFPublicEnums;
using System.Reflection;
using Xamarin.Forms;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public class GalriRixPageViewModel : GalriRixViewModelBase
    {
        
        private string _pageTitle = BFProducts.GetProductNameDisplay(BFProductID.CloudShow);
        public string PageTitle
        {
            get { return _pageTitle; }
            set {
                // Blank titles, including one passed to the constructor, keep the current title,
                // falling back to the product display name when that is blank too.
                var newTitle = value;
                if (string.IsNullOrWhiteSpace(newTitle)) newTitle = _pageTitle;
                if (string.IsNullOrWhiteSpace(newTitle)) newTitle = BFProducts.GetProductNameDisplay(BFProductID.CloudShow);

                SetProperty(ref _pageTitle, newTitle);
            }
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public GalriRixPageViewModel(string pageTitle)
        {
            PageTitle = pageTitle;
        }
    }
}
