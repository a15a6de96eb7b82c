using GalriRix;
using System;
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
            // The push is not awaited, so the popup may still be opening when this returns.
            PopupNavigation.Instance.PushAsync(dialog);
            return dialog;
        }

        private readonly ContentPage PageOwner;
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
                // Popping only when the stack is not empty avoids an error if the popup has
                // already gone; it removes the top popup, whichever one that is.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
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
