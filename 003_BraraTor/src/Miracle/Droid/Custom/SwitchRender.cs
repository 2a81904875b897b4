namespace Miracle.Droid.Custom
{
    using Android.Content;
    using AndroidX.AppCompat.Widget;
    using Xamarin.Essentials;
    using Xamarin.Forms.Platform.Android.AppCompat;

    public class SwitchRender : SwitchRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchRender"/> class.
        /// </summary>
        /// <param name="context">The application.</param>
        public SwitchRender(Context context) : base(context)
        {
        }

        /// <summary>
        /// Creates the native control.
        /// </summary>
        /// <returns>Native control.</returns>
        protected override SwitchCompat CreateNativeControl()
        {
            var cb = base.CreateNativeControl();
            var density = DeviceDisplay.MainDisplayInfo.Density;
            // Density converts 55 dp into pixels, for example 55 * 2.75 = 151 px; the cast
            // truncates the fraction.
            cb.SwitchMinWidth = (int)(density * 55);
            return cb;
        }
    }
}
