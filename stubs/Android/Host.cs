// Stands in for the Android host (the device, its main looper and its system UI): the stand-in's own
// surface, which a host program (stubs/AndroidHost) and the tests drive. No Android counterpart.
//
// The device's storage is one folder on this machine: $BRARATOR_HOME, or ~/.brarator when it is unset.
//   <home>/files   the app's private files: System.Environment's Personal folder and HOME point here, as
//                  Xamarin.Android's Personal is the app's files folder
//   <home>/cache   Context.CacheDir
//   <home>/sdcard  Android.OS.Environment.ExternalStorageDirectory (Pictures and the other public folders)
//   <home>/logcat.txt  what Android.Util.Log writes
// The UI thread is one dedicated thread running a message loop with its own SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using AApplication = Android.App.Application;

namespace Android.StandIn
{
    public static class Host
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly Thread uiThread;
        static readonly object gate = new object();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<Intent> outside = new List<Intent>();
        static readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();

        public static string Home { get; }

        static Host()
        {
            var home = System.Environment.GetEnvironmentVariable("BRARATOR_HOME");
            if (string.IsNullOrEmpty(home))
                home = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".brarator");
            Home = Path.GetFullPath(home);
            foreach (var dir in new[] { "files", "cache", "sdcard" })
                Directory.CreateDirectory(Path.Combine(Home, dir));
            System.Environment.SetEnvironmentVariable("HOME", Path.Combine(Home, "files"));
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(Home, "files"));

            uiThread = new Thread(Loop) { Name = "main", IsBackground = true };
            uiThread.Start();
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    var args = new Android.Runtime.RaiseThrowableEventArgs(ex);
                    Android.Runtime.AndroidEnvironment.Raise(args);
                    if (!args.Handled)
                        throw;
                }
            }
        }

        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUiThread)
                    d(state);
                else
                    Invoke(() => d(state)).GetAwaiter().GetResult();
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        public static bool IsUiThread => Thread.CurrentThread == uiThread;

        /// <summary>Queues an action on the UI thread.</summary>
        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs a function on the UI thread and hands back its result.</summary>
        public static Task<T> Invoke<T>(Func<T> func)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { tcs.SetResult(func()); }
                catch (Exception ex) { tcs.SetException(ex); }
            });
            return tcs.Task;
        }

        public static Task Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>
        /// Starts the app as Android does from its manifest: the application's OnCreate, then the activity
        /// marked MainLauncher, both on the UI thread.
        /// </summary>
        public static void Start(AApplication app)
        {
            var launcher = app.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Post(() =>
            {
                app.OnCreate();
                if (launcher != null)
                    app.StartActivity(new Intent(app, launcher));
            });
        }

        /// <summary>The activities that are alive, the one in front last.</summary>
        public static IReadOnlyList<Activity> Activities => ActivityStack.Snapshot();

        /// <summary>Raised on the UI thread when the last activity has finished.</summary>
        public static event EventHandler Closed;

        internal static void OnClosed() => Closed?.Invoke(null, EventArgs.Empty);

        /// <summary>Airplane mode: the device has no network while it is on.</summary>
        public static bool AirplaneMode { get; set; }

        /// <summary>The page the person sees: the top modal page, else the main page, down to the current
        /// page of a navigation, tabbed or master-detail page.</summary>
        public static Page CurrentPage => Xamarin.Forms.Platform.Android.Platform.ShownPage();

        /// <summary>The dialogs on screen, the one in front last.</summary>
        public static IReadOnlyList<Dialog> Dialogs { get { lock (gate) return dialogs.ToList(); } }

        /// <summary>Raised when a dialog is shown.</summary>
        public static event EventHandler<Dialog> DialogShown;

        internal static void Shown(Dialog dialog)
        {
            lock (gate)
            {
                dialogs.Remove(dialog);
                dialogs.Add(dialog);
            }
            DialogShown?.Invoke(null, dialog);
        }

        internal static void Dismissed(Dialog dialog)
        {
            lock (gate) dialogs.Remove(dialog);
        }

        /// <summary>The texts of the toasts shown so far, oldest first.</summary>
        public static IReadOnlyList<string> Toasts { get { lock (gate) return toasts.ToList(); } }

        internal static void Toasted(string text)
        {
            lock (gate) toasts.Add(text);
        }

        /// <summary>The intents that no activity of the app takes (dial, mail, open a URL or a file...):
        /// another app would open them on a device.</summary>
        public static IReadOnlyList<Intent> OutsideIntents { get { lock (gate) return outside.ToList(); } }

        internal static void Outside(Intent intent)
        {
            lock (gate) outside.Add(intent);
        }

        /// <summary>The notifications posted to the status bar, by id.</summary>
        public static IReadOnlyDictionary<int, Notification> Notifications { get { lock (gate) return new Dictionary<int, Notification>(notifications); } }

        internal static void Notified(int id, Notification notification)
        {
            lock (gate) notifications[id] = notification;
        }

        internal static void NotificationTapped(Notification notification)
        {
            lock (gate)
                foreach (var pair in notifications.Where(p => p.Value == notification).ToList())
                    notifications.Remove(pair.Key);
        }

        internal static string Folder(string name) => Path.Combine(Home, name);
    }
}
