/*
 * Posts local notifications through the system NotificationManager using the application context,
 * so no activity is needed. RaiseNotification builds each notification (on API 26 and later, on a
 * channel taken from a string resource). It attaches the ID, data and dataType both as intent
 * extras and as notification extras, then posts under a fresh ID from a static counter, so new
 * notifications stack instead of replacing one another. CreateNotificationChannel separately
 * registers the fixed General channel on API 26 and later.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using BraraTor.Data;
using BraraTor.Data.Models;
using BraraTor.Localization;
using BraraTor.Logging;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.Droid.Platform {

    public class Notification_Android : INotification {

        Logger log = Logger.GetInstance("Notification_Android");

        public const string PRIMARY_CHANNEL = "General";

        int _count = 1;
        /// <summary>
        /// Static and shared by all instances: the first posted notification gets 1000, the next
        /// gets 1001, and so on for the life of the process.
        /// </summary>
        private static int ButtonClickNotificationId = 1000;

        /// <summary>
        /// Returns false when any step throws and true otherwise; batchNumber is passed to
        /// SetNumber.
        /// </summary>
        public bool RaiseNotification(string ID, string title, string message, string data, string dataType, int batchNumber = 0) {

            bool result = true;

            try {

                Android.Util.Log.Debug("Notifications Manager", "Local notification raised called...");

                NotificationCompat.Builder index = null;
                NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O) {
                    // The channel id comes from a raw resource id, and the channel is created only
                    // when the lookup finds none.
                    var channelNav = notificationManager.GetNotificationChannel(Android.App.Application.Context.Resources.GetString(2131492908));
                    if (channelNav == null) {
                        string name = Android.App.Application.Context.Resources.GetString(2131492909);
                        string description = Android.App.Application.Context.Resources.GetString(2131492907);
                        int importance = (int)NotificationImportance.High;

                        channelNav = new NotificationChannel(Android.App.Application.Context.Resources.GetString(2131492908), "Notification", NotificationImportance.High) {
                            LockscreenVisibility = NotificationVisibility.Secret
                        };

                        notificationManager.CreateNotificationChannel(channelNav);
                    }

                    index = new NotificationCompat.Builder(Android.App.Application.Context, Android.App.Application.Context.Resources.GetString(2131492908));
                } else {
                    index = new NotificationCompat.Builder(Android.App.Application.Context);
                }

                var intent = new Intent(Android.App.Application.Context, typeof(NotificationClickReceiver));
                // SetPackage limits the intent to this app's own package.
                intent.SetPackage(Android.App.Application.Context.PackageName);

                intent.PutExtra("notificationID", ID);

                intent.PutExtra("data", data);
                intent.PutExtra("dataType", dataType);
                intent.SetAction("MiracleNotificationActivity");

                // The request code is the current tick count truncated to int (its low 32 bits),
                // so each call normally gets its own PendingIntent, and UpdateCurrent does not
                // overwrite an earlier notification's extras.
                PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, (int)DateTime.Now.Ticks, intent, PendingIntentFlags.UpdateCurrent);

                // The same three values also travel in the notification's extras bundle, so they
                // can be read from the posted notification itself.
                Bundle bundle = new Bundle();
                bundle.PutString("notificationID", ID);
                bundle.PutString("data", data);
                bundle.PutString("dataType", dataType);

                index.SetAutoCancel(true)
                .SetContentIntent(pendingIntent)                
                .SetContentTitle(title)
                .SetNumber(batchNumber)
                .SetSmallIcon(Resource.Drawable.ic_stat_logonotification)
                .SetContentText(message)
                .SetExtras(bundle);

                Notification notification = index.Build();
                notification.ContentIntent = pendingIntent;



                notificationManager.Notify(ButtonClickNotificationId, notification);

                // Incremented only after a successful Notify; if anything above throws, the next
                // call reuses the same ID.
                ButtonClickNotificationId++ ;

            } catch (Exception) {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Creates the channel with the constant id General, whereas RaiseNotification takes its
        /// channel id from a string resource.
        /// </summary>
        public static void CreateNotificationChannel() {

            if (Build.VERSION.SdkInt < BuildVersionCodes.O) {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            var name = StringsResources.GetString("channel_name");
            var description = StringsResources.GetString("channel_description");
            var importance = (int)NotificationImportance.High;
            var channelNav = new NotificationChannel(PRIMARY_CHANNEL, "Notification", NotificationImportance.High);
            channelNav.LockscreenVisibility = NotificationVisibility.Secret;

            var notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channelNav);
        }
    }
}
