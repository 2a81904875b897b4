/*
 * Describes a web view control: it is copied from the service and rendered as a MiracleWebView
 * that fills the available space. The rendered view gets navigation button texts and colors with
 * fixed fallbacks, plus an optional "open in external browser" bar. It also gets an auto-login
 * script. GetCssQalifier builds that script from CSS selectors and stored credentials, and
 * EscapeJavaScript escapes every value inserted into it.
 */
using System;
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using BraraTor.Logging;

namespace BraraTor.Data.DO
{
    public class WebViewControlDO : ControlDO
    {
        private static Logger log = Logger.GetInstance("MiracleListViewRenderer");
        
        /// <summary>
        /// Only the parameterless constructor defaults the bar to shown. The service constructor
        /// takes its value from the service instead.
        /// </summary>
        public WebViewControlDO() {
            ShowOpenInExternalBrowserBar = true;
        }

        public WebViewControlDO(MMPServiceClient.WebViewControl webViewControl) : base(webViewControl)
        {
            this.Source = webViewControl.source;

            this.BackButtonText = webViewControl.backButtonText;
            this.ForwardButtonText = webViewControl.forwardButtonText;
            this.BackButtonTextColor = webViewControl.backButtonTextColor;
            this.ForwardButtonTextColor = webViewControl.forwardButtonTextColor;
            this.ForwardButtonBackgroundColor = webViewControl.forwardButtonBackgroundColor;
            this.BackButtonBackgroundColor = webViewControl.backButtonBackgroundColor;
            this.ShowOpenInExternalBrowserBar = webViewControl.showOpenInExternalBrowserBar;
            this.ExternalBrowserBarColor = webViewControl.externalBrowserBarColor;
            this.ExternalBrowserBarIcon = webViewControl.externalBrowserBarIcon;
            this.ExternalBrowserBarText = webViewControl.externalBrowserBarText;
            this.ExternalBrowserBarTextColor = webViewControl.externalBrowserBarTextColor;
            this.UserName = webViewControl.userName;
            this.Password = webViewControl.password;
            this.UserNameCSSQualifier = webViewControl.userNameCSSQualifier;
            this.PasswordCSSQualifier = webViewControl.passwordCSSQualifier;
            this.LoginButtonCSSQualifier = webViewControl.loginButtonCSSQualifier;
        }

        #region Properties

        public String Source { get; set; }

        public string BackButtonText { get; set; }

        public string BackButtonTextColor { get; set; }

        public string BackButtonBackgroundColor { get; set; }

        public string ForwardButtonText { get; set; }

        public string ForwardButtonTextColor { get; set; }

        public string ForwardButtonBackgroundColor { get; set; }

        public bool ShowOpenInExternalBrowserBar { get; set; } //Default On

        public string ExternalBrowserBarColor { get; set; }

        public string ExternalBrowserBarIcon { get; set; }

        public string ExternalBrowserBarText { get; set; }

        public string ExternalBrowserBarTextColor { get; set; }

        /// Credentials auto-login
        public String UserName { get; set; }
        public String Password { get; set; }

        public string UserNameCSSQualifier { get; set; }
        public string PasswordCSSQualifier { get; set; }
        public string LoginButtonCSSQualifier { get; set; }

        #endregion

        #region View management

        /// <summary>
        /// Button colors fall back to white text on a dark grey background when no valid hex is
        /// given. ContainsScrollView is set because the web view scrolls by itself.
        /// </summary>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleWebView webView = new MiracleWebView
            {
                Source = new UrlWebViewSource
                {
                    Url = this.Source
                },
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                BackButtonText = this.BackButtonText,
                BackButtonTextColor = this.ColorFromHex(this.BackButtonTextColor, Color.FromHex("#FFFFFF")),
                BackButtonBackgroundColor = this.ColorFromHex(this.BackButtonBackgroundColor, Color.FromHex("#444444")),
                ForwardkButtonText = this.ForwardButtonText,
                ForwardButtonTextColor = this.ColorFromHex(this.ForwardButtonTextColor, Color.FromHex("#FFFFFF")),
                ForwardButtonBackgroundColor = this.ColorFromHex(this.ForwardButtonBackgroundColor, Color.FromHex("#444444")),

                UserName = this.UserName,
                Password = this.Password,
                UserNameCSSQualifier = this.UserNameCSSQualifier,
                PasswordCSSQualifier = this.PasswordCSSQualifier,
                LoginButtonCSSQualifier = this.LoginButtonCSSQualifier
            };

