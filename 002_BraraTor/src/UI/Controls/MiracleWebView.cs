/*
 * A View that holds the settings of an embedded web page and draws nothing itself. Its bindable
 * properties carry the URL source and the look of the open-in-browser bar. Its plain properties
 * carry the back and forward button styling, the login values with their qualifiers, and the login
 * script. The class only stores these values; it lays out and runs nothing. GetBindableProperty
 * names Source as the property a form value binds to.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Web page of a form, with back and forward buttons, an optional bar offering to open the
    /// page in the browser, and an automatic login run through AutoLoginCssQalifierScript.
    /// </summary>
    public class MiracleWebView : View, IMiracleBindableObject
    {
        /// <summary>
        /// Typed as UrlWebViewSource, so only URL sources can be assigned; an HtmlWebViewSource
        /// does not fit.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create("Source", typeof(UrlWebViewSource), typeof(MiracleWebView), null);

        /// <summary>
        /// False by default, so the bar appears only when this is set to true.
        /// </summary>
        public static readonly BindableProperty ShowOpenExternalProperty =
            BindableProperty.Create("ShowOpenExternal", typeof(bool), typeof(MiracleWebView), false);

        /// <summary>
        /// The bar's default background color, used until it is set.
        /// </summary>
        public static readonly BindableProperty OpenExternalBackgroundColorProperty =
            BindableProperty.Create("OpenExternalBackgroundColor", typeof(Color), typeof(MiracleWebView), Color.FromHex("#FCEB9D"));

        /// <summary>
        /// The bar's default text color, used until it is set.
        /// </summary>
        public static readonly BindableProperty OpenExternalTextColorProperty =
            BindableProperty.Create("OpenExternalTextColor", typeof(Color), typeof(MiracleWebView), Color.FromHex("#FFFFFF"));

        /// <summary>
        /// The bar's default label text; an app can replace it.
        /// </summary>
        public static readonly BindableProperty OpenExternalMessageProperty =
            BindableProperty.Create("OpenExternalMessage", typeof(string), typeof(MiracleWebView), "Open in browser");

        /// <summary>
        /// Null by default, meaning the bar shows no icon.
        /// </summary>
        public static readonly BindableProperty OpenExternalIconProperty =
            BindableProperty.Create("OpenExternalIcon", typeof(ImageSource), typeof(MiracleWebView), null);

        public UrlWebViewSource Source
        {
            get { return (UrlWebViewSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool ShowOpenExternal
        {
            get { return (bool)GetValue(ShowOpenExternalProperty); }
            set { SetValue(ShowOpenExternalProperty, value); }
        }

        public Color OpenExternalBackgroundColor
        {
            get { return (Color)GetValue(OpenExternalBackgroundColorProperty); }
            set { SetValue(OpenExternalBackgroundColorProperty, value); }
        }

        public Color OpenExternalTextColor
        {
            get { return (Color)GetValue(OpenExternalTextColorProperty); }
            set { SetValue(OpenExternalTextColorProperty, value); }
        }

        public string OpenExternalMessage
        {
            get { return (string)GetValue(OpenExternalMessageProperty); }
            set { SetValue(OpenExternalMessageProperty, value); }
        }

        public ImageSource OpenExternalIcon
        {
            get { return (ImageSource)GetValue(OpenExternalIconProperty); }
            set { SetValue(OpenExternalIconProperty, value); }
        }

        /// <summary>
        /// These are plain auto-properties, not bindable ones. They raise no PropertyChanged, so
        /// bindings cannot update them and no listener is told when they change.
        /// </summary>
        public string BackButtonText { get; set; }
        public Color BackButtonTextColor { get; set; }
        public Color BackButtonBackgroundColor { get; set; }
        public string ForwardkButtonText { get; set; }
        public Color ForwardButtonTextColor { get; set; }
        public Color ForwardButtonBackgroundColor { get; set; }

        /// <summary>
        /// These are login values, kept with the three qualifiers for the user-name field, the
        /// password field and the login button.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UserNameCSSQualifier { get; set; }
        public string PasswordCSSQualifier { get; set; }
        public string LoginButtonCSSQualifier { get; set; }

        /// <summary>
        /// Script run on each loaded page that fills in and submits the login form.
        /// </summary>
        public string AutoLoginCssQalifierScript { get; set; }

        /// <summary>
        /// ID through IsPdfVisiblePropertyChanged repeat the bookkeeping members of the other form
        /// controls, because this class derives from View rather than MiracleStackLayout.
        /// </summary>
        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            // Passes "Source", the property that carries the page to show.
            return UIUtils.GetBindableProperty(GetType(), property, "Source");
        }
    }
}
