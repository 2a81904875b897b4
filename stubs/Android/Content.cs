// Stands in for the Android host: Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res.
// The app's resources: Resource.Designer's ids name them (type and name, read from the app's Resource class),
// and their values come from the app assembly's embedded resources named "Resources/values/*.xml" (Android's
// values files); its assets are embedded as "Assets/<path>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";

        static readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        protected Context()
        {
            _ = Host.Home;
        }

        public Context ApplicationContext => Application.Context;

        /// <summary>The app's package: the name of the assembly that holds its Application class.</summary>
        public string PackageName => Application.Context.GetType().Assembly.GetName().Name;

        public PackageManager PackageManager => PackageManager.Instance;

        public ContentResolver ContentResolver => ContentResolver.Instance;

        public Resources Resources => Resources.App;

        public AssetManager Assets => AssetManager.Instance;

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return NotificationManager.Instance;
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case TelephonyService: return new Android.Telephony.TelephonyManager();
                case WindowService: return new Android.Views.WindowManager();
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                default: return null;
            }
        }

        /// <summary>An intent for one of the app's activities starts it on the UI thread; any other intent
        /// would open another app, and is recorded in Host.OutsideIntents.</summary>
        public virtual void StartActivity(Intent intent)
        {
            // Only an intent naming an Activity subclass is started; every other intent, even one
            // the app's own intent filters would match, is recorded for the host and never throws.
            // Android raises ActivityNotFoundException when no installed activity matches.
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
                Host.Post(() => ActivityStack.Launch(intent));
            else
                Host.Outside(intent);
        }

        public virtual ComponentName StartService(Intent service)
        {
            Host.Post(() => Service.Start(service));
            return new ComponentName(PackageName, service.Component.FullName);
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.RemoveAll(r => r.Key == receiver);
        }

        /// <summary>Hands the intent to the receivers registered for its action, one after another on the UI
        /// thread; each sees the result that the one before it set, as in an ordered broadcast.</summary>
        public void SendOrderedBroadcast(Intent intent, string receiverPermission)
        {
            // receiverPermission is ignored, and receivers run in registration order, matched by
            // action alone. Android enforces the permission, orders receivers by filter priority
            // and also reaches receivers declared in the manifest.
            Host.Post(() =>
            {
                List<BroadcastReceiver> targets;
                lock (receivers) targets = receivers.Where(r => r.Value.Action == intent.Action).Select(r => r.Key).ToList();
                var code = Result.Ok;
                string data = null;
                Bundle extras = null;
                foreach (var receiver in targets)
                {
                    receiver.SetResult(code, data, extras);
                    receiver.OnReceive(this, intent);
                    code = receiver.ResultCode;
                    data = receiver.ResultData;
                    extras = receiver.ResultExtras;
                }
            });
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL";

        Bundle extras;

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Package = o.Package;
            Component = o.Component;
            Flags = o.Flags;
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        /// <summary>The class of the activity or service that an explicit intent names.</summary>
        public System.Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        Intent Put(string name, object value)
        {
            (extras ?? (extras = new Bundle())).Put(name, value);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public void RemoveExtra(string name) => extras?.Remove(name);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetAction(string action) { Action = action; return this; }

        public Intent SetPackage(string packageName) { Package = packageName; return this; }

        public Intent SetType(string type) { Type = type; return this; }

        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        /// <summary>The component that would take the intent: the named class, or for an implicit intent the
        /// app's own package; no other app is installed here.</summary>
        public ComponentName ResolveActivity(PackageManager pm)
        {
            // An implicit intent resolves to null here, as no package lookup is made; Android
            // returns the component of a matching installed activity.
            if (Component != null)
                return new ComponentName(Application.Context.PackageName, Component.FullName);
            return null;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} typ={Type} pkg={Package} }}";
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }

        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public Result ResultCode { get; set; } = Result.Ok;

        public string ResultData { get; set; }

        public Bundle ResultExtras { get; set; }

        public abstract void OnReceive(Context context, Intent intent);

        public void SetResult(Result code, string data, Bundle extras)
        {
            ResultCode = code;
            ResultData = data;
            ResultExtras = extras;
        }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Dismiss();
        bool Cancel();
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    /// <summary>The content providers of the device. No contacts app runs here: the rows that the app inserts
    /// are written, one line each, to &lt;home&gt;/content/&lt;authority&gt;.txt.</summary>
    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        ContentResolver() { }

        public ContentProviderResult[] ApplyBatch(string authority, IList<ContentProviderOperation> operations)
        {
            // Any authority is accepted and the rows go to a file; Android throws for an authority
            // that no installed provider serves.
            var folder = Directory.CreateDirectory(Host.Folder("content")).FullName;
            var file = Path.Combine(folder, authority + ".txt");
            lock (this)
            {
                int first = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
                var results = new ContentProviderResult[operations.Count];
                var lines = new List<string>();
                for (int i = 0; i < operations.Count; i++)
                {
                    // A back reference becomes this stub's row number. With 4 lines already in the
                    // file, a reference to operation 0 is written as 4, the same number that
                    // result 0's URI ends in. Android substitutes the id the provider actually
                    // gave.
                    var values = operations[i].values.Select(v => v.Value is int back && operations[i].backReferences.Contains(v.Key)
                        ? $"{v.Key}={first + back}" : $"{v.Key}={v.Value}");
                    lines.Add($"{operations[i].uri}\t{string.Join("\t", values)}");
                    results[i] = new ContentProviderResult(Android.Net.Uri.Parse($"{operations[i].uri}/{first + i}"));
                }
                File.AppendAllLines(file, lines);
                return results;
            }
        }
    }

    public sealed class ContentProviderResult : Java.Lang.Object
    {
        internal ContentProviderResult(Android.Net.Uri uri) { Uri = uri; }

        public Android.Net.Uri Uri { get; }
    }

    public sealed class ContentProviderOperation : Java.Lang.Object
    {
        internal Android.Net.Uri uri;
        internal readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
        internal readonly HashSet<string> backReferences = new HashSet<string>();

        public static Builder NewInsert(Android.Net.Uri uri) => new Builder(new ContentProviderOperation { uri = uri });

        public sealed class Builder : Java.Lang.Object
        {
            readonly ContentProviderOperation operation;

            internal Builder(ContentProviderOperation operation) { this.operation = operation; }

            public Builder WithValue(string key, object value)
            {
                operation.values.Add(new KeyValuePair<string, object>(key, value));
                return this;
            }

            /// <summary>The value is the row id that the operation at previousResult inserted.</summary>
            public Builder WithValueBackReference(string key, int previousResult)
            {
                operation.backReferences.Add(key);
                return WithValue(key, previousResult);
            }

            public ContentProviderOperation Build() => operation;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public sealed class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }
    }

    public sealed class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraFront = "android.hardware.camera.front";

        internal static readonly PackageManager Instance = new PackageManager();

        PackageManager() { }

        /// <summary>The app's own package; its version is the app assembly's.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var assembly = Application.Context.GetType().Assembly;
            // Only the app's own package is found. Android finds any installed package, so names
            // of other apps that a device would have throw NameNotFoundException here.
            if (packageName != assembly.GetName().Name)
                throw new NameNotFoundException(packageName);
            var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? assembly.GetName().Version.ToString();
            return new PackageInfo { PackageName = packageName, VersionName = version };
        }

        /// <summary>A camera is there when this machine has a video device; it is not known to face front.</summary>
        public bool HasSystemFeature(string name)
        {
            // Only the camera feature can be true, judged by /dev/video* files on this machine.
            // FeatureCameraFront and every other name give false, while Android reports the
            // features the device declares.
            if (name == FeatureCamera)
                return Directory.Exists("/dev") && Directory.GetFiles("/dev", "video*").Length > 0;
            return false;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }

    public sealed class Resources : Java.Lang.Object
    {
        static Resources app, system;
        readonly Assembly assembly;
        readonly Dictionary<int, KeyValuePair<string, string>> names = new Dictionary<int, KeyValuePair<string, string>>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        Resources(Assembly assembly)
        {
            this.assembly = assembly;
            // The framework resources get no ids or values, so any string or bool lookup through
            // Resources.System throws NotFoundException. Android's system resources hold the
            // platform's strings and other values.
            if (assembly == null)
                return;
            var resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
            foreach (var type in resource?.GetNestedTypes() ?? new Type[0])
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    names[(int)field.GetRawConstantValue()] = new KeyValuePair<string, string>(TypeName(type.Name), field.Name);
            // Every embedded name starting with Resources/values, qualified folders such as
            // values-de included, is merged into one table, and where a type and name repeat, the
            // file read last wins. Android picks the qualified values that match the device
            // configuration.
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values")))
                using (var stream = assembly.GetManifestResourceStream(name))
                    foreach (var element in XDocument.Load(stream).Root.Elements())
                        values[element.Name.LocalName + "/" + (string)element.Attribute("name")] = Unescape(element.Value);
        }

        /// <summary>The resources of the assembly that holds the app's Application class.</summary>
        internal static Resources App
        {
            get
            {
                var assembly = Application.Context.GetType().Assembly;
                return app?.assembly == assembly ? app : (app = new Resources(assembly));
            }
        }

        /// <summary>The framework's resources: here only the display.</summary>
        public static Resources System => system ?? (system = new Resources(null));

        public DisplayMetrics DisplayMetrics => DisplayMetrics.Screen;

        /// <summary>The resource type that a nested class of Resource names ("Boolean" holds the bools).</summary>
        static string TypeName(string designerName) => designerName == "Boolean" ? "bool" : designerName == "Dimension" ? "dimen" : designerName.ToLowerInvariant();

        static string Unescape(string value)
        {
            value = value.Trim();
            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                return value.Substring(1, value.Length - 2);
            return value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        string Value(int id, string type)
        {
            if (names.TryGetValue(id, out var name) && name.Key == type && values.TryGetValue(type + "/" + name.Value, out var value))
                return value;
            throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        public string GetString(int id) => Value(id, "string");

        public bool GetBoolean(int id) => bool.Parse(Value(id, "bool"));

        /// <summary>A drawable that the app's resources hold (no pixels are drawn here).</summary>
        internal Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            if (!names.TryGetValue(id, out var name) || name.Key != "drawable")
                throw new NotFoundException($"Resource ID #0x{id:x}");
            return new Android.Graphics.Drawables.Drawable();
        }

        public sealed class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>The app's assets, embedded in its assembly as "Assets/&lt;path&gt;".</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        AssetManager() { }

        public Stream Open(string fileName) =>
            Application.Context.GetType().Assembly.GetManifestResourceStream("Assets/" + fileName) ?? throw new Java.IO.FileNotFoundException(fileName);
    }
}

namespace Java.IO
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
