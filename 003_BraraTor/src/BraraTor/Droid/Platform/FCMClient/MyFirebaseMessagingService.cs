/*
 * Turns each incoming FCM message into a system notification. The message's data map is wrapped in
 * PushData. Tapping the notification opens NotificationActivity with that PushData serialized to
 * JSON under the PushData extra. On API 26 and later, the notification is posted on a channel
 * whose id comes from a string resource, and that channel is created with high importance the
 * first time it is missing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Firebase.Messaging;
using BraraTor.Data.Models;
using Newtonsoft.Json;

namespace BraraTor.Droid.Platform.FCMClient {

    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService {

        const string TAG = "MyFirebaseMsgService";
        public override void OnMessageReceived(RemoteMessage message) {

            Log.Debug(TAG, "From: " + message.From);
            // GetNotification returns null for data-only messages, so the ?. operator keeps this
            // log line from throwing.
            Log.Debug(TAG, "Notification Message Body: " + message.GetNotification()?.Body);
            var data = new PushData(message.Data);
            createNotification(data);

        }

        void createNotification(PushData data) {

            NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            NotificationCompat.Builder builder = null;


            var intent = new Intent(this, typeof(NotificationActivity));
            intent.PutExtra("PushData", JsonConvert.SerializeObject(data, Formatting.Indented));
            // The notification id is the request code, so each notification has its own pending
            // intent slot carrying its current payload, and it can fire only once.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, data.NotificationID, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);


            // Channels exist only from API 26 onward; the lookup means the channel is created once
            // and reused on later messages.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O) {

                var channelNav = notificationManager.GetNotificationChannel(this.Resources.GetString(Resource.String.GENERAL_CHANNEL_ID));
                if (channelNav == null) {
                    var name = this.Resources.GetString(Resource.String.GENERAL_CHANNEL_NAME);
                    var description = this.Resources.GetString(Resource.String.GENERAL_CHANNEL_DESCRIPTION);
                    var importance = (int)NotificationImportance.High;

                    // Secret visibility keeps the notification off the lock screen, and the
                    // channel's visible name is the literal Notification.
                    channelNav = new NotificationChannel(this.Resources.GetString(Resource.String.GENERAL_CHANNEL_ID), "Notification", NotificationImportance.High) {
                        LockscreenVisibility = NotificationVisibility.Secret
                    };

                    notificationManager.CreateNotificationChannel(channelNav);
                }

                builder = new NotificationCompat.Builder(this, this.Resources.GetString(Resource.String.GENERAL_CHANNEL_ID));
            } else {
                builder = new NotificationCompat.Builder(this);
            }

            Notification notification = builder
                .SetContentIntent(pendingIntent)                
                .SetSmallIcon(Resource.Drawable.ic_stat_logonotification)
                .SetTicker(data.Title)
                .SetContentTitle(data.Title)
                .SetContentText(data.Message)
                .SetAutoCancel(true)
                .Build();

            // Posting with NotificationID replaces any shown notification that has the same ID,
            // matching the pending-intent slot keyed by the same number.
            notificationManager.Notify(data.NotificationID, notification);
        }
    }
}
