using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    public partial class DefaultTheme : ResourceDictionary
    {
        /// <summary>
        /// Loads the XAML resources for this theme dictionary at runtime.
        /// </summary>
        private void __InitComponentRuntime()
        {
            Extensions.LoadFromXaml(this, typeof(DefaultTheme));
        }
    }
}
