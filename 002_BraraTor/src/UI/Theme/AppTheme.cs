/*
 * Holds one shared theme object whose colour, font-name and date-format defaults any code can
 * read, or replace through Current. Every value is a settable property. The two page styles are
 * built from the current colours on first read and kept from then on.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Theme
{
    /// <summary>
    /// The colours, fonts, formats and page styles the app's own screens are drawn with.
    /// </summary>
    public class AppTheme
    {
        private static AppTheme current;

        /// <summary>
        /// The theme in use; the default theme until another is assigned.
        /// </summary>
        public static AppTheme Current
        {
            // Created on first read. Assigning null makes the next read create a fresh default
            // theme.
            get { return current ?? (current = new AppTheme()); }
            set { current = value; }
        }

        public Color AccentColor { get; set; } = Color.FromHex("#1E88E5");
        public Color AccentTextColor { get; set; } = Color.White;
        public Color ActiveBackgroundColor { get; set; } = Color.FromHex("#E3F2FD");
        public Color BackgroundColor { get; set; } = Color.White;
        public Color ButtonColor { get; set; } = Color.FromHex("#1565C0");
        public Color ButtonTextColor { get; set; } = Color.White;
        public Color DarkBackgroundColor { get; set; } = Color.FromHex("#EEEEEE");
        public Color DarkSeparatorColor { get; set; } = Color.FromHex("#9E9E9E");
        public Color DarkTextColor { get; set; } = Color.FromHex("#212121");
        public Color ErrorTextColor { get; set; } = Color.FromHex("#C62828");
        public Color IntroBackgroundColor { get; set; } = Color.FromHex("#0D47A1");
        public Color LightTextColor { get; set; } = Color.FromHex("#757575");
        public Color ListViewSelectorColor { get; set; } = Color.FromHex("#BBDEFB");
        public Color NormalTextColor { get; set; } = Color.FromHex("#424242");
        public Color SeparatorColor { get; set; } = Color.FromHex("#E0E0E0");
        public Color VeryLightTextColor { get; set; } = Color.FromHex("#BDBDBD");

        public string DefaultFontName { get; set; } = "sans-serif";
        public string DefaultBoldFontName { get; set; } = "sans-serif-medium";
        /// <summary>
        /// These are custom .NET format strings: two-digit day, abbreviated month name and
        /// four-digit year, then hours on a 24-hour clock and minutes. Month names follow the
        /// current culture.
        /// </summary>
        public string MediumDateTimeFormat { get; set; } = "dd MMM yyyy HH:mm";
        public string MediumDateFormat { get; set; } = "dd MMM yyyy";

        private Style navPageStyle;
        private Style contentPageStyle;

        /// <summary>
        /// Navigation bar in the accent colours.
        /// </summary>
        public Style NavPageStyle
        {
            get
            {
                // Built once from the colours at the first read. Changing AccentColor or
                // AccentTextColor afterwards doesn't change this style, so set the colours before
                // anything reads it.
                return navPageStyle ?? (navPageStyle = new Style(typeof(NavigationPage))
                {
                    Setters =
                    {
                        new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = AccentColor },
                        new Setter { Property = NavigationPage.BarTextColorProperty, Value = AccentTextColor }
                    }
                });
            }
        }

        public Style ContentPageStyle
        {
            get
            {
                // Cached the same way: only BackgroundColor's value at the first read is used.
                return contentPageStyle ?? (contentPageStyle = new Style(typeof(ContentPage))
                {
                    Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = BackgroundColor } }
                });
            }
        }
    }
}
