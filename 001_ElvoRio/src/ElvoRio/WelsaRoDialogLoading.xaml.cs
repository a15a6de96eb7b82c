using GalriRix;
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoRio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelsaRoDialogLoading : WelsaRoDialogBASE, IDisposable
    {
        /// <summary>
        /// The caller owns the result and must dispose it to close the popup and unlock the owner
        /// page.
        /// </summary>
        public static IDisposable ShowLoading(ContentPage pageOwner, string title)
        {
            var dialog = new WelsaRoDialogLoading(pageOwner, title);
            // The push is not awaited, so the popup may still be opening when this returns;
            // Dispose waits for it.
            dialog.Pushing = PopupNavigation.Instance.PushAsync(dialog);
            return dialog;
        }

        private readonly ContentPage PageOwner;
        private Task Pushing = Task.CompletedTask;
        private WelsaRoDialogLoading(ContentPage pageOwner, string title)
        {
            InitializeComponent();

            lblTitle.Text = title;

            PageOwner = pageOwner;
            if (PageOwner != null)
            {
                PageOwner.IsEnabled = false;
            }
        }
        protected override void OnAppearingAnimationEnd()
        {
            base.OnAppearingAnimationEnd();
            lblTitle.Focus();
        }

        /// <summary>
        /// This is async void, so callers cannot await it; the owner is re-enabled only after the
        /// pop finishes.
        /// </summary>
        public async void Dispose()
        {
            try
            {
                OnDisappearingAnimationEnd();
                await Pushing;
                // Removing only this popup, and only while it is shown, avoids an error if it has
                // already gone and leaves any popup beneath it open.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
                if (PageOwner != null)
                {
                    PageOwner.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                WelsaRo.HandleErrorTHREADSAFE("Failed to call WelsaRoDialogLoading:Dispose.", ex);
            }
        }
    }
}
