/*
 * Trampoline activity with no UI of its own, opened when a push notification is tapped: it
 * forwards the PushData extra into the app and finishes immediately.
 */
using Android.App;
using Android.Content;
using Android.OS;
using BraraTor.Logging;

namespace BraraTor.Droid.Platform {
    [Activity]
    public class NotificationActivity : Activity {
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            var notificationID = this.Intent.GetStringExtra("notificationID");
            // When the intent has no extras, nothing is started and the activity still finishes.
            if (Intent.Extras != null) {
                var PushData = this.Intent.GetStringExtra("PushData");

                // A running MainActivity is reused through SingleTop plus ClearTop, which clears
                // the activities above it; otherwise SplashActivity starts in a fresh task that
                // replaces any old one.
                if (MainApplication.containsInstanceOfActivity("MainActivity")) {
                    var intent = new Intent(this, typeof(MainActivity));
                    intent.AddFlags(ActivityFlags.SingleTop);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.PutExtra("PushData", PushData);
                    this.StartActivity(intent);
                } else {
                    var intent = new Intent(this, typeof(SplashActivity));
                    intent.AddFlags(ActivityFlags.ClearTask);
                    intent.AddFlags(ActivityFlags.NewTask);
                    intent.PutExtra("PushData", PushData);
                    this.StartActivity(intent);
                }
            }

            this.Finish();
        }
    }
}
