using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalriRixLoginPage : GalriRixContentPage
    {
        private readonly GalriRixLoginViewModel _viewModel;

        public GalriRixLoginPage()
        {
            InitializeComponent();
            imgLogo.Source = GalriRixHelpers.GetImage("AppLogo", 512);

            _viewModel = new GalriRixLoginViewModel();
            BindingContext = _viewModel;
            SetPageTitle("Login");
        }



        public override Task<string> OnLoadedAsync()
        {
            return Task.FromResult("");
        }






        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            //---we want to clear out the email when we go back to the login screen...
            _viewModel.Email = "";

            //---make sure we clear out any token login info that may be stored in settings when we show the login page
            GalriRixSettings.RemoveCredentials();
        }





        //---no going back without signing in
        protected override bool OnBackButtonPressed()
        {
            //---this is mainly a hack for xamarin for windows, there may be a better way to suppress the back button 
            return true;
        }



        private void Email_Completed(object sender, EventArgs e)
        {
            txtPassword.Focus();
        }

        private void Password_Completed(object sender, EventArgs e)
        {
            // The password entry also binds LoginCommand as ReturnCommand, so this handler and
            // that binding may both run the command on one return key.
            _viewModel?.LoginCommand?.Execute(null);
        }
    }
}
