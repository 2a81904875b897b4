/*
 * Keeps a started Android service running that pings the shared app controller on a fixed period.
 * OnStartCommand creates a single System.Threading.Timer on the first start. Each tick calls
 * DoStuff, which re-runs app initialization on a worker task and then calls BackgroundServicePing.
 * OnDestroy disposes the timer and clears the field, so a later start builds a fresh one. The
 * service refuses binding and works only through start commands.
 */
using Android.App;
using Android.Content;
using Android.OS;
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Droid.BL;
using System.Threading;
using System.Threading.Tasks;

namespace BraraTor.Droid.Data.Backgrounding
{
    [Service]
    public class MiracleBackgroundService : Android.App.Service
    {
        /// <summary>
        /// Null means no ping loop is running; OnStartCommand and OnDestroy rely on that to create
        /// or tear down one timer.
        /// </summary>
        Timer _timer;

        public override void OnDestroy()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
                Android.Util.Log.Debug("BackgroundService", "SimpleService stopped");
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Returns at once, because initialization and the ping run on a separate thread-pool task
        /// rather than in the timer callback.
        /// </summary>
        public void DoStuff()
        {
            Task.Factory.StartNew(() =>
            {
                // When app restarted from background we need to initialize
                AndroidAppInitializer.GetInstance().AppInitialize(true); //Must re_initialize if restarted from background

                // notify app controller
                AppController appController = AppController.GetInstance();
                if (appController != null)
                {
                    appController = AppController.GetInstance();
                }
                if (appController != null)
                {
                    appController.BackgroundServicePing();
                }
            });
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (_timer == null)
            {
                // A due time of 0 fires the first ping at once, and later pings repeat every
                // ServicePingFrequency milliseconds. Repeated start commands skip this block, so
                // each service instance has only one timer.
                _timer = new Timer(
                    o =>
                    {
                        Android.Util.Log.Debug("BackgroundService", "Service pinged");
                        DoStuff();
                    },
                    null,
                    0,
                    AppShellConfig.Settings.ServicePingFrequency
                );
            }

            // Sticky asks Android to recreate the service after it is killed; the recreated
            // instance starts a new timer above.
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            // We don't provide binding, so return null
            return null;
        }
    }
}
