// The stand-in phone: the device's part and nothing more. It creates the app's [Application] class,
// then its [Activity(MainLauncher = true)], as Android reads the manifest, runs the UI thread,
// prints the screen as text, and turns typed commands into touches and system events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Activity = Android.App.Activity;
using Switch = Xamarin.Forms.Switch;
using Android.Content;
using Android.OS;
using Firebase.Messaging;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using XApplication = Xamarin.Forms.Application;

namespace AndroidHost
{
    public class Host
    {
        public const string Help = "commands: tap <text>, type <entry> <text>, enter <entry>, toggle <switch>, pick <picker> <item>, answer <text>, cancel, pull, back, flyout, push <key=value> ..., open, token, boot, sleep, resume, wait <seconds>, quit";

        private readonly Action<string> Output;
        private Looper Looper;
        private Activity Activity;
        private Assembly AppAssembly;
        private FirebaseMessagingService MessagingService;
        private bool Sleeping;
        private string LastScreen = "";
        private static int HttpInFlight;
        private static IDisposable HttpListenerSubscription;

        public bool HasQuit { get; private set; }

        /// <summary>Whether busy thread-pool threads count as unsettled work (not when the phone shares a process with others).</summary>
        public bool WatchThreadPool { get; set; } = true;

        public Host(Action<string> output)
        {
            Output = output ?? (line => { });
        }

        // ----------------------------------------------------------------- start

        public void Launch()
        {
            HttpListenerSubscription = HttpListenerSubscription ?? DiagnosticListener.AllListeners.Subscribe(new HttpCounter());
            Looper = Looper.Prepare();
            global::Android.StandIn.Phone.Show = line => Output(line);
            global::Android.StandIn.Phone.Tray.Clear();
            Context.ServiceStarting = intent => CreateService(intent.Component);

            AppAssembly = Assembly.Load("CloudShowManager.Droid");
            var applicationType = AppAssembly.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>(false) != null);
            var activityType = AppAssembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);

