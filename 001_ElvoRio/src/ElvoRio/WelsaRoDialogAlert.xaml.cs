/*
 * Shows a modal alert popup with a trimmed title and text, and completes through the base class's
 * create-and-wait helper once the user taps OK or the popup closes.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelsaRoDialogAlert : WelsaRoDialogBASE
    {
        public static async Task ShowDialogErrorAsync(string text)
        {
            await ShowDialogAsync("Error", text);
        }
        /// <summary>
        /// Passing a null owner means no page is disabled while the alert is open; the returned
        /// result is discarded, so callers only await dismissal.
        /// </summary>
        public static async Task ShowDialogAsync(string title, string text)
        {
            // Wait for the dialog to return a result.
            await WelsaRoDialogBASE.CreateAndWaitForDialogAsync(null, delegate
            {
                // Create the dialog with the specified parameters.
                return new WelsaRoDialogAlert(title, text);
            });
        }
        private WelsaRoDialogAlert(string title, string text)
        {
            InitializeComponent();
            this.lblTitle.Text = BFConvert.ToStringTrim(title);
            this.lblText.Text = BFConvert.ToStringTrim(text);
        }
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
            // Focus moves to OK only after the base appearing animation has run.
            this.btnOK.Focus();
        }
        void btnOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                // True marks OK; closing the popup any other way yields false from the base class.
                base.SetTaskComplete(new WelsaRoDialogResult(true, ""));
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnOK.", ex);
            }
        }
    }
}
