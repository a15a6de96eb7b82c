/*
 * Shows a modal dialog with a picker over a list of strings and returns the chosen string.
 * ShowDialogAsync passes a null owner and a factory to CreateAndWaitForDialogAsync and returns the
 * resulting WelsaRoDialogResult unchanged. The constructor fills the picker and picks a starting
 * item. OK completes with IsOK true and the trimmed selection, and Cancel completes with false and
 * an empty Value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelsaRoDialogSelect : WelsaRoDialogBASE
    {
        public static async Task<WelsaRoDialogResult> ShowDialogAsync(string title, string text, int entryWidth, List<string> items, string defaultItem)
        {
            return await CreateAndWaitForDialogAsync(null, delegate () { return new WelsaRoDialogSelect(title, text, entryWidth, items, defaultItem); });
        }

        //#######################################################################################################

        private WelsaRoDialogSelect(string title, string text, int entryWidth, List<string> items, string defaultItem)
        {
            InitializeComponent();

            lblTitle.Text = title;
            lblText.Text = text;
            pkValue.WidthRequest = entryWidth;
            pkValue.ItemsSource = items;
            if (items.Count > 0)
            {
                // Index 0 is a fallback selection, kept when no item matches defaultItem; with an
                // empty list nothing is selected.
                pkValue.SelectedIndex = 0;
            }
            // The first item for which EndsWithOrdinalIgnoreCase(defaultItem) holds replaces the
            // fallback; the break means later matches are ignored.
            foreach (string item in items)
            {
                if (item.EndsWithOrdinalIgnoreCase(defaultItem))
                {
                    pkValue.SelectedItem = item;
                    break;
                }
            }
        }

        //#######################################################################################################

        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();

            pkValue.Focus();
        }
        
        //#######################################################################################################

        private async void btnOK_Clicked(object sender, EventArgs e)
        {
            try
            {
                string value = BFConvert.ToStringTrim(pkValue.SelectedItem);
                // An empty trimmed selection shows an error alert and leaves the dialog open,
                // since SetTaskComplete is not called.
                if (value.Length == 0)
                {
                    await WelsaRoDialogAlert.ShowDialogErrorAsync("Please select an item and try again.");
                }
                else
                {
                    SetTaskComplete(new WelsaRoDialogResult(true, value));
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including ones from the awaited alert, are reported here with a
                // toast and an AppCenter error instead of escaping the async void handler.
                WelsaRo.HandleErrorTHREADSAFE("Failed to call btnOK.", ex, WelsaRoEnums.WelsaRoToastModeEnum.ShowToast, WelsaRoEnums.WelsaRoSubmitToAppCenterModeEnum.SubmitToAppCenterAsError);
            }
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cancel ignores the picker and always completes with false and an empty Value.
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
