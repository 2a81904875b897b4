// Stands in for the Android host: the Android support library (Android.Support.V4 NotificationCompat,
// ResourcesCompat, ViewPager; Android.Support.V7 Toolbar), Google Play services (Android.Gms.Common) and
// Firebase (Firebase.Iid, Firebase.Messaging). This machine has no Play services and no Firebase.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }

            /// <summary>
            /// The ticker text is dropped and the built Notification keeps none, where the support
            /// library's builder stores it; SetNumber below drops its number the same way.
            /// </summary>
            public Builder SetTicker(string tickerText) => this;

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }

            public Builder SetContentText(string text) { notification.Text = text; return this; }

            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Builder SetNumber(int number) => this;

            public Builder SetExtras(Bundle extras) { notification.Extras = extras; return this; }

            public Notification Build() => notification;
        }
    }
}

namespace Android.Support.V4.Content.Res
{
    public static class ResourcesCompat
    {
        /// <summary>
        /// The theme argument is ignored here, where the support library uses it to resolve
        /// drawables that depend on theme attributes.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id);
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException();

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new NotSupportedException();

        public virtual int GetItemPosition(Java.Lang.Object @object) => -1;

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
    }

    /// <summary>Pages of an adapter, one shown at a time: the shown page is instantiated into the pager and
    /// the one it replaces is destroyed.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current;
        Java.Lang.Object shown;

        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                Hide();
                adapter = value;
                current = 0;
                ShowCurrent();
            }
        }

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>Nothing scrolls here: pages change at once.</summary>
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged { add { } remove { } }

        public event EventHandler<PageScrolledEventArgs> PageScrolled { add { } remove { } }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // An item outside 0 to Count - 1 is ignored here, where ViewPager clamps it to the
            // first or last page. smoothScroll has no effect, since pages change at once.
            if (adapter == null || item < 0 || item >= adapter.Count || item == current)
                return;
            Hide();
            current = item;
            ShowCurrent();
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        void Hide()
        {
            if (shown != null)
                adapter.DestroyItem(this, current, shown);
            shown = null;
        }

        void ShowCurrent()
        {
            if (adapter != null && adapter.Count > 0)
                shown = adapter.InstantiateItem(this, current);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
        }

        public class PageScrolledEventArgs : EventArgs
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams() : base(MatchParent, MatchParent) { }

            public int Gravity { get; set; }
        }
    }

    public class PagerTitleStrip : ViewGroup
    {
        public PagerTitleStrip(Context context) : base(context) { }

        public int TextColor { get; private set; }

        public void SetTextColor(int color) => TextColor = color;
    }

    public class PagerTabStrip : PagerTitleStrip
    {
        public PagerTabStrip(Context context) : base(context) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability() { }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>Google Play services are not installed on this machine.</summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;

        public bool IsUserResolvableError(int errorCode) =>
            errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired || errorCode == ConnectionResult.ServiceDisabled;

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success: return "SUCCESS";
                case ConnectionResult.ServiceMissing: return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired: return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled: return "SERVICE_DISABLED";
                default: return $"UNKNOWN_ERROR_CODE({errorCode})";
            }
        }
    }
}

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        FirebaseInstanceId() { }

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>Without Firebase this device is given no token.</summary>
        public string Token => null;
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }

        public override Android.OS.IBinder OnBind(Intent intent) => null;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        public override Android.OS.IBinder OnBind(Intent intent) => null;
    }

    /// <summary>A push message as Firebase delivers it; a host program builds one to deliver a push.</summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(string from, IDictionary<string, string> data, string body = null)
        {
            From = from;
            Data = data;
            notification = body == null ? null : new Notification(body);
        }

        public string From { get; }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string body) { Body = body; }

            public string Body { get; }
        }
    }
}
