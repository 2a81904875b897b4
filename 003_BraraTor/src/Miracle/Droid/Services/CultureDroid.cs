/*
 * Reports the language code of the current activity's primary locale, using whichever
 * configuration API the running Android version offers.
 */
namespace Miracle.Droid.Services
{
    using Android.OS;
    using Miracle.Services;
    using Xamarin.Essentials;

    internal class CultureDroid : ICulture
    {
        public string DefaultLanguage
        {
            get
            {
                // Android N added the ordered Locales list, whose first entry is the top-priority
                // locale; older versions expose only the single Locale.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    return Platform.CurrentActivity.Resources.Configuration.Locales.Get(0).Language;
                }

                return Platform.CurrentActivity.Resources.Configuration.Locale.Language;
            }
        }
    }
}
