// Stands in for the Android host: Mono.Android's Android.OS, Android.Util, Android.Net, Android.Provider,
// Android.Telephony, Android.Media and Android.Text. The device answers from this machine: its network
// (System.Net.NetworkInformation), its machine id, its culture and folders (Android.StandIn.Host). The screen
// is that of a phone of 360 x 640 dp at density 3 (1080 x 1920 px); the Android release is 9 (API 28).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.StandIn;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> map;

        public Bundle() { map = new Dictionary<string, object>(); }

        public Bundle(Bundle b) { map = new Dictionary<string, object>(b.map); }

        internal void Put(string key, object value) => map[key] = value;

        internal void Remove(string key) => map.Remove(key);

        public void PutString(string key, string value) => map[key] = value;

        public void PutBoolean(string key, bool value) => map[key] = value;

        public string GetString(string key) => map.TryGetValue(key, out var value) ? value as string : null;

        public bool GetBoolean(string key) => map.TryGetValue(key, out var value) && value is bool b && b;
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        P = 28,
    }

    public static class Build
    {
        /// <summary>
        /// Always "unknown" in this stub, whatever the host is, where Android's Build.MANUFACTURER
        /// gives the maker's name for the device.
        /// </summary>
        public static string Manufacturer => "unknown";

        /// <summary>This machine's name.</summary>
        public static string Model => System.Environment.MachineName;

        public static string Product => "standin";

        /// <summary>As on API 26 and later, an app does not get the serial.</summary>
        public static string Serial => "unknown";

        public static class VERSION
        {
            /// <summary>
            /// Fixed at P (28) on any host, where Android reports the device's own level: a check
            /// such as SdkInt &gt;= BuildVersionCodes.O always takes the newer branch here, and a
            /// branch for M or N never runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;

            public static string Release => "9";
        }
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.Folder("sdcard"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }
}

namespace Android.Util
{
    /// <summary>logcat: lines appended to &lt;home&gt;/logcat.txt.</summary>
    public static class Log
    {
        static readonly object gate = new object();

        static int Write(char priority, string tag, string msg)
        {
            var line = $"{DateTime.Now:MM-dd HH:mm:ss.fff} {priority}/{tag}: {msg}{System.Environment.NewLine}";
            lock (gate) File.AppendAllText(Host.Folder("logcat.txt"), line);
            // Returns the length in characters of the whole line this stub writes, timestamp and
            // newline included, where Android's Log returns the number of bytes it wrote, so the
            // two counts differ.
            return line.Length;
        }

        public static int Debug(string tag, string msg) => Write('D', tag, msg);
        public static int Info(string tag, string msg) => Write('I', tag, msg);
        public static int Warn(string tag, string msg) => Write('W', tag, msg);
        public static int Error(string tag, string msg) => Write('E', tag, msg);
        public static int Wtf(string tag, string msg) => Write('F', tag, msg);
    }

    public sealed class DisplayMetrics : Java.Lang.Object
    {
        internal static readonly DisplayMetrics Screen = new DisplayMetrics();

        public int WidthPixels => 1080;

        public int HeightPixels => 1920;

        public float Density => 3f;

        public float ScaledDensity => 3f;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }

    public static class StateSet
    {
        public static readonly int[] WildCard = new int[0];
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string uri;

        Uri(string uri) { this.uri = uri; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => uri;
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        MobileMms = 2,
        MobileSupl = 3,
        MobileDun = 4,
        MobileHipri = 5,
        Wimax = 6,
        Bluetooth = 7,
        Dummy = 8,
        Ethernet = 9,
    }

    public sealed class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type) { Type = type; }

        public ConnectivityType Type { get; }

        /// <summary>
        /// Always Connected in this stub, where Android reports the network's real state;
        /// ActiveNetworkInfo gives null instead of a disconnected NetworkInfo when no interface
        /// qualifies.
        /// </summary>
        public State GetState() => State.Connected;

        public enum State
        {
            Connecting,
            Connected,
            Suspended,
            Disconnecting,
            Disconnected,
            Unknown,
        }
    }

    /// <summary>Answers from this machine's network interfaces.</summary>
    public sealed class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The first interface that is up, is not the loopback and has an address (one with a gateway
        /// first); null when there is none or in airplane mode.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                if (Host.AirplaneMode)
                    return null;
                var active = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => new { n.NetworkInterfaceType, Properties = n.GetIPProperties() })
                    .Where(n => n.Properties.UnicastAddresses.Count > 0)
                    .OrderBy(n => n.Properties.GatewayAddresses.Count > 0 ? 0 : 1)
                    .FirstOrDefault();
                if (active == null)
                    return null;
                switch (active.NetworkInterfaceType)
                {
                    case NetworkInterfaceType.Wireless80211: return new NetworkInfo(ConnectivityType.Wifi);
                    case NetworkInterfaceType.Ppp:
                    case NetworkInterfaceType.Wwanpp:
                    case NetworkInterfaceType.Wwanpp2: return new NetworkInfo(ConnectivityType.Mobile);
                    default: return new NetworkInfo(ConnectivityType.Ethernet);
                }
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            /// <summary>"android_id": 16 hex digits from this machine's id (/etc/machine-id, else its name).</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                // Any setting other than android_id gives null here, where Android looks the name
                // up in the secure settings table.
                if (name != "android_id")
                    return null;
                var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : System.Environment.MachineName;
                using (var sha = SHA256.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(id)).Take(8).Select(b => b.ToString("x2")));
            }
        }
    }

    public static class ContactsContract
    {
        public const string Authority = "com.android.contacts";

        public static class RawContacts
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/raw_contacts");
        }

        public static class Data
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.contacts/data");
        }
    }
}

namespace Android.Telephony
{
    /// <summary>This machine has no phone: no IMEI, no device id.</summary>
    public sealed class TelephonyManager : Java.Lang.Object
    {
        public string GetImei(int slotIndex) => null;

        public string GetDeviceId(int slotIndex) => null;
    }
}

namespace Android.Media
{
    public interface IOnScanCompletedListener : Android.Runtime.IJavaObject
    {
    }

    public sealed class MediaScannerConnection : Java.Lang.Object
    {
        /// <summary>No media store runs here: a file that the app puts in a public folder is there already.</summary>
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback) { }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        TextVariationPassword = 0x80,
        TextFlagNoSuggestions = 0x80000,
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener : Android.Runtime.IJavaObject
    {
    }
}
