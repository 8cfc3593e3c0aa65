// Stand-in for the phone's Xamarin.Forms platform (what Forms.Init installs, showing the application
// that the activity loads, the navigation renderers' page lifecycle): one UI thread, the platform services,
// pages' Appearing/Disappearing, the user's input lines and the screen. Tests use it directly.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static partial class Platform
    {
        private static readonly object Gate = new object();
        private static readonly List<string> printed = new List<string>();
        private static List<Page> shownPages = new List<Page>();
        private static IReadOnlyList<ScreenLine> lastScreen = Array.Empty<ScreenLine>();
        private static int answersWaiting;
        private static int closed;
        private static Application started;

        /// <summary>The UI thread (null before Init).</summary>
        public static UiLoop Loop { get; private set; }

        /// <summary>
        /// The assemblies Device.GetAssemblies returns first (searched for [assembly: Dependency] and
        /// the like), before the rest of the program's; lock it to change it, or use AddAssemblies.
        /// </summary>
        public static List<Assembly> Assemblies { get; } = new List<Assembly>();

        /// <summary>Adds assemblies to what Device.GetAssemblies returns (before DependencyService's first use).</summary>
        public static void AddAssemblies(params Assembly[] assemblies)
        {
            lock (Assemblies)
                foreach (var assembly in assemblies)
                    if (!Assemblies.Contains(assembly))
                        Assemblies.Add(assembly);
        }

        /// <summary>The user's input lines: commands, and the answers that dialogs read (one queue).</summary>
        public static BlockingCollection<string> Input { get; } = new BlockingCollection<string>();

        /// <summary>
        /// How long a dialog waits for its answer line before it gets none (null); null waits until
        /// input ends. 30 s by default, so that a test that queued no answer does not hang.
        /// </summary>
        public static TimeSpan? AnswerTimeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>Whether answers taken by dialogs are printed ("> y"), as when input is piped.</summary>
        public static bool Echo { get; set; }

        /// <summary>Where printed lines go (besides the log that TakePrinted reads).</summary>
        public static Action<string> Output { get; set; } = Console.WriteLine;

        /// <summary>Raised once when the app ends itself (FinishAffinity, Quit, back on the first page).</summary>
        public static event Action Closed;

        public static bool IsClosed => Volatile.Read(ref closed) == 1;

        /// <summary>
        /// Installs the Forms platform once: the device's culture, the UI thread, Device.PlatformServices,
        /// Device.Info, the system resources, the phone idiom, and the device hooks (print, answers).
        /// </summary>
        public static void Init()
        {
            lock (Gate)
            {
                if (Loop != null)
                    return;
                // As Xamarin.Android does, the program runs in the device's locale.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(Java.Util.Locale.Default.ToLanguageTag());
                var loop = new UiLoop();
                loop.Unhandled = ex =>
                {
                    Print($"[unhandled] {ex.GetType().Name}: {ex.Message}");
                    Console.Error.WriteLine(ex);
                };
                loop.AfterEachItem = UpdateShownPages;
                Device.PlatformServices = new PhonePlatformServices(loop);
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
                AddAssemblies(typeof(Element).Assembly, typeof(Xamarin.Forms.Xaml.XamlParseException).Assembly);
                StandIn.Device.Print = Print;
                StandIn.Device.ReadAnswer = NextAnswer;
                HttpWatcher.Install();
                Loop = loop;
            }
        }

        /// <summary>
        /// Shows the application that the activity loaded (LoadApplication) as the platform does:
        /// it becomes the current application, its MainPage is shown and it gets OnStart.
        /// </summary>
        private static void Load(Application application)
        {
            started = application;
            Application.Current = application;
            application.SendStart();
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        /// <summary>Runs the function on the UI thread and returns what it returns.</summary>
        public static T Run<T>(Func<T> function)
        {
            Init();
            T result = default;
            Loop.Send(_ => result = function(), null);
            return result;
        }

        /// <summary>Runs the async function on the UI thread (its awaits come back there).</summary>
        public static Task InvokeAsync(Func<Task> function) => InvokeAsync(async () => { await function(); return true; });

        /// <summary>Runs the async function on the UI thread and gives its result.</summary>
        public static Task<T> InvokeAsync<T>(Func<Task<T>> function)
        {
            Init();
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Loop.Post(async _ =>
            {
                try { result.SetResult(await function()); }
                catch (Exception ex) { result.SetException(ex); }
            }, null);
            return result.Task;
        }

        /// <summary>
        /// Waits until the phone is idle: the UI thread has had no work for <paramref name="quiet"/>
        /// (default 1.5 s; clock ticks do not count) and no HTTP request or async void method is under
        /// way (those are waited for at most <paramref name="max"/>, default 20 s, a busy UI thread
        /// twice that). A dialog waiting for its answer is waited for. False when a limit was reached.
        /// </summary>
        public static bool WaitIdle(TimeSpan? quiet = null, TimeSpan? max = null)
        {
            Init();
            var quietFor = quiet ?? TimeSpan.FromSeconds(1.5);
            var limit = max ?? TimeSpan.FromSeconds(20);
            var waited = Stopwatch.StartNew();
            while (true)
            {
                if (Volatile.Read(ref answersWaiting) == 0)
                {
                    bool loopQuiet = Loop.QuietFor >= quietFor;
                    if (loopQuiet && HttpWatcher.InFlight == 0 && Loop.AsyncOperations == 0)
                        return true;
                    // Work that never ends (an await that never returns, a busy loop) is waited
                    // for only so long.
                    if ((loopQuiet && waited.Elapsed >= limit) || waited.Elapsed >= limit + limit)
                        return false;
                }
                Thread.Sleep(25);
            }
        }

        /// <summary>The page on top as the user sees it (modal first, then into navigation and tabs).</summary>
        public static Page TopPage => Run(() => VisiblePages().LastOrDefault());

        /// <summary>Builds the screen (on the UI thread) and returns its lines as printed, header first.</summary>
        public static IReadOnlyList<string> ScreenLines()
        {
            var screen = Run(() => Screen.Build(Application.Current));
            lastScreen = screen.Lines;
            return screen.Text;
        }

        /// <summary>The lines of the screen built last, with their elements (what tap/type/pick numbers refer to).</summary>
        public static IReadOnlyList<ScreenLine> LastScreen => lastScreen;

        /// <summary>Waits until idle, then builds the screen and returns its lines.</summary>
        public static IReadOnlyList<string> Show()
        {
            WaitIdle();
            return ScreenLines();
        }

        /// <summary>Waits until idle and prints the screen.</summary>
        public static void PrintScreen()
        {
            foreach (var line in Show())
                Print(line);
        }

        /// <summary>
        /// Carries out one command as the user would (tap N, type N text, pick N index, back, gps LAT LON,
        /// show); numbers refer to the screen built last. Returns false for quit.
        /// </summary>
        public static bool Execute(string command) => Commands.Execute(command, () => lastScreen);

        /// <summary>Executes a command, waits until idle, and returns the screen's lines after it.</summary>
        public static IReadOnlyList<string> Do(string command)
        {
            if (lastScreen.Count == 0)
                Show();
            Execute(command);
            return Show();
        }

        /// <summary>Prints a line of what the device shows (and keeps it for TakePrinted).</summary>
        public static void Print(string line)
        {
            lock (printed)
            {
                printed.Add(line);
                Output?.Invoke(line);
            }
        }

        /// <summary>The lines printed since the last call.</summary>
        public static IReadOnlyList<string> TakePrinted()
        {
            lock (printed)
            {
                var lines = printed.ToList();
                printed.Clear();
                return lines;
            }
        }

        /// <summary>The next input line for a dialog (confirm, prompt, action sheet, fingerprint).</summary>
        public static string NextAnswer()
        {
            Interlocked.Increment(ref answersWaiting);
            try
            {
                string line;
                try
                {
                    if (!Input.TryTake(out line, AnswerTimeout ?? Timeout.InfiniteTimeSpan))
                        line = null;
                }
                catch (InvalidOperationException)
                {
                    line = null; // input has ended
                }
                if (Echo && line != null)
                    Print("> " + line);
                return line;
            }
            finally
            {
                Interlocked.Decrement(ref answersWaiting);
            }
        }

        /// <summary>The app ends (Activity.FinishAffinity, Application.Quit, back on the first page).</summary>
        public static void CloseApp()
        {
            if (Interlocked.Exchange(ref closed, 1) == 1)
                return;
            Print("[app closed]");
            Closed?.Invoke();
        }

        /// <summary>The pages shown, outermost first: the top modal page or MainPage, then inward.</summary>
        internal static List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            var app = Application.Current;
            if (app == null)
                return pages;
            var modals = app.NavigationProxy.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            while (page != null)
            {
                pages.Add(page);
                page = InnerPage(page);
            }
            return pages;
        }

        internal static Page InnerPage(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation: return navigation.CurrentPage;
                case FlyoutPage flyout: return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                case TabbedPage tabbed: return tabbed.CurrentPage;
                case CarouselPage carousel: return carousel.CurrentPage;
                default: return null;
            }
        }

        /// <summary>
        /// As a phone's renderers do: pages that came onto the screen are laid out to its size; pages
        /// that left it get Disappearing (innermost first), pages that came onto it get Appearing
        /// (outermost first). Runs after each UI work item.
        /// </summary>
        private static void UpdateShownPages()
        {
            var now = VisiblePages();
            if (now.SequenceEqual(shownPages))
                return;
            var before = shownPages;
            shownPages = now;
            // As the renderer does, a page coming on screen is laid out to the screen's size (pages
            // that pick their layout by orientation look at it in OnSizeAllocated).
            var screen = Device.Info.ScaledScreenSize;
            foreach (var page in now.Where(p => !before.Contains(p)))
                if (page.Bounds.Width <= 0 || page == now[0] && page.Bounds.Size != screen)
                    page.Layout(new Rectangle(Point.Zero, screen));
            foreach (var page in Enumerable.Reverse(before).Where(p => !now.Contains(p)))
                page.SendDisappearing();
            foreach (var page in now.Where(p => !before.Contains(p)))
                page.SendAppearing();
        }
    }

    /// <summary>Counts the HTTP requests under way (System.Net.Http's diagnostic events).</summary>
    internal sealed class HttpWatcher : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static int inFlight;
        private static int installed;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Install()
        {
            if (Interlocked.Exchange(ref installed, 1) == 0)
                DiagnosticListener.AllListeners.Subscribe(new HttpWatcher());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}
