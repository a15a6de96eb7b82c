using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalriRix
{
    public abstract class GalriRixContentPage : ContentPage
    {
        public GalriRixContentPage() : base()
        {
            //---essentially we create a custom ControlTemplate for this given page (based off what is in ShellPageTemplate app res), this allows
            //   us to define the visual tree to be loaded for showing this page (instead of being forced to manually create a ContentView within each
            //   page and dealing with resizing manually when the header is shown/hidden due to scrolling...)
            //---also, if there is no TitleView, we set the shell's default TitleView to be what's in the app resources
            ControlTemplate = Application.Current.Resources["pageTemplate"] as ControlTemplate;


            if (Shell.Current != null)
            {
                //---title html is all going to be displayed in a Label element, so we need a custom view for this
                var vwTitle = Shell.GetTitleView(Shell.Current);
                if (vwTitle == null)
                {
                    var pageTitleView = Application.Current.Resources["stkTitleView"] as View;
                    if (pageTitleView != null)
                    {
                        // The title view is attached to this page, not the shell, so only pages
                        // built while the shell has no title view of its own get the shared
                        // header.
                        Shell.SetTitleView(this, pageTitleView);
                        // All pages share the one title singleton, so SetPageTitle on any page
                        // updates whichever header is bound here.
                        pageTitleView.BindingContext = GalriRixPageTitle.Instance;
                    }
                }
            }
        }





        /// <summary>
        /// Returns a string to the caller; detail pages return empty after redirecting away.
        /// </summary>
        public abstract Task<string> OnLoadedAsync();   
        
        
        
        public void SetPageTitle(string pageTitle)
        {
            // Changes the shared title for every page bound to the singleton, not just this one.
            GalriRixPageTitle.Instance.PageTitle= pageTitle;
        }







    }
}
