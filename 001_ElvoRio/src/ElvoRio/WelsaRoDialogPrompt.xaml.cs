/*
 * Shows a modal yes/no prompt and returns which of its two buttons was pressed. ShowDialogAsync
 * hands CreateAndWaitForDialogAsync a factory that builds the page, awaits it, and reduces the
 * returned WelsaRoDialogResult to its IsOK flag. Each button handler passes a result to
 * SetTaskComplete on the base class: OK with true, Cancel with false, and both with an empty
 * Value.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelsaRoDialogPrompt : WelsaRoDialogBASE
    {
        public static async Task<bool> ShowDialogAsync(ContentPage pageOwner, string title, string text, string textOK = "OK", string textCancel = "Cancel")
        {
            return (await CreateAndWaitForDialogAsync(pageOwner, delegate () { return new WelsaRoDialogPrompt(title, text, textOK, textCancel); })).IsOK;
        }

        //#######################################################################################################

        private WelsaRoDialogPrompt(string title, string text, string textOK, string textCancel)
        {
            // The XAML controls exist only after this call, so the label and button texts are set
            // after it.
            InitializeComponent();

            lblTitle.Text = title;
            lblText.Text = text;
            btnOK.Text = textOK;
            btnCancel.Text = textCancel;
        }

        //#######################################################################################################

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();

            // This runs once the base appearing animation has finished, so OK holds focus by
            // default.
            btnOK.Focus();
        }

        //#######################################################################################################

        private void btnOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTaskComplete(new WelsaRoDialogResult(true, ""));
            }
            catch (Exception ex)
            {
                // Errors are not rethrown from the event handler; they are reported with a toast
                // and sent as an AppCenter error.
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnOK.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            }
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTaskComplete(new WelsaRoDialogResult(false, ""));
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnCancel.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            }
        }

        //#######################################################################################################
    }
}
