using System;
using System.Reflection;
using System.Threading.Tasks;
using ElvoRio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalriRixHomePage : GalriRixContentPage
    {
        public GalriRixHomePage()
        {
            InitializeComponent();

            imgLogo.Source = GalriRixHelpers.GetImage("AppLogo", 512);
            lblText.Text = $"Welcome to {BFProducts.GetProductNameDisplay(BFPublicEnums.BFProductID.CloudShowManager)}!";
        }

        public override Task<string> OnLoadedAsync()
        {
            return Task.FromResult("");
        }


        /// <summary>
        /// async void because OnAppearing is an override; exceptions after the first await are not
        /// seen by the caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var showLogin = await GalriRixHelpers.ShowLoginPageIfNeededAsync(false);
            // When the login page is shown the shell init is skipped and runs on a later
            // appearance once signed in.
            if (showLogin) return;


            //---if we ever get to the point where a user is logged in, but we don't yet have company info loaded
            //   (therefore the app hasn't initialized yet...) we will finish out the init process for user security and menus (in which we also init 
            //   any routes for navigation that are pertinent)
            await WelsaRoAppBASE.CurrentApp.InitShellIfNeededAsync();            
        }


     

       
    }
}
