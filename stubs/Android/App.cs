// Stands in for the Android host: Mono.Android's Android.App (application, activities and their lifecycle,
// services, dialogs, notifications, the manifest attributes). Activities live on one back stack and every
// lifecycle step runs on the UI thread (Android.StandIn.Host).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application current;
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
            current = this;
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : this() { }

        /// <summary>The application's context; a plain application when the host made none.</summary>
        public static Context Context => current ?? new Application();

        public virtual void OnCreate() { }

        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> step)
        {
            if (current != null)
                foreach (var callback in current.callbacks.ToList())
                    step(callback);
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : ContextWrapper
    {
        internal enum State { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

        internal State state;
        readonly ActionBar actionBar = new ActionBar();
        readonly List<View> contentViews = new List<View>();

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public ScreenOrientation RequestedOrientation { get; set; }

        public ActionBar ActionBar => actionBar;

        /// <summary>Focus does not move in the stand-in: no view holds it.</summary>
        public View CurrentFocus => null;

        internal int Theme { get; private set; }

        public void SetTheme(int resid) => Theme = resid;

        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            contentViews.Add(view);
        }

        /// <summary>The views added to the window; android.R.id.content is the window's content frame.</summary>
        public View FindViewById(int id)
        {
            if (id == Android.Resource.Id.Content)
                return content ?? (content = new ViewGroup(this) { Id = id });
            // Only the views given to AddContentView are matched, by their own id. Android's
            // FindViewById also searches every descendant in the view tree and the layout set by
            // SetContentView.
            return contentViews.FirstOrDefault(v => v.Id == id);
        }

        View content;

        /// <summary>Ends the activity; its lifecycle runs out on the UI thread.</summary>
        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Host.Post(() => ActivityStack.Remove(this));
        }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));

        protected virtual void OnStart() => Application.Dispatch(c => c.OnActivityStarted(this));

        protected virtual void OnRestart() { }

        protected virtual void OnResume() => Application.Dispatch(c => c.OnActivityResumed(this));

        protected virtual void OnPause() => Application.Dispatch(c => c.OnActivityPaused(this));

        protected virtual void OnStop() => Application.Dispatch(c => c.OnActivityStopped(this));

        protected virtual void OnDestroy() => Application.Dispatch(c => c.OnActivityDestroyed(this));

        protected virtual void OnNewIntent(Intent intent) { }

        protected virtual void OnSaveInstanceState(Bundle outState) => Application.Dispatch(c => c.OnActivitySaveInstanceState(this, outState));

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>The back key: finishes the activity.</summary>
        public virtual void OnBackPressed() => Finish();

        internal void Create(Bundle bundle) { state = State.Created; OnCreate(bundle); }
        internal void Start() { state = State.Started; OnStart(); }
        internal void Restart() { OnRestart(); Start(); }
        internal void Resume() { state = State.Resumed; OnResume(); }
        internal void Pause() { state = State.Paused; OnPause(); }
        internal void Stop() { state = State.Stopped; OnStop(); }
        internal void Destroy() { state = State.Destroyed; OnDestroy(); }
        internal void NewIntent(Intent intent) => OnNewIntent(intent);
        internal void MarkFinishing() => IsFinishing = true;
    }

    /// <summary>The back stack: starts, brings back and finishes activities as Android's activity manager does
    /// for the launch flags that the app uses. Runs on the UI thread.</summary>
    static class ActivityStack
    {
        static readonly List<Activity> stack = new List<Activity>();

        internal static IReadOnlyList<Activity> Snapshot() { lock (stack) return stack.ToList(); }

        static Activity Top => stack.LastOrDefault();

        internal static void Launch(Intent intent)
        {
            var type = intent.Component;
            var flags = intent.Flags;
            // ClearTask empties the stack here whether or not NewTask is set; Android honours it
            // only together with NewTask.
            if (flags.HasFlag(ActivityFlags.ClearTask))
                foreach (var a in stack.ToList())
                    End(a);

            var existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || (flags.HasFlag(ActivityFlags.SingleTop) && existing == Top)))
            {
                foreach (var a in stack.SkipWhile(a => a != existing).Skip(1).Reverse().ToList())
                    End(a);
                if (flags.HasFlag(ActivityFlags.SingleTop))
                {
                    if (existing.state == Activity.State.Stopped)
                        existing.Restart();
                    existing.NewIntent(intent);
                    if (existing.state != Activity.State.Resumed)
                        existing.Resume();
                    return;
                }
                End(existing);
            }

            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            if (previous?.state == Activity.State.Resumed)
                previous.Pause();
            lock (stack) stack.Add(activity);
            activity.Create(null);
            if (activity.IsFinishing)
            {
                Remove(activity);
                return;
            }
            activity.Start();
            activity.Resume();
            if (previous != null && previous.state == Activity.State.Paused)
            {
                previous.Stop();
                var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(previous.GetType(), typeof(ActivityAttribute));
                if (attribute?.NoHistory == true)
                    previous.Finish();
            }
        }

        /// <summary>The end of a finished activity: the one below comes to the front.</summary>
        internal static void Remove(Activity activity)
        {
            if (!stack.Contains(activity))
                return;
            var wasTop = activity == Top;
            if (activity.state == Activity.State.Resumed)
                activity.Pause();
            lock (stack) stack.Remove(activity);
            var next = Top;
            if (wasTop && next != null)
            {
                if (next.state == Activity.State.Stopped)
                    next.Restart();
                if (next.state != Activity.State.Resumed)
                    next.Resume();
            }
            if (activity.state != Activity.State.Stopped && activity.state != Activity.State.Created)
                activity.Stop();
            activity.Destroy();
            if (stack.Count == 0)
                Host.OnClosed();
        }

        static void End(Activity activity)
        {
            activity.MarkFinishing();
            Remove(activity);
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public int Icon { get; private set; }

        public void SetIcon(int resId) => Icon = resId;
    }

    public abstract class Service : ContextWrapper
    {
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        int lastStartId;

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        /// <summary>Context.StartService: the service of the intent's class is created once, then each start
        /// reaches its OnStartCommand, on the UI thread.</summary>
        internal static void Start(Intent intent)
        {
            // Once created, a service stays in running for good: nothing here stops it or calls
            // its OnDestroy, while Android destroys a service after stopService or stopSelf.
            if (!running.TryGetValue(intent.Component, out var service))
            {
                service = (Service)Activator.CreateInstance(intent.Component, true);
                running[intent.Component] = service;
                service.OnCreate();
            }
            // The StartCommandResult that OnStartCommand returns is ignored here, and flags is
            // always 0. Android keeps the result to decide whether to restart the service after
            // its process is killed.
            service.OnStartCommand(intent, 0, ++service.lastStartId);
        }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    /// <summary>A window shown over the activity. Show and Dismiss are recorded in Host.Dialogs, where a host
    /// program reads what it says and answers it (Choose, Cancel).</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly List<KeyValuePair<string, Action>> choices = new List<KeyValuePair<string, Action>>();
        internal IDialogInterfaceOnCancelListener cancelListener;
        bool cancelable = true;

        public Dialog(Context context) { Context = context; }

        public Context Context { get; }

        public string Title { get; protected set; }

        public string Message { get; protected set; }

        /// <summary>The buttons and list items, in the order Android lays them out.</summary>
        public IReadOnlyList<string> Choices => choices.Select(c => c.Key).ToList();

        public bool IsShowing { get; private set; }

        public void SetTitle(string title) => Title = title;

        public virtual void SetMessage(string message) => Message = message;

        public void SetCancelable(bool flag) => cancelable = flag;

        public virtual void Show()
        {
            IsShowing = true;
            Host.Shown(this);
        }

        public void Dismiss()
        {
            IsShowing = false;
            Host.Dismissed(this);
        }

        /// <summary>Presses a button or list item, on the UI thread: the dialog closes and its handler runs.</summary>
        public void Choose(int index)
        {
            var choice = choices[index];
            Host.Post(() =>
            {
                Dismiss();
                choice.Value?.Invoke();
            });
        }

        /// <summary>The back key: a cancelable dialog closes and tells its cancel listener.</summary>
        public bool Cancel()
        {
            // A dialog that is not cancelable refuses here and reports false. Android's
            // Dialog.cancel returns nothing and cancels even then, since setCancelable only
            // governs the back key and touches outside.
            if (!cancelable)
                return false;
            Host.Post(() =>
            {
                Dismiss();
                cancelListener?.OnCancel(this);
            });
            return true;
        }
    }

    public class AlertDialog : Dialog
    {
        internal View view;

        protected AlertDialog(Context context) : base(context) { }

        public View View => view;

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            string positive, negative, neutral;
            EventHandler<DialogClickEventArgs> onPositive, onNegative, onNeutral;
            string[] items;
            EventHandler<DialogClickEventArgs> onItem;
            bool cancelable = true;

            /// <summary>
            /// The one AlertDialog made here is what every Create and Show hands back. Android's
            /// Builder.create makes a new dialog on each call.
            /// </summary>
            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Context Context => dialog.Context;

            public Builder SetTitle(string title) { dialog.Title = title; return this; }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetView(View view) { dialog.view = view; return this; }

            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { positive = text; onPositive = handler; return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { negative = text; onNegative = handler; return this; }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { neutral = text; onNeutral = handler; return this; }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; onItem = handler; return this; }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener onCancelListener) { dialog.cancelListener = onCancelListener; return this; }

            /// <summary>Lays the dialog out: list items first, then the buttons as Android orders them.</summary>
            public AlertDialog Create()
            {
                dialog.choices.Clear();
                for (int i = 0; items != null && i < items.Length; i++)
                {
                    int which = i;
                    dialog.choices.Add(new KeyValuePair<string, Action>(items[i], () => onItem?.Invoke(dialog, new DialogClickEventArgs(which))));
                }
                Add(neutral, onNeutral, -3);
                Add(negative, onNegative, -2);
                Add(positive, onPositive, -1);
                dialog.SetCancelable(cancelable);
                return dialog;
            }

            void Add(string text, EventHandler<DialogClickEventArgs> handler, int which)
            {
                if (text != null)
                    dialog.choices.Add(new KeyValuePair<string, Action>(text, () => handler?.Invoke(dialog, new DialogClickEventArgs(which))));
            }

            public AlertDialog Show()
            {
                var shown = Create();
                shown.Show();
                return shown;
            }
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public bool Indeterminate { get; set; }

        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        public ProgressDialogStyle Style { get; private set; }

        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;
    }

    public class Notification : Java.Lang.Object
    {
        public PendingIntent ContentIntent { get; set; }

        public string ChannelId { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public int SmallIcon { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public Bundle Extras { get; internal set; }

        /// <summary>The person taps it in the status bar: its intent starts, and an auto-cancel one goes away.</summary>
        public void Tap()
        {
            if (AutoCancel)
                Host.NotificationTapped(this);
            ContentIntent?.Send();
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        NotificationManager() { }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (channels) return channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // An id already present keeps its first channel and the new one is dropped. Android
            // instead updates the existing channel's name and description from the new object.
            lock (channels)
                if (!channels.ContainsKey(channel.Id))
                    channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification) => Host.Notified(id, notification);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        CancelCurrent = 0x10000000,
        NoCreate = 0x20000000,
        OneShot = 0x40000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly Intent intent;
        readonly PendingIntentFlags flags;
        bool sent;

        PendingIntent(Context context, Intent intent, PendingIntentFlags flags)
        {
            this.context = context;
            this.intent = intent;
            this.flags = flags;
        }

        /// <summary>
        /// requestCode and every flag but OneShot are ignored, and a new PendingIntent is made on
        /// each call. Android returns the existing one for an equal intent and request code, and
        /// NoCreate then gives null when none exists.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, flags);

        /// <summary>Starts the activity of its intent, in a new task as the system does; a one-shot intent once.</summary>
        public void Send()
        {
            if (sent && flags.HasFlag(PendingIntentFlags.OneShot))
                return;
            sent = true;
            context.StartActivity(new Intent(intent).AddFlags(ActivityFlags.NewTask));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }
}

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }
}
