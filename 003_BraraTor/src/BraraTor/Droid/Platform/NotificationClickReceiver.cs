using Android.App;
using Android.Content;
using Android.OS;

namespace BraraTor.Droid.Platform {
    /// <summary>
    /// Started by a tap on a local notification (Notification_Android). A running MainActivity gets
    /// the tap through the ordered "MiracleSubNotificationBroadcast", which its
    /// NotificationSubBroadcastReceiver handles; otherwise the app starts from the splash screen.
    /// </summary>
    [Activity]
    public class NotificationClickReceiver : Activity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            if (MainApplication.containsInstanceOfActivity("MainActivity")) {
                var broadcast = new Intent("MiracleSubNotificationBroadcast");
                broadcast.PutExtra("notificationID", Intent.GetStringExtra("notificationID"));
                broadcast.PutExtra("data", Intent.GetStringExtra("data"));
                broadcast.PutExtra("dataType", Intent.GetStringExtra("dataType"));
                SendOrderedBroadcast(broadcast, null);
            } else {
                var intent = new Intent(this, typeof(SplashActivity));
                intent.AddFlags(ActivityFlags.ClearTask);
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }

            Finish();
        }
    }
}
