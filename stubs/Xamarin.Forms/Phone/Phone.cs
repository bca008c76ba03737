// Stand-in for Xamarin.Forms (not served here): the phone, the stand-in device that runs the app on its main thread,
// shows the current page as text and performs the user's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Phone
{
    public partial class PhoneException : InvalidOperationException
    {
        public PhoneException(string message) : base(message)
        {
        }
    }

    public sealed partial class Phone
    {
        static readonly List<string> Notices = new List<string>();
        readonly List<Exception> _errors = new List<Exception>();

        Phone(Application app)
        {
            App = app;
        }

        public static Phone Current { get; private set; }

        public Application App { get; }

        // How long the main thread must stay quiet (no work, no HTTP request in flight) to count as idle.
        public TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(250);

        // The longest a command waits for the app to become idle.
        public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(15);

        // Exceptions the app let escape on its main thread (on a device, crashes).
        public IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (_errors)
                    return _errors.ToList();
            }
        }

        // A line the phone shows once on its next screen (a toast, an opened link...).
        public static void Notice(string text)
        {
            lock (Notices)
                Notices.Add(text);
            MainThreadDispatcher.NoteActivity();
        }

        // Runs the app: calls its OnStart on the main thread and waits until it is idle.
        public static Phone Start(Application app)
        {
            if (app == null)
                throw new ArgumentNullException(nameof(app));
            Current?.Stop();
            var phone = new Phone(app);
            Current = phone;
            Application.Current = app;
            HttpTracker.Install();
            MainThreadDispatcher.UnhandledException += phone.OnUnhandled;
            phone.Run(app.SendStart);
            return phone;
        }

        // As the OS does: creates the app on the main thread, then runs it.
        public static Phone Start(Func<Application> createApp)
        {
            Current?.Stop();
            HttpTracker.Install();
            return Start(MainThreadDispatcher.Invoke(createApp));
        }

        void OnUnhandled(Exception e)
        {
            lock (_errors)
                _errors.Add(e);
            Notice("app error: " + e.GetType().Name + ": " + e.Message);
        }

        // Ends the app and clears what it left behind (routes, messages, popups, dialogs, the main thread).
        public void Stop()
        {
            MainThreadDispatcher.UnhandledException -= OnUnhandled;
            MainThreadDispatcher.Stop();
            if (Application.Current == App)
                Application.Current = null;
            Routing.Reset();
            MessagingCenter.Reset();
            PopupHost.Reset();
            PhoneDialog.Reset();
            lock (Notices)
                Notices.Clear();
            if (Current == this)
                Current = null;
        }

        // Runs code on the main thread, then waits until the app is idle.
        public void Run(Action action)
        {
            MainThreadDispatcher.Invoke(action);
            WaitIdle();
        }

        public T Run<T>(Func<T> func)
        {
            var result = MainThreadDispatcher.Invoke(func);
            WaitIdle();
            return result;
        }

        // Waits until the main thread has had no work for QuietPeriod and no HTTP request is in flight (at most MaxWait).
        public bool WaitIdle()
        {
            var deadline = DateTime.UtcNow + MaxWait;
            while (DateTime.UtcNow < deadline)
            {
                if (HttpTracker.InFlight == 0 && HttpTracker.QuietFor(QuietPeriod) && MainThreadDispatcher.IsIdle(QuietPeriod))
                    return true;
                Thread.Sleep(15);
            }
            return false;
        }

        // Lets real time pass (timers fire), then waits until idle.
        public void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            WaitIdle();
        }

        // The page on top: a popup, else a modal page, else the Shell's or NavigationPage's current page.
        public Page CurrentPage => MainThreadDispatcher.Invoke(() => ScreenRoot());

        internal Page ScreenRoot()
        {
            var popup = PopupHost.TopOpaque;
            if (popup != null)
                return popup;
            return App.VisiblePageChain().LastOrDefault();
        }

        public string Screen() => MainThreadDispatcher.Invoke(() => new ScreenRenderer(this).Render(true));

        // Runs one typed command, waits until the app is idle and returns the screen. Errors come back as a "! ..." line.
        public string Do(string command)
        {
            string error = null;
            try
            {
                Execute(command);
            }
            catch (PhoneException e)
            {
                error = e.Message;
            }
            var screen = Screen();
            return error == null ? screen : "! " + error + Environment.NewLine + screen;
        }

        void Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0)
                return;
            var space = line.IndexOf(' ');
            var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "tap":
                    Tap(arg);
                    break;
                case "type":
                    TypeCommand(arg);
                    break;
                case "pick":
                    Pick(arg);
                    break;
                case "toggle":
                    Toggle(arg);
                    break;
                case "back":
                    Back();
                    break;
                case "answer":
                    Answer(arg);
                    break;
                case "tab":
                    SelectTab(arg);
                    break;
                case "swipe":
                    var parts = arg.Split(' ');
                    Swipe(string.Join(" ", parts.Take(parts.Length - 1)), parts.Last());
                    break;
                case "refresh":
                    Refresh(arg);
                    break;
                case "drag":
                    var words = arg.Split(' ');
                    if (words.Length < 2 || !int.TryParse(words.Last(), out var position))
                        throw new PhoneException("drag needs an item and the position to drop it at, e.g. drag Bob 1");
                    Drag(string.Join(" ", words.Take(words.Length - 1)), position);
                    break;
                case "outside":
                    TapOutside();
                    break;
                case "wait":
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                        throw new PhoneException("wait needs a number of seconds");
                    Wait(seconds);
                    break;
                case "screen":
                    WaitIdle();
                    break;
                case "open":
                    if (!Uri.TryCreate(arg, UriKind.Absolute, out var uri))
                        throw new PhoneException("open needs a full link, e.g. https://host/path");
                    OpenUri(uri);
                    break;
                default:
                    throw new PhoneException("unknown command: " + verb + " (commands: tap, type, pick, toggle, back, answer, tab, swipe, refresh, drag, outside, wait, screen, open, quit)");
            }
        }

        // Reads commands (one a line) and prints the screen after each, until "quit" or the end of the input.
        public void RunConsole(TextReader input, TextWriter output)
        {
            output.WriteLine(Screen());
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
                    break;
                if (line.Trim().Length == 0)
                    continue;
                output.WriteLine("> " + line.Trim());
                output.WriteLine(Do(line));
            }
        }

        T OnMain<T>(Func<T> func)
        {
            try
            {
                return MainThreadDispatcher.Invoke(func);
            }
            finally
            {
                WaitIdle();
            }
        }

        void OnMain(Action action) => OnMain<object>(() =>
        {
            action();
            return null;
        });

        // Taps the element showing this text or having this x:Name: runs its command, Clicked or Tapped, or selects a list item.
        public void Tap(string target) => OnMain(() =>
        {
            var dialog = PhoneDialog.Current;
            if (dialog != null)
                throw new PhoneException($"a dialog is open: answer it first ({string.Join(", ", dialog.Choices)})");
            var entry = new ScreenRenderer(this).Find(target, e => true);
            Interaction.Tap(entry);
        });

        // Types text into an Entry or SearchBar found by x:Name or placeholder; fires TextChanged and Completed.
        public void Type(string target, string text) => OnMain(() =>
        {
            var entry = new ScreenRenderer(this).Find(target, e => e.Element is InputView);
            Interaction.Type((InputView)entry.Element, text);
        });

        void TypeCommand(string arg)
        {
            var words = arg.Split(' ');
            var renderer = OnMain(() => new ScreenRenderer(this));
            for (var n = words.Length; n >= 1; n--)
            {
                var target = string.Join(" ", words.Take(n));
                if (MainThreadDispatcher.Invoke(() => renderer.TryFind(target, e => e.Element is InputView) != null))
                {
                    Type(target, string.Join(" ", words.Skip(n)));
                    return;
                }
            }
            throw new PhoneException("no text field matches: " + arg);
        }

        // Picks an item (by its text, or its 1-based number) in a Picker or a list on screen; "picker-name item" names the picker.
        public void Pick(string item) => OnMain(() => Interaction.Pick(new ScreenRenderer(this), item));

        public void Toggle(string target) => OnMain(() =>
        {
            var entry = new ScreenRenderer(this).Find(target, e => e.Element is Switch || e.Element is CheckBox || e.Element is RadioButton);
            Interaction.Toggle(entry.Element);
        });

        public void Swipe(string target, string direction) => OnMain(() =>
        {
            if (!Enum.TryParse<SwipeDirection>(direction, true, out var dir))
                throw new PhoneException("swipe direction must be left, right, up or down");
            var entry = new ScreenRenderer(this).Find(target, e => true);
            Interaction.Swipe(entry, dir);
        });

        // Holds a list item and drops it at a position (1 = first) of its list.
        public void Drag(string target, int position) => OnMain(() =>
        {
            var entry = new ScreenRenderer(this).Find(target, e => e.Host is IItemsDragHost);
            try
            {
                ((IItemsDragHost)entry.Host).DragItem(entry.Item, position - 1);
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentException)
            {
                throw new PhoneException(e.Message);
            }
        });

        public void Refresh(string target) => OnMain(() =>
        {
            var entry = new ScreenRenderer(this).Find(target, e => e.Element is ListView || e.Element is RefreshView);
            if (entry.Element is ListView list)
                list.BeginRefresh();
            else
                ((RefreshView)entry.Element).SendRefreshing();
        });

        // The system back button.
        public void Back() => OnMain(() =>
        {
            var dialog = PhoneDialog.Current;
            if (dialog != null)
            {
                dialog.Answer(dialog.Kind == PhoneDialogKind.Prompt ? dialog.Cancel : dialog.Cancel ?? dialog.Choices.Last());
                return;
            }
            var popup = PopupHost.TopOpaque;
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupHost.PopRequested(popup);
                return;
            }
            var modal = App.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (modal.SendBackButtonPressed())
                    return;
                if (modal is NavigationPage nav && nav.CurrentPage != nav.RootPage)
                    nav.PopAsync();
                else
                    App.PopModal();
                return;
            }
            var main = App.MainPage;
            if (main == null || main.SendBackButtonPressed())
                return;
            if (main is NavigationPage navigation && navigation.CurrentPage != navigation.RootPage)
            {
                if (!navigation.CurrentPage.SendBackButtonPressed())
                    navigation.PopAsync();
            }
        });

        // Taps outside the top popup.
        public void TapOutside() => OnMain(() =>
        {
            var popup = PopupHost.TopOpaque ?? throw new PhoneException("no popup is open");
            PopupHost.BackgroundClicked(popup);
        });

        // Presses a dialog button, or enters a prompt's text.
        public void Answer(string answer) => OnMain(() =>
        {
            var dialog = PhoneDialog.Current ?? throw new PhoneException("no dialog is open");
            try
            {
                dialog.Answer(answer);
            }
            catch (ArgumentException e)
            {
                throw new PhoneException(e.Message);
            }
        });

        public void SelectTab(string title) => OnMain(() =>
        {
            var shell = App.MainPage as Shell ?? throw new PhoneException("the app has no tabs");
            var tabs = new ScreenRenderer(this).Entries.Where(e => e.Kind == EntryKind.Tab).ToList();
            if (tabs.Count == 0)
                throw new PhoneException("no tab bar is showing");
            var tab = tabs.FirstOrDefault(t => string.Equals(t.MatchText, title, StringComparison.OrdinalIgnoreCase))
                ?? throw new PhoneException("no tab named " + title + " (tabs: " + string.Join(", ", tabs.Select(t => t.MatchText)) + ")");
            shell.SelectTab(tab.MatchText);
        });

        // The OS hands the app a link (an app link or a notification's link).
        public void OpenUri(Uri uri) => OnMain(() => App.SendAppLinkRequestReceived(uri));

        internal static List<string> TakeNotices()
        {
            lock (Notices)
            {
                var list = Notices.ToList();
                Notices.Clear();
                return list;
            }
        }
    }

    // Counts HttpClient requests in flight through the runtime's "HttpHandlerDiagnosticListener".
    internal static class HttpTracker
    {
        static int _inFlight;
        static long _lastChange = DateTime.UtcNow.Ticks;
        static bool _installed;

        public static int InFlight => Volatile.Read(ref _inFlight);

        public static bool QuietFor(TimeSpan period) => DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastChange) >= period.Ticks;

        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            var listenerType = Type.GetType("System.Diagnostics.DiagnosticListener, System.Diagnostics.DiagnosticSource");
            var all = listenerType?.GetProperty("AllListeners")?.GetValue(null);
            var subscribe = all?.GetType().GetMethods().FirstOrDefault(m => m.Name == "Subscribe" && m.GetParameters().Length == 1);
            subscribe?.Invoke(all, new object[] { new ListenerObserver() });
        }

        sealed class ListenerObserver : IObserver<object>
        {
            public void OnNext(object listener)
            {
                var name = listener.GetType().GetProperty("Name")?.GetValue(listener) as string;
                if (name != "HttpHandlerDiagnosticListener")
                    return;
                var subscribe = listener.GetType().GetMethods().FirstOrDefault(m => m.Name == "Subscribe" && m.GetParameters().Length == 1
                    && m.GetParameters()[0].ParameterType == typeof(IObserver<KeyValuePair<string, object>>));
                subscribe?.Invoke(listener, new object[] { new EventObserver() });
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }

        sealed class EventObserver : IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref _inFlight);
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref _inFlight);
                else
                    return;
                Interlocked.Exchange(ref _lastChange, DateTime.UtcNow.Ticks);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
