// Stand-in for the Android phone itself: its main thread and looper, its settings, network, alerts, toasts and the apps it opens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Flurl.Http;
using Flurl.Http.Configuration;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace StandIn
{
    /// <summary>An alert or dialog on the screen, waiting for one of its buttons.</summary>
    public class Alert
    {
        internal Alert(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
            Answer = answer;
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        internal Action<string> Answer { get; }
    }

    public static class Phone
    {
        static readonly MainLooper looper = new MainLooper();
        static readonly List<string> toasts = new List<string>();
        static readonly List<string> opened = new List<string>();
        static readonly List<Alert> alerts = new List<Alert>();
        static readonly ConditionalWeakTable<Page, object> renderers = new ConditionalWeakTable<Page, object>();
        static List<Page> shown = new List<Page>();
        static int requestsInFlight;
        static Exception crash;

        /// <summary>The activity on the screen.</summary>
        public static Activity Activity { get; private set; }

        public static bool IsMainThread => Thread.CurrentThread == looper.Thread;

        /// <summary>Starts the activity as Android does (created, then resumed) and waits until the app is idle.</summary>
        public static Activity Launch(Type activityType)
        {
            lock (toasts) { toasts.Clear(); opened.Clear(); alerts.Clear(); }
            shown = new List<Page>();
            // The app's documents folder (Environment.SpecialFolder.MyDocuments) is in its data folder.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", System.IO.Directory.CreateDirectory(System.IO.Path.Combine(DeviceSettings.Data, "Documents")).FullName);
            Run(() =>
            {
                Activity = (Activity)Activator.CreateInstance(activityType);
                Activity.PerformCreate(null);
                Activity.PerformResume();
            });
            return Activity;
        }

        public static void Post(Action action) => looper.Post(_ => action(), null);

        /// <summary>Runs the action on the main thread, then waits until the app is idle.</summary>
        public static void Run(Action action)
        {
            Post(action);
            RunUntilIdle();
        }

        /// <summary>
        /// Waits until the main queue stays empty, no request is on the network, the thread pool has no work
        /// queued or finishing (tasks the UI started without awaiting them) and every async handler of the UI
        /// has ended or waits for the user's answer to an alert. Rethrows what stopped the app.
        /// </summary>
        public static void RunUntilIdle()
        {
            var deadline = DateTime.UtcNow.AddMinutes(1);
            DateTime? quietSince = null;
            long poolWorkDone = -1;
            while (true)
            {
                var stopped = Interlocked.Exchange(ref crash, null);
                if (stopped != null)
                    throw new InvalidOperationException("The app stopped: " + stopped.Message, stopped);
                bool waitsForUser;
                lock (toasts) waitsForUser = alerts.Count > 0;
                var done = ThreadPool.CompletedWorkItemCount;
                var poolQuiet = ThreadPool.PendingWorkItemCount == 0 && done == poolWorkDone;
                poolWorkDone = done;
                var quiet = looper.IsEmpty && Volatile.Read(ref requestsInFlight) == 0 && poolQuiet && (looper.AsyncOperations == 0 || waitsForUser);
                if (!quiet)
                    quietSince = null;
                else if (quietSince == null)
                    quietSince = DateTime.UtcNow;
                else if (DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(30))
                    return;
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The app is still busy.");
                Thread.Sleep(5);
            }
        }

        /// <summary>Runs the function on the main thread and returns its result.</summary>
        public static T Read<T>(Func<T> read)
        {
            T result = default;
            looper.Send(_ => result = read(), null);
            return result;
        }

        /// <summary>Toasts shown since the last call.</summary>
        public static IReadOnlyList<string> TakeToasts() { lock (toasts) { var list = toasts.ToList(); toasts.Clear(); return list; } }

        /// <summary>Addresses the phone opened (browser, phone, mail) since the last call.</summary>
        public static IReadOnlyList<string> TakeOpened() { lock (toasts) { var list = opened.ToList(); opened.Clear(); return list; } }

        /// <summary>The alert on top of the screen, if any.</summary>
        public static Alert Alert { get { lock (toasts) return alerts.LastOrDefault(); } }

        /// <summary>Presses a button of the alert on top.</summary>
        public static void Answer(string button)
        {
            var alert = Alert ?? throw new InvalidOperationException("No alert is open.");
            if (!alert.Buttons.Contains(button))
                throw new ArgumentException($"The alert has no button '{button}'.");
            lock (toasts) alerts.Remove(alert);
            Run(() => alert.Answer(button));
        }

        internal static void ShowToast(string text) { lock (toasts) toasts.Add(text); }
        internal static void Open(string address) { lock (toasts) opened.Add(address); }

        /// <summary>Called once by Forms.Init: alerts, permission prompts, and the network for the app's tenant hosts.</summary>
        internal static void Install()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(looper, Page.AlertSignalName, (page, args) => { lock (toasts) alerts.Add(new Alert(args.Title, args.Message,
                new[] { args.Accept, args.Cancel }, button => args.SetResult(button == args.Accept && args.Accept != null))); });
            FlurlHttp.Configure(settings => settings.HttpClientFactory = new PhoneHttpClientFactory());
            Plugin.Permissions.PermissionsImplementation.RequestOnActivity = (permissions, requestCode) => CrossCurrentActivity.Current.Activity.RequestPermissions(permissions, requestCode);
        }

        internal static void Load(Activity activity)
        {
            Activity = activity;
            looper.AfterMessage = ShowPages;
        }

        /// <summary>
        /// The pages on the screen: the top modal page or the main page, then the current page of each
        /// navigation page, tabbed page and the detail of a master/detail page, then its master when presented.
        /// </summary>
        public static IReadOnlyList<Page> VisiblePages()
        {
            var list = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return list;
            var modals = main.Navigation.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : main;
            FlyoutPage presented = null;
            while (page != null)
            {
                list.Add(page);
                switch (page)
                {
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    case TabbedPage tabs: page = tabs.CurrentPage; break;
                    case FlyoutPage flyout: if (flyout.IsPresented) presented = flyout; page = flyout.Detail; break;
                    default: page = null; break;
                }
            }
            // a presented master (menu) page slides over the detail: it is on top
            if (presented != null)
                list.Add(presented.Flyout);
            return list;
        }

        internal static object RendererOf(Page page) => renderers.TryGetValue(page, out var renderer) ? renderer : null;

        /// <summary>
        /// After each message on the main thread, as the Android platform does when it draws: pages that
        /// left the screen disappear, pages that came get their renderer, effects and appearing, web views
        /// load a new source, and the renderers are laid out.
        /// </summary>
        static void ShowPages()
        {
            if (Activity == null || Application.Current == null)
                return;
            for (int round = 0; round < 10; round++)
            {
                var visible = VisiblePages().ToList();
                var gone = shown.Where(p => !visible.Contains(p)).Reverse().ToList();
                var come = visible.Where(p => !shown.Contains(p)).ToList();
                if (gone.Count == 0 && come.Count == 0)
                    break;
                shown = visible;
                foreach (var page in gone)
                    page.SendDisappearing();
                foreach (var page in come)
                {
                    ((IVisualElementController)page).IsPlatformEnabled = true;
                    if (!renderers.TryGetValue(page, out _))
                    {
                        var type = Registrar.Registered.GetHandlerType(page.GetType());
                        if (type != null)
                        {
                            var renderer = (IPageRenderer)Activator.CreateInstance(type, Activity);
                            renderers.Add(page, renderer);
                            renderer.SetElement(page);
                        }
                    }
                    page.SendAppearing();
                }
            }
            foreach (var page in shown)
            {
                if (renderers.TryGetValue(page, out var renderer))
                    ((IPageRenderer)renderer).Layout();
                WebViews.Load(page);
                ScrollViews.Attach(page);
            }
        }

        internal static void Stop(Exception exception) => Interlocked.CompareExchange(ref crash, exception, null);

        /// <summary>The phone's network: none when DORDANOR_OFFLINE is 1; requests for the app's tenant hosts go to the server named by DORDANOR_SERVER.</summary>
        class PhoneHttpClientFactory : DefaultHttpClientFactory
        {
            public override HttpMessageHandler CreateMessageHandler() => new PhoneNetwork(base.CreateMessageHandler());
        }

        class PhoneNetwork : DelegatingHandler
        {
            public PhoneNetwork(HttpMessageHandler inner) : base(inner) { }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref requestsInFlight);
                try
                {
                    if (DeviceSettings.Offline)
                        throw new HttpRequestException("Network is unreachable");
                    var server = Environment.GetEnvironmentVariable("DORDANOR_SERVER");
                    var host = request.RequestUri.Host;
                    if (!string.IsNullOrEmpty(server) && (host.EndsWith(".tenant.example") || host.EndsWith(".learning-portal.example")))
                    {
                        var target = new Uri(server);
                        request.Headers.Host = host;
                        request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
                    }
                    return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    Interlocked.Decrement(ref requestsInFlight);
                }
            }
        }
    }

    /// <summary>Android's main thread: one thread, its message queue, and the SynchronizationContext of UI code.</summary>
    sealed class MainLooper : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        bool running;
        int asyncOperations;

        public MainLooper()
        {
            Thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public Thread Thread { get; }
        public Action AfterMessage { get; set; }
        public int AsyncOperations => Volatile.Read(ref asyncOperations);
        public bool IsEmpty { get { lock (queue) return queue.Count == 0 && !running; } }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (queue)
            {
                queue.Enqueue((callback, state));
                Monitor.PulseAll(queue);
            }
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                callback(state);
                return;
            }
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { callback(state); }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>An async void method started on the main thread.</summary>
        public override void OperationStarted() => Interlocked.Increment(ref asyncOperations);
        public override void OperationCompleted() => Interlocked.Decrement(ref asyncOperations);
        public override SynchronizationContext CreateCopy() => this;

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback callback, object state) message;
                lock (queue)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    message = queue.Dequeue();
                    running = true;
                }
                try
                {
                    message.callback(message.state);
                    AfterMessage?.Invoke();
                }
                catch (Exception e)
                {
                    Phone.Stop(e);
                }
                finally
                {
                    lock (queue)
                        running = false;
                }
            }
        }
    }
}
