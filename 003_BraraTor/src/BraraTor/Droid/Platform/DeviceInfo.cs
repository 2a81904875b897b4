/*
 * Reports device and screen facts to shared code on Android. The app version, display metrics and
 * device ID sit behind Lazy fields, so each is computed on first read and reused for the life of
 * the object. Orientation, camera features, manufacturer and model are read from the platform on
 * every access. Several members go through Forms.Context, so Xamarin.Forms must be initialized
 * before they are read.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using BraraTor.Platform;
using Plugin.Permissions.Abstractions;
using System;
using Xamarin.Forms;

namespace BraraTor.Droid.Platform
{
    public class DeviceInfo : IDeviceInfo
    {
        private readonly Lazy<string> appVersion;
        private readonly Lazy<string> deviceId;
        private readonly Lazy<int> screenHeight;
        private readonly Lazy<int> screenWidth;
        private readonly Lazy<DisplayMetrics> display;
        private string os;

        private static readonly BraraTor.Logging.Logger log = BraraTor.Logging.Logger.GetInstance("Android.DeviceInfo");


        public DeviceInfo()
        {
            appVersion = new Lazy<string>(
                () =>
                    Forms.Context.ApplicationContext.PackageManager.GetPackageInfo(
                        Forms.Context.PackageName, 0).VersionName);
            display = new System.Lazy<DisplayMetrics>(() => Android.Content.Res.Resources.System.DisplayMetrics);

            // Tries three sources in order and keeps the first non-empty one: the IMEI when phone
            // permission is granted, then the secure android_id, then Build.Serial, the last two
            // upper-cased. Each failure is logged and falls through to the next source; if all
            // fail, the ID is null. The permission request is waited on with .Result, so the first
            // read of DeviceId blocks its thread until the request finishes.
            deviceId = new Lazy<string>(() =>
            {
                string imei = null;
                try
                {
                    var hasPermission = DevicePermissionManager.getInstance().GetPermissionAsync(Plugin.Permissions.Abstractions.Permission.Phone, "Need Phone Permission", "Please enable phone permissions").Result;
                    if (hasPermission)
                    {
                        // API 26 added GetImei; older releases use GetDeviceId for slot 0.
                        if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                        {
                            imei = ((TelephonyManager)Forms.Context.ApplicationContext.GetSystemService(Context.TelephonyService)).GetImei(0);
                        }
                        else
                        {
                            imei = ((TelephonyManager)Forms.Context.ApplicationContext.GetSystemService(Context.TelephonyService)).GetDeviceId(0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.info("Error fetching IMEI as device ID",ex);
                }

                if (string.IsNullOrEmpty(imei))
                    try
                    {
                        var con = Forms.Context.ContentResolver;
                        imei = Settings.Secure.GetString(con, "android_id").ToUpper();
                    }
                    catch (Exception ex)
                    {
                        log.info("Error fetching Android device ID",ex);
                    }

                if (string.IsNullOrEmpty(imei))
                    try
                    {
                        imei = Android.OS.Build.Serial.ToUpper();
                    }
                    catch (Exception ex)
                    {
                        log.info("Error fetching Build Serial as device ID",ex);
                    }

                return imei;
            });
        }
        public string AppVersion => appVersion.Value;

        public int ScreenHeight
        {
            get
            {
                // Pixels divided by density give density-independent units, truncated: 1920 px at
                // density 2.625 gives 731.
                var d = display.Value;
                return (int)(d.HeightPixels / d.Density);
            }
        }

        public int ScreenWidth
        {
            get
            {
                var d = display.Value;
                return (int)(d.WidthPixels / d.Density);
            }
        }

        public string DeviceId => deviceId.Value;
        public string Manufacturer => Android.OS.Build.Manufacturer;
        public string Model => Android.OS.Build.Model;
        /// <summary>
        /// Built on first read and kept in os for later reads.
        /// </summary>
        public string OperatingSystem => os = os ?? $"{Android.OS.Build.VERSION.Release} - SDK: {Android.OS.Build.VERSION.SdkInt}";
        public bool IsFrontCameraAvailable => Forms.Context.ApplicationContext.PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront);
        public bool IsRearCameraAvailable => Forms.Context.ApplicationContext.PackageManager.HasSystemFeature(PackageManager.FeatureCamera);
        /// <summary>
        /// True only when the product name is exactly google_sdk.
        /// </summary>
        public bool IsSimulator => Build.Product.Equals("google_sdk");

        /// <summary>
        /// Rotation is measured from the display's natural orientation: 0 or 180 degrees counts as
        /// portrait, 90 or 270 as landscape.
        /// </summary>
        public DeviceOrientations GetOrientation()
        {
            var orientation = Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.Rotation;
            if (orientation == SurfaceOrientation.Rotation0 || orientation == SurfaceOrientation.Rotation180)
            {
                return DeviceOrientations.Portrait;
            }
            return DeviceOrientations.Landscape;
        }

        public bool IsPortrait => GetOrientation() == DeviceOrientations.Portrait;

        public bool FormsInitialized => Xamarin.Forms.Forms.IsInitialized;

        public string OS => "Android";

    }
}
