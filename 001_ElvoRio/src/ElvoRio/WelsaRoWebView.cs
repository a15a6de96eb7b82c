/*
 * Extends the Xamarin.Forms WebView with settings and events that are linked to outside code by
 * public delegate fields and relay methods. Each property reads through a getter delegate and
 * writes through a setter delegate; while a delegate is null, reads return a fixed default and
 * writes are ignored. The WebView_*_DONOTUSE methods raise the matching public events, so outside
 * code reports page loads, anchor clicks, console messages and SSL errors through them and
 * subscribers receive them. Cleanup_DONOTUSE clears every delegate, after which all properties
 * fall back to their defaults. SetWebViewIsDisposed only raises the IsDisposed flag and logs it;
 * it does not clear delegates or events.
 */
using Xamarin.Forms;

namespace ElvoRio
{
    public class WelsaRoWebView : WebView
    {
        #region Locals

        /// <summary>
        /// Setter delegates assigned from outside; while null, writes to the matching property do
        /// nothing.
        /// </summary>
        public BFDelegates.DelegateInt  SetScaleFactorDelegate_DONOTUSE          = null;
        public BFDelegates.DelegateBool SetIsAllowingAnchorNavigationDelegate_DONOTUSE = null;
        public BFDelegates.DelegateBool SetIsIgnoringSSLErrorsDelegate_DONOTUSE        = null;
        public BFDelegates.DelegateBool SetIsInputLockedDelegate_DONOTUSE              = null;

        /// <summary>
        /// Getter delegates; while null, ScaleFactor reads 100, AllowAnchorNavigation reads true,
        /// and IgnoreSSLErrors and InputLocked read false.
        /// </summary>
        public BFDelegates.DelegateEmpty_RetInt  GetScaleFactorDelegate_DONOTUSE          = null;
        public BFDelegates.DelegateEmpty_RetBool GetIsAllowingAnchorNavigationDelegate_DONOTUSE = null;
        public BFDelegates.DelegateEmpty_RetBool GetIsIgnoringSSLErrorsDelegate_DONOTUSE        = null;
        public BFDelegates.DelegateEmpty_RetBool GetIsInputLockedDelegate_DONOTUSE              = null;

        /// <summary>
        /// These three are only stored and cleared in this class; no property or method here calls
        /// them.
        /// </summary>
        public BFDelegates.DelegateEmpty SleepDelegate       = null;
        public BFDelegates.DelegateEmpty ResumeDelegate      = null;
        public BFDelegates.DelegateEmpty ClickMiddleDelegate = null;

        /// <summary>
        /// Set only by SetWebViewIsDisposed and never reset to false here.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Properties

        public int ScaleFactor
        {
            // With no getter assigned, 100 is returned even after a value was written, since the
            // write went nowhere.
            get => (GetScaleFactorDelegate_DONOTUSE == null) ? 100 : GetScaleFactorDelegate_DONOTUSE();
            set => SetScaleFactorDelegate_DONOTUSE?.Invoke(value);
        }

        public bool AllowAnchorNavigation
        {
            get => (GetIsAllowingAnchorNavigationDelegate_DONOTUSE == null) ? true : GetIsAllowingAnchorNavigationDelegate_DONOTUSE();
            set => SetIsAllowingAnchorNavigationDelegate_DONOTUSE?.Invoke(value);
        }

        public bool IgnoreSSLErrors
        {
            get => (GetIsIgnoringSSLErrorsDelegate_DONOTUSE == null) ? false : GetIsIgnoringSSLErrorsDelegate_DONOTUSE();
            set => SetIsIgnoringSSLErrorsDelegate_DONOTUSE?.Invoke(value);
        }

        public bool InputLocked
        {
            get => (GetIsInputLockedDelegate_DONOTUSE == null) ? false : GetIsInputLockedDelegate_DONOTUSE();
            set => SetIsInputLockedDelegate_DONOTUSE?.Invoke(value);
        }

        /////////////////////////////////////////////////////////////////

        #endregion
        #region Event Subscription

        public event BFDelegates.DelegateString AnchorClicked;
        /// <summary>
        /// Raised only through the matching WebView_*_DONOTUSE relay methods below.
        /// </summary>
        public event BFDelegates.DelegateString JavascriptConsoleMessageReceived;
        public event BFDelegates.DelegateEmpty  SSLError;
        public event BFDelegates.DelegateEmpty  ContentFrameReinit;
        public event PageLoadStartedDelegate    PageLoadStarted;
        public event PageLoadFinishedDelegate   PageLoadFinished;
        public event PageLoadErrorDelegate      PageLoadError;

        public delegate void PageLoadStartedDelegate(string url);
        public delegate void PageLoadFinishedDelegate(string url);
        public delegate void PageLoadErrorDelegate(string error);

        /////////////////////////////////////////////////////////////////

        #endregion
        #region WebView Routing

        public void SetWebViewIsDisposed()
        {
            // Only sets the flag; the delegates and event subscribers stay in place until
            // Cleanup_DONOTUSE runs.
            WelsaRo.WriteLogLineInfoTHREADSAFE("WebView:SetWebViewIsDisposed");
            IsDisposed = true;
        }

        /// <summary>
        /// Nulls all eleven delegate fields but leaves the events and IsDisposed untouched.
        /// </summary>
        public void Cleanup_DONOTUSE()
        {
            WelsaRo.WriteLogLineInfoTHREADSAFE("WebView:Cleanup start.");

            SetScaleFactorDelegate_DONOTUSE          = null;
            SetIsAllowingAnchorNavigationDelegate_DONOTUSE = null;
            SetIsIgnoringSSLErrorsDelegate_DONOTUSE        = null;
            SetIsInputLockedDelegate_DONOTUSE              = null;

            GetScaleFactorDelegate_DONOTUSE          = null;
            GetIsAllowingAnchorNavigationDelegate_DONOTUSE = null;
            GetIsIgnoringSSLErrorsDelegate_DONOTUSE        = null;
            GetIsInputLockedDelegate_DONOTUSE              = null;

            SleepDelegate       = null;
            ResumeDelegate      = null;
            ClickMiddleDelegate = null;

            WelsaRo.WriteLogLineInfoTHREADSAFE("WebView:Cleanup done.");
        }

        /// <summary>
        /// Each relay forwards its argument to the event's subscribers; with none, the
        /// null-conditional call does nothing.
        /// </summary>
        public void WebView_AnchorClicked_DONOTUSE(string url)
        {
            AnchorClicked?.Invoke(url);
        }

        public void WebView_JavascriptConsoleMessageReceived_DONOTUSE(string message)
        {
            JavascriptConsoleMessageReceived?.Invoke(message);
        }

        public void WebView_SSLError_DONOTUSE()
        {
            SSLError?.Invoke();
        }

        public void WebView_ContentFrameReinit_DONOTUSE()
        {
            ContentFrameReinit?.Invoke();
        }

        public void WebView_PageLoadStarted_DONOTUSE(string url)
        {
            PageLoadStarted?.Invoke(url);
        }

        public void WebView_PageLoadFinished_DONOTUSE(string url)
        {
            PageLoadFinished?.Invoke(url);
        }

        public void WebView_PageLoadError_DONOTUSE(string error)
        {
            PageLoadError?.Invoke(error);
        }

        /////////////////////////////////////////////////////////////////

        #endregion
    }
}
