namespace Miracle.Droid.Services
{
    using Android.App;
    using Android.OS;
    using Miracle.Services;

    public class VibrateDroid : IVibrate
    {
        private readonly Vibrator vibrator;

        /// <summary>
        /// Initializes a new instance of the <see cref="VibrateDroid"/> class.
        /// </summary>
        public VibrateDroid()
        {
            this.vibrator = Application.Context.GetSystemService("vibrator") as Vibrator;
        }

        /// <summary>
        /// Vibrate the device.
        /// </summary>
        /// <param name="milliseconds">The milliseconds to vibrate.</param>
        public void Vibrate(long milliseconds)
        {
            // VibrationEffect exists only from Android 8.0; older versions take the duration
            // directly.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // An amplitude of -1 asks for the device's default strength.
                this.vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, -1));
            }
            else
            {
                this.vibrator.Vibrate(milliseconds);
            }
        }

        /// <summary>
        /// The vibration haptic effect as a single short timing tick.
        /// </summary>
        public void EffectTick()
        {
            // Predefined effects need Android 10; older versions fall back to a 50 ms one-shot.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                this.vibrator.Vibrate(VibrationEffect.CreatePredefined(VibrationEffect.EffectTick));
            }
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // A 50 ms pulse at default amplitude approximates the tick on Android 8 and 9.
                this.vibrator.Vibrate(VibrationEffect.CreateOneShot(50, VibrationEffect.DefaultAmplitude));
            }
            else
            {
                this.vibrator.Vibrate(50);
            }
        }
    }
}