            webView.AutoLoginCssQalifierScript = GetCssQalifier();
            webView.ShowOpenExternal = ShowOpenInExternalBrowserBar;
            // Bar settings are assigned only when configured, so MiracleWebView's own values stay
            // in place otherwise.
            if (ExternalBrowserBarColor != null)
                webView.OpenExternalBackgroundColor = this.ColorFromHex(ExternalBrowserBarColor, Color.FromHex("#FCEB9D"));
            if (ExternalBrowserBarTextColor != null)
                webView.OpenExternalTextColor = this.ColorFromHex(ExternalBrowserBarTextColor, Color.FromHex("#FFFFFF"));
            if (ExternalBrowserBarText != null)
                webView.OpenExternalMessage = ExternalBrowserBarText;

            // The icon name is resolved through AssetManager for the current app.
            if (ExternalBrowserBarIcon != null)
                webView.OpenExternalIcon = BL.AssetManager.ResolveFile(context.AppID, ExternalBrowserBarIcon);

            return new ViewRendereResult()
            {
                ContainsScrollView = true,
                View = webView,
            };
        }

        /// <summary>
        /// Builds a self-invoking script that fills the username, then the password, then clicks
        /// the login button. Each step is guarded by a querySelector null check, so elements
        /// missing from the page are skipped. With selectors "#u", "#p", "#go" and user "user1",
        /// the first statement is
        /// if(document.querySelector('#u')!=null)document.querySelector('#u').value='user1';.
        /// </summary>
        private String GetCssQalifier()
        {
            var cssQalifier = new System.Text.StringBuilder();
            cssQalifier.Append("(function(){");
            if (!String.IsNullOrWhiteSpace(this.UserNameCSSQualifier) && !String.IsNullOrWhiteSpace(this.UserName))
            {
                cssQalifier.Append($"if(document.querySelector('{EscapeJavaScript(UserNameCSSQualifier)}')!=null)");
                cssQalifier.Append($"document.querySelector('{EscapeJavaScript(UserNameCSSQualifier)}').value='{EscapeJavaScript(this.UserName)}';");
            }

            // Unlike the username step, this checks only the selector. A null Password escapes to
            // null and is interpolated as an empty string.
            if (!String.IsNullOrEmpty(this.PasswordCSSQualifier) && !String.IsNullOrWhiteSpace(this.PasswordCSSQualifier))
            {
                cssQalifier.Append($"if(document.querySelector('{EscapeJavaScript(PasswordCSSQualifier)}')!=null)");

                cssQalifier.Append($"document.querySelector('{EscapeJavaScript(PasswordCSSQualifier)}').value=\"{EscapeJavaScript(this.Password)}\";");
            }

            if (!String.IsNullOrEmpty(this.LoginButtonCSSQualifier))
            {
                cssQalifier.Append($"if(document.querySelector('{EscapeJavaScript(LoginButtonCSSQualifier)}')!=null)");
                cssQalifier.Append($"document.querySelector('{EscapeJavaScript(LoginButtonCSSQualifier)}').click();");
            }
                
            cssQalifier.Append("})();");

            return cssQalifier.ToString();
        }

        /// <summary>
        /// Backslashes are escaped first so that the backslashes added by the later replacements
        /// are not doubled. For example, it's becomes it\'s. Both quote kinds are escaped because
        /// the script wraps values in single quotes and double quotes.
        /// </summary>
        private static string EscapeJavaScript(string value)
        {
            if (value == null)
                return null;

            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        #endregion
    }
}
