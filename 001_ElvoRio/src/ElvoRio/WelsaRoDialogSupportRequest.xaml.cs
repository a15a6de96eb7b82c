/*
 * Shows a support-request form and completes with a result when the user either sends a request or
 * cancels. ShowDialogAsync builds the dialog through the base class helper and awaits it. After
 * the opening animation, saved name and email settings fill the form. The OK handler validates the
 * fields, adds app and device details to the message, posts the form while a loading indicator
 * shows, confirms, then completes with success. If any step throws, the shared error handler gets
 * the exception and SetTaskComplete is not reached.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using GalriRix;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ElvoRio.BFPublicEnums;
using static ElvoRio.WelsaRoEnums;
using static GalriRix.GalriRixSettings;

namespace ElvoRio;

/// <summary>
/// Call ShowDialogAsync to show the dialog.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class WelsaRoDialogSupportRequest : WelsaRoDialogBASE
{
    #region "PUBLIC SHOW METHODS"

    /// <summary>
    /// Opens the dialog and awaits for it to close.
    /// </summary>
    public static async Task<WelsaRoDialogResult> ShowDialogAsync()
    {
        return await CreateAndWaitForDialogAsync(null, delegate { return new WelsaRoDialogSupportRequest(); });
    }

    #endregion

    #region "CONSTRUCTOR"

    /// <summary>
    /// Inialize the dialog.
    /// </summary>
    private WelsaRoDialogSupportRequest()
    {
        InitializeComponent();

        lblTitle.Text = "Submit Support Request";
        lblText.Text = "Your support request will be answered as soon as possible, usually within 1 business day.";
    }

    /// <summary>
    /// The saved alias and email load only after the opening animation ends, each defaulting to an
    /// empty string, and focus then moves to the name field.
    /// </summary>
    protected override async void OnAppearingAnimationEnd()
    {
        base.OnAppearingAnimationEnd();

        txtName.Text = await ReadSettingAsync(SettingKeyEnum.APILogin_UserAlias, "");
        txtEmailAddress.Text = await ReadSettingAsync(SettingKeyEnum.APILogin_UserEmailAddress, "");

        txtName.Focus();
    }
    #endregion

    #region "INTERNAL CONTROLS"

    private async void btnOK_Clicked(System.Object _sender, EventArgs _e)
    {
        try
        {
            // Checks run in the order name, email, message. The first failure shows one error and
            // returns without completing, so the user can correct the field and press OK again.
            if (txtName.TextStringTrimmed().Length == 0)
            {
                await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a name and try again.");
                return;
            }

            if (!txtEmailAddress.TextStringTrimmed().CheckEmailAddress())
            {
                await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a valid email address and try again.");
                return;
            }

            if (txtMessage.TextStringTrimmed().Length == 0)
            {
                await WelsaRoDialogAlert.ShowDialogErrorAsync("Please enter a message and try again.");
                return;
            }

            // The body is the trimmed message, a blank line, then version and device lines, so
            // each request carries its environment.
            StringBuilder message = new();
            message.AppendLine(txtMessage.TextStringTrimmed());
            message.AppendLine();
            message.AppendLine("App Version: " + VersionTracking.CurrentVersion);
            message.AppendLine("Device Manufacturer: " + DeviceInfo.Manufacturer);
            message.AppendLine("Device Model: " + DeviceInfo.Model);
            message.AppendLine("Device Name: " + DeviceInfo.Name);
            message.AppendLine("Device Platform: " + DeviceInfo.Platform.ToString());
            message.AppendLine("Device OS Version: " + DeviceInfo.VersionString);

            // Ending the using block disposes the loading handle, including when the upload
            // throws.
            using (WelsaRoDialogLoading.ShowLoading(this, "Submitting support request..."))
            {
                NameValueCollection post = new();
                post.Add("ProductID", 131.ToStringInvariant());
                post.Add("Name", txtName.TextStringTrimmed());
                post.Add("EmailAddress", txtEmailAddress.TextStringTrimmed());
                post.Add("Subject", BFProducts.GetProductNameDisplay(BFProductID.CloudShowManager) + " Support");
                // Only the message is HTML encoded, so characters such as < and & arrive as
                // entities; the name and email go as typed.
                post.Add("Message", HttpUtility.HtmlEncode(message.ToStringTrimmed()).Trim());

                using (BFWebClient webClient = new(BFProductID.CloudShowManager, Encoding.UTF8))
                {
                    await webClient.UploadValuesTaskAsync(new Uri("https://www.vendor-support.example/Data/SupportRequest/"), "POST", post);
                }
            }

            await WelsaRoDialogAlert.ShowDialogAsync("Support Request", "Support request sent successfully.");

            // Success is reported only after the confirmation alert has been closed.
            SetTaskComplete(new WelsaRoDialogResult(true, ""));
        }
        catch (Exception err)
        {
            WelsaRo.HandleErrorTHREADSAFE("Failed to call btnOK.", err);
        }
    }

    private void btnCancel_Clicked(System.Object _sender, EventArgs _e)
    {
        try
        {
            // Cancel completes with false at once, with no validation or network call.
            SetTaskComplete(new WelsaRoDialogResult(false, ""));
        }
        catch (Exception err)
        {
            WelsaRo.HandleErrorTHREADSAFE("Failed to call btnCancel.", err);
        }
    }

    #endregion
}
