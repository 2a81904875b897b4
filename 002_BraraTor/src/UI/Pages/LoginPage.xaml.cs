/*
 * Login screen that runs the app controller's login trigger when the button is pressed, and opens
 * a web mail compose page to request a password reset.
 */
using System;
using Xamarin.Forms;

using BraraTor.Localization;
using Microsoft.AppCenter.Analytics;
using BraraTor.BL;
using BraraTor.Common;
using BraraTor.UI.Utils;
using Xamarin.Forms.Xaml;
using App = Xamarin.Forms.Application;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// 
    /// Login Page 
    /// 
    /// - username & password submit 
    /// 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class LoginPage : ContentPage
    {
        [Obsolete]
        public LoginPage() {
            InitializeComponent();

            // The entry fields start filled with PlatformConstants values.
            entryUsername.Text = PlatformConstants.LOGIN_DEVELOPMENT_USERNAME;
            entryPassword.Text = PlatformConstants.LOGIN_DEVELOPMENT_PASSWORD;

            this.lbResetPassword.Clicked += Lbl_Clicked;

            //Login button
            this.btnLogin.Clicked += Button_Clicked;
        }

        private async void Lbl_Clicked(object sender, EventArgs e) {
            string mail = PlatformConstants.ADMIN_EMAIL;
            string sub = "Potential reset password";
            string content = "Username:{0} \r\nPassword:{1}";

            // The admin address, subject and body template are formatted into a mail compose URL,
            // which is opened in a WebviewPage pushed on the main page's navigation.
            string url = string.Format("http://mail.google.com/mail/?view=cm&fs=1&to={0}&su={1}&body={2}", mail, sub, content);
            await App.Current.MainPage.Navigation.PushAsync(new WebviewPage(url, "Reset Password"));
        }

        [Obsolete]
        private async void Button_Clicked(object sender, EventArgs e) {
            try {
                // Runs the EvLogin trigger of the PageLogin page, passing the login button and
                // this page's binding context as PageContext. The cast yields null when the
                // binding context is of any other type.
                await DataBindingHandler.RunTriggerActionAppController("PageLogin", "EvLogin", new ActionArgs { UIControl = this.btnLogin, PageContext = this.BindingContext as Data.Bindings.PageContext });

                 // The analytics event is sent only when the trigger completes without throwing.
                 Analytics.TrackEvent(GlobalConsts.ANALYTIC_LOGIN_BTN_CLICK);
            } catch (Exception x) {
                // Any failure is written to the console, and its message is shown in a Login
                // alert.
                Console.WriteLine(x.Message);
                await DisplayAlert("Login", x.Message, "OK");
            }
        }
       
    }
}
