// Stand-in for Android.Webkit: the members the WebView renderer calls. There is no browser
// engine here; a page load is reported to the client as started and finished.
using System;

namespace Android.Webkit
{
    public enum HitTestResult { Unknown = 0, AnchorType = 1, ImageAnchorType = 6, SrcAnchorType = 7, SrcImageAnchorType = 8 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public class WebSettings : Java.Lang.Object
    {
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 13; Headless Phone) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Mobile Safari/537.36";
    }

    public class WebView : Views.View
    {
        public class HitTestResult : Java.Lang.Object
        {
            public Android.Webkit.HitTestResult Type { get; set; }
        }

        public WebSettings Settings { get; } = new WebSettings();
        public int InitialScale { get; private set; }
        public bool IsPaused { get; private set; }
        public WebViewClient Client { get; private set; }
        public WebChromeClient ChromeClient { get; private set; }
        public Java.Lang.Object JavascriptInterface { get; private set; }

        public void SetInitialScale(int scaleInPercent) => InitialScale = scaleInPercent;
        public void OnPause() => IsPaused = true;
        public void OnResume() => IsPaused = false;
        /// <summary>
        /// Always Unknown here, while Android reports what lies under the last touch.
        /// </summary>
        public HitTestResult GetHitTestResult() => new HitTestResult { Type = Android.Webkit.HitTestResult.Unknown };
        public void SetWebViewClient(WebViewClient client) => Client = client;
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        /// <summary>
        /// Keeps only the last object and ignores the name; Android exposes each object to page
        /// scripts under its name.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => JavascriptInterface = obj;

        /// <summary>
        /// Both callbacks run at once on the calling thread, while Android loads the page
        /// asynchronously.
        /// </summary>
        public void LoadUrl(string url)
        {
            Client?.OnPageStarted(this, url, null);
            Client?.OnPageFinished(this, url);
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Net.Http.SslError error) => handler?.Cancel();
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
    }

    public class ConsoleMessage : Java.Lang.Object
    {
        public enum MessageLevel { Debug, Error, Log, Tip, Warning }

        private readonly string Text;
        private readonly int Line;
        private readonly MessageLevel Level;

        public ConsoleMessage(string message, string sourceId, int lineNumber, MessageLevel level)
        {
            Text = message;
            Line = lineNumber;
            Level = level;
        }

        public MessageLevel InvokeMessageLevel() => Level;
        public int LineNumber() => Line;
        public string Message() => Text;
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public bool? Proceeded { get; private set; }
        public void Proceed() => Proceeded = true;
        public void Cancel() => Proceeded = false;
    }
}
