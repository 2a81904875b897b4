/*
 * Static shortcuts to part of the current theme. Each property reads AppTheme.Current on every
 * access, so assigning a new theme shows in later reads, since nothing is cached here.
 */
using BraraTor.UI.Theme;
using Xamarin.Forms;

namespace BraraTor.UI.Utils
{
    /// <summary>
    /// The current theme's colours and fonts, for code outside the themed pages.
    /// </summary>
    public static class MiracleColor
    {
        /// <summary>
        /// Only these six colours and two font names are exposed; other theme values have to be
        /// read from AppTheme.Current.
        /// </summary>
        public static Color AccentColor { get { return AppTheme.Current.AccentColor; } }
        public static Color AccentTextColor { get { return AppTheme.Current.AccentTextColor; } }
        public static Color IntroBackgroundColor { get { return AppTheme.Current.IntroBackgroundColor; } }
        public static Color LightTextColor { get { return AppTheme.Current.LightTextColor; } }
        public static Color NormalTextColor { get { return AppTheme.Current.NormalTextColor; } }
        public static Color SeparatorColor { get { return AppTheme.Current.SeparatorColor; } }
        public static string DefaultFontName { get { return AppTheme.Current.DefaultFontName; } }
        public static string DefaultBoldFontName { get { return AppTheme.Current.DefaultBoldFontName; } }
    }
}
