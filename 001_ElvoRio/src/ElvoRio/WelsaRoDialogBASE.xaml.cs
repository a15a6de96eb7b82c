using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Converters.TypeConverters;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class WelsaRoDialogBASE : PopupPage
    {
        public delegate WelsaRoDialogBASE CreateDialogDelegate();
        /// <summary>
        /// Runs on the main thread because pushing popups and toggling IsEnabled touch the UI;
        /// pageOwner may be null, then no page is disabled.
        /// </summary>
        public static async Task<WelsaRoDialogResult> CreateAndWaitForDialogAsync(Xamarin.Forms.ContentPage pageOwner, CreateDialogDelegate methodcreateDialog)
        {
            return await Xamarin.Forms.Device.InvokeOnMainThreadAsync<WelsaRoDialogResult>(async () =>
            {
                try
                {
                    if (pageOwner != null)
                    {
                        pageOwner.IsEnabled = false;
                    }
                    // Create the dialog with the specified parameters and show the dialog.
                    WelsaRoDialogBASE dialog = methodcreateDialog();

                    // The dialog must be pushed before awaiting its task, otherwise nothing could
                    // ever complete it.
                    await PopupNavigation.Instance.PushAsync(dialog, true);
                    // Wait for the dialog to return a result.
                    WelsaRoDialogResult result = await dialog.TaskCompletion.Task;
                    // Remove the dialog.
                    if (PopupNavigation.Instance.PopupStack.Contains(dialog))
                    {
                        // Skipped when the popup was already closed by the user, so no other
                        // popup is removed in its place.
                        await PopupNavigation.Instance.RemovePageAsync(dialog, true);
                    }
                    return result;
                }
                finally
                {
                    // Re-enabled in finally so the owner page is never left disabled if creation,
                    // push or pop throws.
                    if (pageOwner != null)
                    {
                        pageOwner.IsEnabled = true;
                    }
                }
            });
        }
        // The TaskCompletionSource used to wait for the result of the dialog.
        // Ensures that if a result is required, a result is returned or Cancel is returned if this dialog is popped without a result specified at the time.
        private readonly TaskCompletionSource<WelsaRoDialogResult> TaskCompletion = new TaskCompletionSource<WelsaRoDialogResult>();
        protected WelsaRoDialogBASE()
        {
            InitializeComponent();
        }
        bool IsTaskComplete = false;
        /// <summary>
        /// Callable only once per dialog; a second call throws because SetResult rejects a
        /// completed task.
        /// </summary>
        protected void SetTaskComplete(WelsaRoDialogResult result)
        {
            IsTaskComplete = true;
            this.TaskCompletion.SetResult(result);
        }
        protected override void OnDisappearingAnimationEnd()
        {
            try
            {
                base.OnDisappearingAnimationEnd();
                // Closing without an answer reports Cancel (false), so the awaiting caller never
                // hangs.
                if (!IsTaskComplete)
                {
                    SetTaskComplete(new WelsaRoDialogResult(false, ""));
                }
            }
            catch (Exception ex)
            {
                WelsaRo.WriteLogLineErrorTHREADSAFE("WelsaRoDialogBASE:OnDisappearingAnimationEnd", ex);
            }
        }
        protected void OnEscapePressed()
        {
            try
            {
                // Not guarded by IsTaskComplete, so after a result it throws and the error is
                // handled here.
                SetTaskComplete(new WelsaRoDialogResult(false, ""));
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("OnEscapePressed failed.", ex);
            }
        }
    }
}
