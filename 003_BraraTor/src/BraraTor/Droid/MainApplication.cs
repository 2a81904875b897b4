/*
 * Android application class that runs app setup when the process starts and tracks live activities
 * through lifecycle callbacks. OnCreate registers itself for those callbacks, then runs the
 * initializer, App Center setup and post-UI setup, and hooks reporting of unhandled exceptions.
 * Created activities are added to a static list and destroyed ones are removed. Each created,
 * started or resumed activity is handed to CrossCurrentActivity. containsInstanceOfActivity
 * searches the list by class name.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.OS;
using BraraTor.Droid;
using Microsoft.AppCenter;
using Plugin.CurrentActivity;
using BraraTor.Droid.BL;
using BraraTor.BL;
using BraraTor.Logging;
using Miracle;

namespace BraraTor.Droid
{
    [Application(Debuggable = false, Icon = "@drawable/logo")]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Instance flag that starts false, so the first OnCreate on this object always runs the
        /// setup branch.
        /// </summary>
        private bool initialized;
        private static Android.Runtime.JavaList<Activity> activityList;

        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            bool firstAppInitialization = false;
            base.OnCreate();

            // Built before callbacks are registered, because OnActivityCreated adds to this list.
            activityList = new Android.Runtime.JavaList<Activity>();

            RegisterActivityLifecycleCallbacks(this);

            var appInitializer = AndroidAppInitializer.GetInstance();
            if (!initialized)
            {
                firstAppInitialization = true;
                appInitializer.AppInitialize(false);
            }
            // Runs on every OnCreate, outside the first-initialization check.
            AppController.InitiazlizeAppCenter();

            if (firstAppInitialization)
            {
                appInitializer.AppInitializePostUI();

                // Attached only on first initialization, so the handler is not added twice.
                AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) =>
                {
                    Console.WriteLine("MiracleAndroidActivity: Error occured. Exception: {0}.", e.Exception);
                    InsightsFacade.Report(e.Exception, LogLevel.Debug);
                };

                initialized = true;
            }
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            UnregisterActivityLifecycleCallbacks(this);
        }

        //Register the last activity for local usages
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
            activityList.Add(activity);
        }

        public void OnActivityDestroyed(Activity activity)
        {
            activityList.Remove(activity);
        }

        public void OnActivityPaused(Activity activity) { }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity) { }

        /// <summary>
        /// Returns false when the list is empty or no activity matches.
        /// </summary>
        public static bool containsInstanceOfActivity(string activityName)
        {
            bool containsInstance = false;
            for (int i = 0; i < activityList.Size(); i++)
            {
                // Substring match on the Java class name, which includes the package, so "Main"
                // also matches "com.x.MainActivity".
                if (activityList[i].Class.Name.Contains(activityName))
                {
                    containsInstance = true;
                    break;
                }
            }
            return containsInstance;
        }


    }
}