            Activator.CreateInstance(applicationType, IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Activity = (Activity)Activator.CreateInstance(activityType);
            Activity.Intent = new Intent("android.intent.action.MAIN");
            while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync(false);
            Forms.PendingDialogs.Clear();
            // While the app starts, each page it shows is printed before the next replaces it.
            var launching = true;
            Forms.MainPageReplacing += page => { if (launching) PrintScreen(); };
            // OnCreate is protected, as on Android, where only the system calls it.
            var onCreate = typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic);
            // OnCreate gets a null bundle, as on a fresh Android launch, but OnStart and OnResume,
            // which Android calls next, are never called here.
            Looper.Post(() => onCreate.Invoke(Activity, new object[] { null }));
            Looper.RunOnce(TimeSpan.Zero);
            PrintScreen();
            Settle();
            launching = false;
            if (Screen() != LastScreen) PrintScreen();
        }

        private object CreateService(Type type)
        {
            var service = Activator.CreateInstance(type);
            if (service is FirebaseMessagingService messaging) MessagingService = messaging;
            return service;
        }

        private FirebaseMessagingService Messaging => MessagingService ?? (FirebaseMessagingService)CreateService(
            AppAssembly.GetTypes().Single(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && t.GetCustomAttribute<ServiceAttribute>() != null));

        // ----------------------------------------------------------------- the UI thread

        /// <summary>Runs the UI thread until the app has settled: no request in flight and nothing to do for a moment.</summary>
        public void Settle(int maxSeconds = 60)
        {
            var deadline = DateTime.UtcNow.AddSeconds(maxSeconds);
            while (DateTime.UtcNow < deadline)
            {
                Looper.RunOnce(TimeSpan.FromMilliseconds(10));
                if (Volatile.Read(ref HttpInFlight) == 0 && (!WatchThreadPool || BusyPoolThreads() == 0) && DateTime.UtcNow - Looper.LastActivityUtc > TimeSpan.FromMilliseconds(400)) break;
            }
        }

        private static int BusyPoolThreads()
        {
            ThreadPool.GetAvailableThreads(out var workers, out var ports);
            ThreadPool.GetMaxThreads(out var maxWorkers, out var maxPorts);
            return maxWorkers - workers + maxPorts - ports;
        }

        /// <summary>Runs the UI thread while no command comes; prints the screen when it changes by itself.</summary>
        public void RunIdle()
        {
            if (Looper.RunOnce(TimeSpan.FromMilliseconds(10)))
            {
                Settle();
                if (Screen() != LastScreen) PrintScreen();
            }
        }

        public void Wait(double seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until) Looper.RunOnce(TimeSpan.FromMilliseconds(10));
            Settle();
        }

        private sealed class HttpCounter : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, (name, a, b) => true);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref HttpInFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref HttpInFlight);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        // ----------------------------------------------------------------- commands

        /// <summary>Runs one typed command on the UI thread, lets the app settle and prints the screen.</summary>
        public string Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return LastScreen;
            var space = line.IndexOf(' ');
            var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string error = null;
            if (verb == "wait")
            {
                if (double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds) && seconds >= 0) Wait(seconds);
                else error = "wait needs a number of seconds";
            }
            else
            {
                Looper.Post(() => error = Run(verb, rest));
            }
            Settle();
            if (error != null) Output(error);
            if (verb == "quit") return LastScreen;
            PrintScreen();
            return LastScreen;
        }

        private string Run(string verb, string rest)
        {
            switch (verb)
            {
                case "tap": return Tap(rest);
                case "type": return Type(rest, false);
                case "enter": return Type(rest, true);
                case "toggle": return Toggle(rest);
                case "pick": return Pick(rest);
                case "answer": return Answer(rest, true);
                case "cancel": return Answer(null, false);
                case "pull": return Pull();
                case "back":
                    if (XApplication.Current.MainPage is Shell open && open.FlyoutIsPresented) open.FlyoutIsPresented = false;
                    else Activity.OnBackPressed();
                    return null;
                case "flyout":
                    if (!(XApplication.Current.MainPage is Shell shell)) return "no flyout on this screen";
                    shell.FlyoutIsPresented = true;
                    return null;
                case "push": return Push(rest);
                case "open": return Open();
                case "token":
                    Firebase.Iid.FirebaseInstanceId.TokenGeneration++;
                    // OnNewToken runs on the UI thread here, because Execute posts every command
                    // to the looper; Firebase calls it on a background thread.
                    Messaging.OnNewToken(Firebase.Iid.FirebaseInstanceId.Instance.GetToken("", "FCM"));
                    return null;
                case "boot": return Boot();
                case "sleep":
                    Sleeping = true;
                    // Only the Forms sleep hook runs; the activity's OnPause and OnStop, through
                    // which Android reports going to the background, are not called, and resume
                    // likewise skips OnStart and OnResume.
                    XApplication.Current.SendSleep();
                    return null;
                case "resume":
                    Sleeping = false;
                    XApplication.Current.SendResume();
                    return null;
                case "quit":
                    HasQuit = true;
                    return null;
                default:
                    return "unknown command: " + verb + Environment.NewLine + Help;
            }
        }

        private string Tap(string text)
        {
            var target = Find(Tappables(), text);
            if (target == null) return "nothing to tap called \"" + text + "\"";
            target.Value.Value();
            return null;
        }

        private string Type(string rest, bool enter)
        {
            var entries = Entries();
            foreach (var (name, entry) in entries.OrderByDescending(e => e.Name.Length))
            {
                if (rest.Equals(name, StringComparison.OrdinalIgnoreCase) || rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                {
                    if (enter)
                    {
                        if (entry is Entry e) e.SendCompleted();
                        return null;
                    }
                    entry.Text = rest.Length > name.Length ? rest.Substring(name.Length + 1) : "";
                    return null;
                }
            }
            return "no entry called \"" + rest + "\"";
        }

        private string Toggle(string name)
        {
            var sw = Views().OfType<Switch>().FirstOrDefault(s => Matches(s.StyleId, name) || Matches(LabelBeside(s), name));
            if (sw == null) return "no switch called \"" + name + "\"";
            sw.IsToggled = !sw.IsToggled;
            return null;
        }

        private string Pick(string rest)
        {
            foreach (var picker in Views(includeHidden: true).OfType<Picker>())
            {
                foreach (var name in new[] { picker.StyleId, picker.Title }.Where(n => !string.IsNullOrEmpty(n)))
                {
                    if (!rest.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase)) continue;
                    var item = rest.Substring(name.Length + 1).Trim();
                    var items = PickerItems(picker);
                    var index = items.FindIndex(i => i.Equals(item, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return "no item \"" + item + "\" in " + name;
                    picker.SelectedIndex = index;
                    return null;
                }
            }
            return "no picker for \"" + rest + "\"";
        }

        private string Answer(string text, bool ok)
        {
            var dialog = Forms.PendingDialogs.FirstOrDefault();
            if (dialog is PromptArguments prompt)
            {
                Forms.PendingDialogs.Remove(prompt);
                prompt.SetResult(ok ? text : null);
                return null;
            }
            if (dialog is AlertArguments alert && !ok)
            {
                Forms.PendingDialogs.Remove(alert);
                alert.SetResult(false);
                return null;
            }
            if (dialog is ActionSheetArguments sheet && !ok)
            {
                Forms.PendingDialogs.Remove(sheet);
                sheet.SetResult(sheet.Cancel);
                return null;
            }
            if (!ok && PopupNavigation.Instance.PopupStack.Count > 0)
            {
                var cancel = Find(Tappables(), "Cancel");
                if (cancel != null)
                {
                    cancel.Value.Value();
                    return null;
                }
            }
            return ok ? "no prompt is asking" : "nothing to cancel";
        }

        private string Pull()
        {
            var list = Views().OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled);
            if (list == null) return "nothing to pull on this screen";
            list.IsRefreshing = true;
            ((IListViewController)list).SendRefreshing();
            return null;
        }

        private string Push(string rest)
        {
            var pairs = new Dictionary<string, string>();
            foreach (var part in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                if (eq <= 0) return "push takes key=value pairs";
                pairs[part.Substring(0, eq)] = part.Substring(eq + 1).Replace('_', ' ');
            }
            pairs.TryGetValue("Title", out var title);
            pairs.TryGetValue("Body", out var body);
            var data = pairs.Where(p => p.Key != "Title" && p.Key != "Body").ToDictionary(p => p.Key, p => p.Value);
            var notification = title != null || body != null ? new RemoteMessage.Notification(title, body) : null;
            if (Sleeping && notification != null)
            {
                // In the background Firebase shows the notification itself; its data rides on the
                // launcher intent.
                var intent = new Intent(Activity, Activity.GetType());
                foreach (var pair in data) intent.PutExtra(pair.Key, pair.Value);
                global::Android.StandIn.Phone.Tray.Add(intent);
                global::Android.StandIn.Phone.Show("notification " + title + ": " + body);
                return null;
            }
            // OnMessageReceived runs on the UI thread here, because Execute posts every command to
            // the looper; Firebase calls it on a background thread.
            Messaging.OnMessageReceived(new RemoteMessage(notification, data));
            return null;
        }

        private string Open()
        {
            var tray = global::Android.StandIn.Phone.Tray;
            if (tray.Count == 0) return "the tray is empty";
            var intent = tray[tray.Count - 1];
            tray.RemoveAt(tray.Count - 1);
            if (intent == null) return null;
            if (Sleeping)
            {
                Sleeping = false;
                XApplication.Current.SendResume();
            }
            ((FormsAppCompatActivity)Activity).DeliverNewIntent(intent);
            return null;
        }

        private string Boot()
        {
            var receivers = AppAssembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(Intent.ActionBootCompleted))).ToList();
            foreach (var type in receivers)
            {
                ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(global::Android.App.Application.Context, new Intent(Intent.ActionBootCompleted));
            }
            return receivers.Count == 0 ? "no receiver for BOOT_COMPLETED" : null;
        }

        // ----------------------------------------------------------------- what is on the screen

        private static Page TopPage()
        {
            var app = XApplication.Current;
            if (PopupNavigation.Instance.PopupStack.Count > 0) return PopupNavigation.Instance.PopupStack.Last();
            var modal = app.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) return modal;
            if (app.MainPage is Shell shell) return shell.CurrentPage ?? shell;
            return app.MainPage;
        }

        private static Shell FlyoutShell => PopupNavigation.Instance.PopupStack.Count == 0 && XApplication.Current.MainPage is Shell shell && shell.FlyoutIsPresented ? shell : null;

        private IEnumerable<Element> Roots()
        {
            var page = TopPage();
            if (FlyoutShell != null) yield return ((IShellController)FlyoutShell).FlyoutHeader;
            if (page != null) yield return page;
        }

        private IEnumerable<Element> Views(bool includeHidden = false)
        {
            var all = new List<Element>();
            foreach (var root in Roots()) Collect(root, all, includeHidden);
            return all;
        }

        private static void Collect(Element element, List<Element> all, bool includeHidden)
        {
            if (element == null) return;
            if (!includeHidden && element is VisualElement ve && !ve.IsVisible) return;
            all.Add(element);
            switch (element)
            {
                case ContentPage page: Collect(page.Content, all, includeHidden); break;
                case ScrollView scroll: Collect(scroll.Content, all, includeHidden); break;
                case ContentView content: Collect(content.Content, all, includeHidden); break;
                case Layout<View> layout: foreach (var child in layout.Children) Collect(child, all, includeHidden); break;
                case ListView list:
                    foreach (var (cell, _, _) in Cells(list)) if (cell is ViewCell vc) Collect(vc.View, all, includeHidden);
                    break;
            }
        }

        private static IEnumerable<(Cell Cell, int Group, int Row)> Cells(ListView list)
        {
            var items = (ITemplatedItemsList<Cell>)list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null) yield return (group.HeaderContent, g, -1);
                    for (int r = 0; r < group.Count; r++) yield return (group[r], g, r);
                }
            }
            else
            {
                for (int r = 0; r < items.Count; r++) yield return (items[r], -1, r);
            }
        }

        private List<(string Name, InputView Entry)> Entries()
        {
            var result = new List<(string, InputView)>();
            foreach (var view in Views().OfType<InputView>())
            {
                if (!string.IsNullOrEmpty(view.StyleId)) result.Add((view.StyleId, view));
                if (!string.IsNullOrEmpty(view.Placeholder)) result.Add((view.Placeholder, view));
            }
            return result;
        }

        private List<KeyValuePair<string, Action>> Tappables()
        {
            var result = new List<KeyValuePair<string, Action>>();
            void Add(string name, Action action)
            {
                if (!string.IsNullOrWhiteSpace(name)) result.Add(new KeyValuePair<string, Action>(name.Trim(), action));
            }

            var dialog = Forms.PendingDialogs.FirstOrDefault();
            if (dialog != null)
            {
                // A system dialog takes every touch until it is answered.
                switch (dialog)
                {
                    case AlertArguments alert:
                        Add(alert.Accept, () => { Forms.PendingDialogs.Remove(alert); alert.SetResult(true); });
                        Add(alert.Cancel, () => { Forms.PendingDialogs.Remove(alert); alert.SetResult(false); });
                        break;
                    case PromptArguments prompt:
                        Add(prompt.Accept, () => { Forms.PendingDialogs.Remove(prompt); prompt.SetResult(""); });
                        Add(prompt.Cancel, () => { Forms.PendingDialogs.Remove(prompt); prompt.SetResult(null); });
                        break;
                    case ActionSheetArguments sheet:
                        foreach (var button in (sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null))
                            Add(button, () => { Forms.PendingDialogs.Remove(sheet); sheet.SetResult(button); });
                        break;
                }
                return result;
            }

            var shell = FlyoutShell;
            if (shell != null)
            {
                foreach (var element in FlyoutElements(shell))
                {
                    var target = element;
                    Add(FlyoutTitle(target), () =>
                    {
                        shell.FlyoutIsPresented = false;
                        if (target is MenuItem menu) ((IMenuItemController)menu).Activate();
                        else ((IShellController)shell).OnFlyoutItemSelected(target);
                    });
                }
            }

            var page = TopPage();
            foreach (var item in page?.ToolbarItems ?? new List<ToolbarItem>())
            {
                var target = item;
                Add(item.Text, () => ((IMenuItemController)target).Activate());
            }

            foreach (var element in Views())
            {
                switch (element)
                {
                    case Button button:
                        if (button.IsEnabled) Add(button.Text, () => ((IButtonController)button).SendClicked());
                        Add(button.StyleId, () => { if (button.IsEnabled) ((IButtonController)button).SendClicked(); });
                        break;
                    case ImageButton imageButton:
                        Add(imageButton.StyleId ?? SourceName(imageButton.Source), () => ((IButtonController)imageButton).SendClicked());
                        break;
                    case ListView list:
                        foreach (var (cell, group, row) in Cells(list))
                        {
                            var text = CellText(cell);
                            if (row < 0)
                            {
                                var header = cell is ViewCell vc ? vc.View : null;
                                Add(text, () => TapGestures(header));
                            }
                            else
                            {
                                var c = cell;
                                Add(text, () => { if (group < 0) list.NotifyRowTapped(row, c); else list.NotifyRowTapped(group, row, c); });
                            }
                        }
                        break;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        Add(view.StyleId, () => TapGestures(view));
                        Add(FirstText(view), () => TapGestures(view));
                        break;
                }
            }
            return result;
        }

        private static bool TapGestures(View view)
        {
            var tapped = false;
            for (Element e = view; e != null && !(e is Page) && !(e is ListView); e = e.Parent)
            {
                if (e is View v)
                {
                    foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>())
                    {
                        tap.SendTapped(v);
                        tapped = true;
                    }
                    if (tapped) break;
                }
            }
            if (view is Layout<View> layout && !tapped)
            {
                foreach (var child in layout.Children)
                {
                    foreach (var tap in child.GestureRecognizers.OfType<TapGestureRecognizer>())
                    {
                        tap.SendTapped(child);
                        tapped = true;
                    }
                }
            }
            return tapped;
        }

        private static KeyValuePair<string, Action>? Find(List<KeyValuePair<string, Action>> targets, string text)
        {
            foreach (var target in targets)
                if (target.Key.Equals(text, StringComparison.OrdinalIgnoreCase)) return target;
            var starts = targets.Where(t => t.Key.StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
            if (starts.Count > 0 && starts.Select(s => s.Key).Distinct(StringComparer.OrdinalIgnoreCase).Count() == 1) return starts[0];
            return null;
        }

        private static bool Matches(string name, string text) => !string.IsNullOrEmpty(name) && name.Equals(text, StringComparison.OrdinalIgnoreCase);

        private static string LabelBeside(View view) => (view.Parent as Layout<View>)?.Children.OfType<Label>().FirstOrDefault()?.Text;

        private static string FirstText(Element element)
        {
            var all = new List<Element>();
            Collect(element, all, false);
            return all.OfType<Label>().Select(l => l.Text).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t));
        }

        private static List<Element> FlyoutElements(Shell shell) =>
            ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).ToList();

        private static string FlyoutTitle(Element element) => element is MenuItem m ? m.Text : (element as BaseShellItem)?.Title;

        private static List<string> PickerItems(Picker picker)
        {
            if (picker.ItemsSource == null) return picker.Items.ToList();
            return picker.ItemsSource.Cast<object>().Select(item => picker.ItemDisplayBinding == null ? item?.ToString() : DisplayOf(picker, item)).ToList();
        }

        private static string DisplayOf(Picker picker, object item)
        {
            var probe = new Label { BindingContext = item };
            probe.SetBinding(Label.TextProperty, picker.ItemDisplayBinding);
            return probe.Text;
        }

        // ----------------------------------------------------------------- printing

        public string Screen()
        {
            var sb = new StringBuilder();
            var page = TopPage();
            if (page == null) return "(no page)";
            var titleView = page is Shell || page is Rg.Plugins.Popup.Pages.PopupPage ? null : Shell.GetTitleView(page);
            var title = titleView != null ? FirstText(titleView) : page.Title;
            sb.AppendLine("==== " + (string.IsNullOrEmpty(title) ? page.GetType().Name : title) + " ====");
            if (page.ToolbarItems.Count > 0) sb.AppendLine("toolbar: " + string.Join(" | ", page.ToolbarItems.Select(t => t.Text)));

            var shell = FlyoutShell;
            if (shell != null)
            {
                sb.AppendLine("---- flyout ----");
                Print(((IShellController)shell).FlyoutHeader, sb, "  ");
                foreach (var element in FlyoutElements(shell)) sb.AppendLine("  > " + FlyoutTitle(element));
                sb.AppendLine("----------------");
            }
            Print(page, sb, "");

            foreach (var dialog in Forms.PendingDialogs)
            {
                switch (dialog)
                {
                    case AlertArguments alert:
                        sb.AppendLine("[alert] " + alert.Title + ": " + alert.Message + " " + Buttons(alert.Accept, alert.Cancel));
                        break;
                    case PromptArguments prompt:
                        sb.AppendLine("[prompt] " + prompt.Title + ": " + prompt.Message + " " + Buttons(prompt.Accept, prompt.Cancel));
                        break;
                    case ActionSheetArguments sheet:
                        sb.AppendLine("[choose] " + sheet.Title + " " + Buttons((sheet.Buttons ?? new string[0]).Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray()));
                        break;
                }
            }
            return sb.ToString().TrimEnd();
        }

        private static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => !string.IsNullOrEmpty(b)).Select(b => "[" + b + "]"));

        public void PrintScreen()
        {
            LastScreen = Screen();
            Output(LastScreen);
        }

        private static void Print(Element element, StringBuilder sb, string indent)
        {
            if (element == null) return;
            if (element is VisualElement ve && !ve.IsVisible) return;
            switch (element)
            {
                case GalriRix.BFSettingsLabel setting:
                    sb.AppendLine(indent + setting.Title + ": " + setting.Detail + (string.IsNullOrEmpty(setting.IconName) ? "" : " (" + setting.IconName + "48)"));
                    return;
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text)) sb.AppendLine(indent + text);
                    return;
                case InputView input:
                    var name = !string.IsNullOrEmpty(input.StyleId) ? input.StyleId : input.Placeholder;
                    var value = input is Entry entry && entry.IsPassword ? new string('*', (input.Text ?? "").Length) : input.Text;
                    sb.AppendLine(indent + "[" + name + "] = " + value);
                    return;
                case Button button:
                    sb.AppendLine(indent + "(" + button.Text + ")" + (button.IsEnabled ? "" : " [disabled]"));
                    return;
                case ImageButton imageButton:
                    sb.AppendLine(indent + "(image button " + SourceName(imageButton.Source) + ")");
                    return;
                case Switch sw:
                    sb.AppendLine(indent + "[" + (sw.StyleId ?? "switch") + "] " + (sw.IsToggled ? "on" : "off"));
                    return;
                case Picker picker:
                    var items = PickerItems(picker).Select((item, i) => i == picker.SelectedIndex ? "*" + item + "*" : item);
                    sb.AppendLine(indent + "[" + (picker.StyleId ?? picker.Title) + ": " + string.Join(" | ", items) + "]");
                    return;
                case Image image:
                    var source = SourceName(image.Source);
                    if (source != null) sb.AppendLine(indent + "(image " + source + ")");
                    return;
                case ListView list:
                    foreach (var (cell, _, row) in Cells(list))
                    {
                        if (row < 0) sb.AppendLine(indent + "## " + CellText(cell) + CellImages(cell));
                        else sb.AppendLine(indent + "- " + CellText(cell) + CellImages(cell));
                    }
                    if (list.IsRefreshing) sb.AppendLine(indent + "(refreshing)");
                    return;
                case ContentPage page: Print(page.Content, sb, indent); return;
                case ScrollView scroll: Print(scroll.Content, sb, indent); return;
                case ContentView content: Print(content.Content, sb, indent); return;
                case Layout<View> layout:
                    foreach (var child in layout.Children) Print(child, sb, indent);
                    return;
            }
        }

        private static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell text: return text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " (" + text.Detail + ")");
                case ViewCell view:
                    var all = new List<Element>();
                    Collect(view.View, all, false);
                    return string.Join(" | ", all.OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrWhiteSpace(t)));
                default: return cell?.ToString();
            }
        }

        private static string CellImages(Cell cell)
        {
            if (!(cell is ViewCell view)) return "";
            var all = new List<Element>();
            Collect(view.View, all, false);
            var names = all.OfType<Image>().Select(i => SourceName(i.Source)).Where(n => n != null).ToList();
            return names.Count == 0 ? "" : " (" + string.Join(", ", names) + ")";
        }

        /// <summary>The string a delegate captured (the resource name of ImageSource.FromResource).</summary>
        private static string CapturedString(Delegate method, int depth)
        {
            var target = method?.Target;
            if (target == null || depth == 0) return null;
            foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = field.GetValue(target);
                if (value is string text) return text;
                if (value is Delegate inner && CapturedString(inner, depth - 1) is string found) return found;
            }
            return null;
        }

        /// <summary>The image's name: its file or URI, or the embedded resource it streams.</summary>
        private static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case null: return null;
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case StreamImageSource stream:
                    var resource = CapturedString(stream.Stream, 3);
                    if (resource == null) return "stream";
                    var name = resource.Replace("CloudShowManager.Resources.", "");
                    return name.EndsWith(".png") ? name.Substring(0, name.Length - 4) : name;
                default: return source.ToString();
            }
        }
    }
}
