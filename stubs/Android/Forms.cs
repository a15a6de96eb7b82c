// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and LoadApplication do the platform's
// part headlessly on the one UI thread (Android.OS.Looper): platform services, device info, ticker,
// system resources, the modal stack, IsPlatformEnabled on pages that appear, pending alerts and
// prompts, Shell content creation, and registration of the app's renderers, effects and
// dependencies. Nothing is drawn: renderers and effects are registered, not created.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static string[] Flags { get; private set; } = new string[0];

        /// <summary>Alerts, prompts and action sheets that wait for the user, oldest first.</summary>
        public static readonly List<object> PendingDialogs = new List<object>();

        /// <summary>Raised while the app's main page is still on screen, just before another replaces it.</summary>
        public static event Action<Page> MainPageReplacing;

        internal static void OnMainPageReplacing(Page page) => MainPageReplacing?.Invoke(page);

        public static void SetFlags(params string[] flags) => Flags = flags;

        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            var looper = Looper.MainLooper ?? Looper.Prepare();
            SynchronizationContext.SetSynchronizationContext(looper);
            Device.PlatformServices = new HeadlessPlatformServices(looper);
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Flags);
            Ticker.SetDefault(new HeadlessTicker());
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });

            if (!IsInitialized)
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(PendingDialogs, Page.AlertSignalName, (page, args) => PendingDialogs.Add(args));
                MessagingCenter.Subscribe<Page, PromptArguments>(PendingDialogs, Page.PromptSignalName, (page, args) => PendingDialogs.Add(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(PendingDialogs, Page.ActionSheetSignalName, (page, args) => PendingDialogs.Add(args));
            }
            IsInitialized = true;
        }

        /// <summary>The platform's part when a page becomes visible.</summary>
        internal static void ShowPage(Page page)
        {
            if (page == null) return;
            page.IsPlatformEnabled = true;
            if (page is Shell shell)
            {
                shell.PropertyChanged -= Shell_PropertyChanged;
                shell.PropertyChanged += Shell_PropertyChanged;
                CreateShellContent(shell);
            }
            page.SendAppearing();
        }

        private static void Shell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Shell.CurrentItemProperty.PropertyName || e.PropertyName == nameof(Shell.CurrentState))
            {
                CreateShellContent((Shell)sender);
            }
        }

        /// <summary>The renderer's part: the current ShellContent's page is created when it is shown.</summary>
        private static void CreateShellContent(Shell shell)
        {
            var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (content != null)
            {
                ((IShellContentController)content).GetOrCreateContent();
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        public Application Application { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState) { }

        protected void LoadApplication(Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.NavigationProxy.Inner = new HeadlessNavigation(application);
            application.PageAppearing += (sender, page) => page.IsPlatformEnabled = true;
            application.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage) || application.MainPage == null) return;
                Forms.OnMainPageReplacing(application.MainPage);
                application.MainPage.SendDisappearing();
            };
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) Forms.ShowPage(application.MainPage);
            };
            application.SendStart();
            Forms.ShowPage(application.MainPage);
        }

        /// <summary>Back leaves the app when nothing in it takes the press.</summary>
        public override void OnBackPressed()
        {
            if (Application?.MainPage?.SendBackButtonPressed() == true) return;
            base.OnBackPressed();
        }

        /// <summary>The phone hands a new intent to the running activity (e.g. a tapped notification).</summary>
        public void DeliverNewIntent(global::Android.Content.Intent intent) => OnNewIntent(intent);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;

        /// <summary>What the platform does when the renderer is given its element.</summary>
        public void SetElement(TView element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        /// <summary>
        /// Empty in this stub, where the Forms renderer's version raises the ElementChanged event.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(global::Android.Content.Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null && e.NewElement != null)
            {
                // Only the native view is made; the Forms renderer also sets the web view's
                // clients and loads the element's source.
                SetNativeControl(new global::Android.Webkit.WebView());
            }
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.View, global::Android.Views.View>
    {
    }

    internal class HeadlessNavigation : INavigation
    {
        private readonly Application App;
        private readonly List<Page> Modals = new List<Page>();

        public HeadlessNavigation(Application app) { App = app; }

        public IReadOnlyList<Page> ModalStack => Modals;
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            (Modals.LastOrDefault() ?? App.MainPage)?.SendDisappearing();
            Modals.Add(page);
            if (page.Parent == null) page.Parent = App;
            Forms.ShowPage(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = Modals.Last();
            Modals.RemoveAt(Modals.Count - 1);
            page.SendDisappearing();
            (Modals.LastOrDefault() ?? App.MainPage)?.SendAppearing();
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before) => throw new InvalidOperationException("The application has no navigation stack of its own.");
        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated) => throw new InvalidOperationException("The application has no navigation stack of its own.");
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => Task.CompletedTask;
        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => throw new InvalidOperationException("The application has no navigation stack of its own.");
        public void RemovePage(Page page) => throw new InvalidOperationException("The application has no navigation stack of its own.");
    }

    internal class HeadlessPlatformServices : IPlatformServices
    {
        private readonly Looper Looper;
        private static readonly HttpClient Http = new HttpClient();

        public HeadlessPlatformServices(Looper looper) { Looper = looper; }

        public bool IsInvokeRequired => !Looper.IsCurrentThread;
        /// <summary>
        /// Always light, where Forms on Android follows the system's dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Looper.Post(action);
        public Ticker CreateTicker() => new HeadlessTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Fixed sizes that ignore the element type and useOldSizes, which Forms on Android uses to
        /// pick the size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Large: return 22;
                default: return 18;
            }
        }

        /// <summary>
        /// Every name gives Color.Default, where Forms on Android looks the name up among the
        /// platform's colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStorage();

        /// <summary>
        /// Only prints the address; Forms on Android starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => global::Android.StandIn.Phone.Show("open " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback()) Looper.PostDelayed(Tick, interval);
            }
            Looper.PostDelayed(Tick, interval);
        }

        public void QuitApplication() => global::Android.StandIn.Phone.Show("app quit");

        /// <summary>No layout engine: every view asks for one line of a phone's width.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(Math.Min(widthConstraint, 360), 20));
    }

    internal class HeadlessStorage : IIsolatedStorageFile
    {
        /// <summary>
        /// Files live under the machine's temporary folder rather than the app's private storage.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "CloudShowManagerStandIn", "isolated");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    internal class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed 1080 by 2400 pixel phone at scale 3, where Android reports the device's real
        /// screen.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 2400);
        public override Size ScaledScreenSize => new Size(360, 800);
        public override double ScalingFactor => 3;
    }

    /// <summary>No display refresh: with the system ticker off, animations finish at once.</summary>
    internal class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void DisableTimer() { }
        protected override void EnableTimer() { }
    }

    internal class HeadlessSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, where Forms on Android fills it with system styles such as the
        /// title and body text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
