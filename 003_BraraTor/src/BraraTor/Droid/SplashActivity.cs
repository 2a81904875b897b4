/*
 * Shows the splash screen for about two seconds, then starts MainActivity and closes itself,
 * passing on any push payload that came in the launching intent. OnCreate sets up Forms and
 * toasts, then hands the rest to a background task that awaits Process, reads the payload and
 * launches the next activity.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Widget;
using BraraTor.Logging;
using Newtonsoft.Json;
using Toasts.Forms.Plugin.Droid;
using Xamarin.Forms;

namespace BraraTor.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true,
    ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SplashActivity : Android.App.Activity
    {
        /// <summary>
        /// Target splash duration in milliseconds, used by Process.
        /// </summary>
        const int MIN_TIME = 2000;
        private string pushJson;
        

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            ToastNotificatorImplementation.Init(Xamarin.Forms.Forms.Context);

            Task.Run(async () =>
            {
                using (InsightsFacade.TrackTime("SplashScreenProcessing"))
                {
                    await Process();
                }

                // When both extras are present, "Data" is read last and wins; either way the value
                // is forwarded under the "PushData" key.
                if (Intent.Extras != null)
                {
                    pushJson = null;
                    if (Intent.GetStringExtra("PushData") != null)
                    {
                        pushJson = Intent.GetStringExtra("PushData");
                    }
                    if (Intent.GetStringExtra("Data") != null)
                    {
                        pushJson = Intent.GetStringExtra("Data");
                    }
                }

                using (InsightsFacade.TrackTime("StatingMainActivity"))
                {
                    var startupWork = new Intent(this, typeof(MainActivity));
                    if (pushJson != null)
                    {
                        startupWork.PutExtra("PushData", pushJson);
                    }
                    StartActivity(startupWork);
                    // NoHistory plus Finish keep the splash out of the back stack.
                    Finish();
                }
            });
        }

        public async Task Process()
        {
            long tickCount = System.Environment.TickCount;
            // x is MIN_TIME minus the ticks elapsed since tickCount was read. Both reads are back
            // to back, so the elapsed time is about 0 and x is about 2000; a result of 0 or less
            // becomes 1.
            var x = MIN_TIME - (int)(System.Environment.TickCount - tickCount);
            x = x > 0 ? x : 1;

            await Task.Delay(x);
        }

    }
}
