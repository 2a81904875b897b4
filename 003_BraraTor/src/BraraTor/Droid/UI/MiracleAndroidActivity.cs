/*
 * Base Android activity hosting the Xamarin.Forms app. It initializes Forms, the scanner and
 * toasts, binds the shared AppController to a UI-thread scheduler, and saves and restores app
 * state through the Android bundle. While started, it listens for a notification-tap broadcast;
 * the nested receiver marks the broadcast handled and calls back into the activity, which forwards
 * the tap data to the AppController. The options-menu handler lets the top Forms page veto closing
 * before the default handling runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.Droid.BL;
using BraraTor.Logging;
using BraraTor.UI.Pages.Base;
using Newtonsoft.Json;
using Toasts.Forms.Plugin.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using OperationCanceledException = System.OperationCanceledException;

namespace BraraTor.Droid.UI
{
    public abstract class MiracleAndroidActivity : FormsApplicationActivity
    {
        /// <summary>
        /// Set in OnCreate; the lifecycle methods that log rely on OnCreate having run first.
        /// </summary>
        Logger log;

        /// <summary>
        /// Shared singleton from AppController.GetInstance, available to subclasses once
        /// base.OnCreate has returned.
        /// </summary>
        protected AppController appController;

        /// <summary>
        /// Listen to user notification taps while app is in the foreground
        /// </summary>
        NotificationSubBroadcastReceiver notificationReceiver;


        protected MiracleAndroidActivity()
        {
        }


        public override void OnRequestPermissionsResult(Int32 requestCode, String[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Forwards the result to Plugin.Permissions so its pending permission requests can
            // complete.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Forms must be initialized before the toast setup below reads Forms.Context.
            Xamarin.Forms.Forms.Init(this, bundle);

            //Needed for scanner 
			ZXing.Net.Mobile.Forms.Android.Platform.Init();

            ToastNotificatorImplementation.Init(Xamarin.Forms.Forms.Context);

            // Named after the runtime type, so each subclass logs under its own class name.
            log = Logger.GetInstance(this.GetType().Name);

            log.info($"OnCreate Called");

            //Capture the system dispatcher and use it for all UI synchronizations
            TaskScheduler dispatcher = TaskScheduler.FromCurrentSynchronizationContext();

            //Init code involving Singletons
            appController = AppController.GetInstance(AndroidAppManager.GetInstance(), dispatcher);

            // bundle is non-null only when Android recreates the activity from a saved state; this
            // pairs with PreserveAppState in OnSaveInstanceState.
            if (bundle != null)
            {
                //If there's a previous state serialized it needs to be restored prior to loading the UI.
                appController.RestoreAppState(bundle);
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);
            }
            catch (Exception ex)
            {
                // Exceptions from the base handling are logged and swallowed, so a configuration
                // change does not end the activity.
                log.error($"Error occured", ex);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            //Register notification clicks
            if (notificationReceiver == null)
            {
                // The null check keeps repeated OnStart calls from registering a second receiver;
                // the receiver holds only a weak reference to this activity.
                notificationReceiver = new NotificationSubBroadcastReceiver(this);
                this.RegisterReceiver(notificationReceiver, new IntentFilter("MiracleSubNotificationBroadcast"));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            log.info($"OnResume called");
        }

        protected override void OnPause()
        {
            base.OnPause();

            log.info($"OnPause called");
        }

        protected override void OnStop()
        {
            base.OnStop();

            log.info($"OnStop called");

            //Unregister notification handlers
            if (IsFinishing && notificationReceiver != null)
            {
                // Unregistered only when the activity is finishing. A stop without finishing
                // leaves it registered, and the next OnStart then skips registration.
                this.UnregisterReceiver(notificationReceiver);
                notificationReceiver = null;
            }
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return base.OnPrepareOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            bool consumed = true;

            Page page = null;
            // Each link is checked, so a missing app, main page or navigation skips the veto and
            // goes straight to base handling.
            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.MainPage != null && Xamarin.Forms.Application.Current.MainPage.Navigation != null)
            {
                var content = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();

                page = content;
                // Example: if the top page's OnClosing returns true, consumed becomes false, base
                // handling is skipped and false is returned; a top page of any other type leaves
                // consumed true.
                if (content != null && page is MiracleContentPage)
                {
                    // Allow for pages to stop closing
                    consumed = !((MiracleContentPage)page).OnClosing(null);
                }

            }

            //This item event could be part of another window in which case the call to the 
            //navigation stack to close the modal would fail
            if (consumed)
            {
                consumed = base.OnOptionsItemSelected(item);
            }

            return consumed;
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            log.info($"OnRestoreInstanceState called");

            base.OnRestoreInstanceState(savedInstanceState);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Runs after base, so the app state goes into the same bundle that OnCreate later
            // passes to RestoreAppState.
            appController.PreserveAppState(outState);
        }


        public async void OnNotificationClick(Bundle data)
        {
            // Bundle.GetString yields null for a missing key, so absent fields reach the handler
            // as null values.
            var parms = new Dictionary<String, object>
            {
                {"notificationID", data.GetString("notificationID")},
                {"data", data.GetString("data")},
                {"dataType", data.GetString("dataType")},
            };

            await appController.NotificationsClickHandler(parms, null);
        }

        [BroadcastReceiver]
        public class NotificationSubBroadcastReceiver : BroadcastReceiver
        {
            /// <summary>
            /// Weak, so a registered receiver does not keep a destroyed activity alive; it is set
            /// only by the one-argument constructor.
            /// </summary>
            private WeakReference<MiracleAndroidActivity> activityHolder;


            /// <summary>
            /// Parameterless constructor for Android to create the receiver itself; it leaves
            /// activityHolder unset.
            /// </summary>
            public NotificationSubBroadcastReceiver()
            {
            }

            public NotificationSubBroadcastReceiver(MiracleAndroidActivity activity)
            {
                this.activityHolder = new WeakReference<MiracleAndroidActivity>(activity);
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // Acts only on broadcasts still carrying Result.Ok, so a broadcast that an earlier
                // receiver already set to Canceled is ignored.
                if (ResultCode == Result.Ok)
                {
                    Logger log = Logger.GetInstance(nameof(NotificationSubBroadcastReceiver));

                    //Only act while the registering activity is still alive
                    if (activityHolder.TryGetTarget(out MiracleAndroidActivity activity))
                    {
                        //Ok is the standard result, which we'll update to Canceled so all other receivers stop their own actions
                        Bundle resultExtras = new Bundle();
                        resultExtras.PutBoolean("handled", true);
                        SetResult(Result.Canceled, null, resultExtras);

                        // The intent extras go to OnNotificationClick, which reads notificationID,
                        // data and dataType from them.
                        activity.OnNotificationClick(intent.Extras);
                    }
                }
            }
        }
    }
}
