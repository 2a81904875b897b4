/*
 * Receives FCM instance ID token refreshes, logs the new token and passes it to
 * AppController.SetPushNotificationToken.
 */
using System;
using Android.App;
using Android.Util;
using Firebase.Iid;
using BraraTor.BL;
using BraraTor.Data.Models;
using XLabs.Ioc;

namespace BraraTor.Droid.Platform.FCMClient {

    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService {
        const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh() {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);
            SendRegistrationToServer(refreshedToken);
        }

        // Because this is async void, OnTokenRefresh returns without waiting for
        // SetPushNotificationToken to complete.
        async void SendRegistrationToServer(string token) {
            await AppController.GetInstance().SetPushNotificationToken(token);
        }
    }
}
