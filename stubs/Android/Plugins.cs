// Stands in for the Android host: Xamarin.Android.Net.AndroidClientHandler (Mono.Android) and the Android
// entry points of the plugins: Plugin.CurrentActivity, Plugin.Permissions' PermissionsImplementation,
// Toasts.Forms.Plugin.Droid and ZXing.Net.Mobile.Forms.Android.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Xamarin.Android.Net
{
    /// <summary>The platform's HTTP handler; ReadTimeout bounds each request and its response.</summary>
    public class AndroidClientHandler : HttpClientHandler
    {
        public TimeSpan ReadTimeout { get; set; } = TimeSpan.FromHours(24);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(ReadTimeout);
                return await base.SendAsync(request, timeout.Token).ConfigureAwait(false);
            }
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            readonly WeakReference<Activity> activity = new WeakReference<Activity>(null);

            public Activity Activity
            {
                get => activity.TryGetTarget(out var a) ? a : null;
                set => activity.SetTarget(value);
            }

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The permissions stand-in answers from this machine and asks no activity, so no request
        /// waits for these results.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }
}

namespace Toasts.Forms.Plugin.Droid
{
    public class ToastNotificatorImplementation
    {
        /// <summary>The context that toasts are shown in.</summary>
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        /// <summary>On a device this keeps the scanner's renderer from being linked away; nothing to keep here.</summary>
        public static void Init() { }
    }
}
