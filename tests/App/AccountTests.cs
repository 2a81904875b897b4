extern alias mmpserver;

using System;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.BL;
using mmpserver::MMPServer;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The "registeruser", "forgotpassword", "changepassword" and "updateprofile" triggers of the
    /// sample app's pages, through the client's handlers to the server.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class AccountTests
    {
        readonly AppFixture app;

        public AccountTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>A user of the server that only this test uses.</summary>
        MMPUser NewUser(string login)
        {
            var user = new MMPUser { Login = login, Password = login + "1", FirstName = "Test", LastName = "User", Email = login + "@example.org" };
            lock (app.Server.Store.Sync)
                app.Server.Store.Users.Add(user);
            return user;
        }

        static async Task<string> Toast(int after, string text)
        {
            return await AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(after).FirstOrDefault(t => t.Contains(text))), "the toast " + text);
        }

        static async Task MyAccount(AppFixture app)
        {
            await AppSteps.CategoryPage(app);
            await Screen.Tap("Account");
            await AppFixture.WaitForView("MY ACCOUNT");
            await Screen.Tap("MY ACCOUNT");
            await AppFixture.WaitForView("passwordButton");
        }

        /// <summary>
        /// The login page is the root of a navigation page: Register and Forgot password are pushed onto it and
        /// back returns to it; the pages' titles (expressions) are evaluated.
        /// </summary>
        static async Task BackFromRegisterAndForgotPasswordToLogin()
        {
            await AppFixture.WaitForPage("Log in");
            foreach (var (link, title) in new[] { ("registerLink", "Register"), ("forgotLink", "Forgot password") })
            {
                await Screen.Tap(link);
                await AppFixture.WaitForPage(title);
                await Screen.Back();
                await AppFixture.WaitForPage("Log in");
            }
        }

        [Fact]
        public async Task ARegisteredUserLogsInOnEachPathToTheLoginPage()
        {
            await AppSteps.LoggedOut(app);
            await BackFromRegisterAndForgotPasswordToLogin();
            await Screen.Tap("registerLink");
            await AppFixture.WaitForView("registerButton");
            await Screen.Type("regFirstName", "Carl");
            await Screen.Type("regLastName", "Dunn");
            await Screen.Type("regEmail", "carl@example.org");
            await Screen.Type("regUserName", "carl");
            await Screen.Type("regPassword", "carl123");
            await Screen.Tap("registerButton");
            await AppSteps.Settled();
            await AppSteps.LoggedIn(app, "carl", "carl123");
            Assert.Equal("carl", AppSteps.User());

            // My account's Log out (the Logout trigger), and a start while logged out.
            await MyAccount(app);
            await Screen.Tap("logoutButton");
            // The trigger's login page can be followed by the one of the app load that Logout's InitMainPage
            // started, which takes no tap made on the first: the person waits until the page stays.
            Xamarin.Forms.Page main = null;
            var since = DateTime.UtcNow;
            await AppFixture.WaitFor(() => Host.Invoke(() =>
            {
                if (Xamarin.Forms.Application.Current.MainPage != main)
                    (main, since) = (Xamarin.Forms.Application.Current.MainPage, DateTime.UtcNow);
                return DateTime.UtcNow - since > TimeSpan.FromSeconds(3);
            }), "the main page to stay");
            await BackFromRegisterAndForgotPasswordToLogin();
            await AppSteps.LoggedIn(app, "carl", "carl123");
            await AppSteps.LoggedOut(app);
            await app.Restart();
            await BackFromRegisterAndForgotPasswordToLogin();
            await AppSteps.LoggedIn(app, "carl", "carl123");
        }

        [Fact]
        public async Task ForgotPasswordMailsAKnownUserANewPasswordAndRefusesAnUnknownOne()
        {
            var user = NewUser("fred");
            await AppSteps.LoggedOut(app);
            await Screen.Tap("forgotLink");
            await AppFixture.WaitForView("forgotButton");
            int shown = Host.Toasts.Count;
            await Screen.Type("forgotUserName", "nobody");
            await Screen.Tap("forgotButton");
            await Toast(shown, "User not found: nobody");
            await Task.Delay(5500);
            await Screen.Type("forgotUserName", "fred");
            await Screen.Tap("forgotButton");
            await Toast(shown, "new password has been sent to fred@example.org");
            Assert.Contains(app.Server.Store.Outbox, m => m.To == "fred@example.org" && m.Body.EndsWith(user.Password));
            // The action ends (its button comes back) once its toast has gone; back then returns to the login page.
            var button = (Xamarin.Forms.Button)await Screen.Find("forgotButton");
            await AppFixture.WaitFor(() => Host.Invoke(() => button.IsEnabled), "the action to end");
            await Screen.Back();
            await AppFixture.WaitForView("loginButton");
            await Screen.Type("username", "fred");
            await Screen.Type("password", user.Password);
            await Screen.Tap("loginButton");
            await AppSteps.CategoryPage(app);
            Assert.Equal("fred", AppSteps.User());
        }

        [Fact]
        public async Task AfterAPasswordChangeTheNewPasswordLogsInAndTheOldOneIsRefused()
        {
            NewUser("gina");
            await AppSteps.LoggedIn(app, "gina", "gina1");
            await MyAccount(app);
            await Screen.Type("currentPassword", "gina1");
            await Screen.Type("newPassword", "gina2");
            await Screen.Type("confirmPassword", "gina2");
            await Screen.Tap("passwordButton");
            await AppFixture.WaitFor(() => Task.FromResult(app.Server.Store.Users.First(u => u.Login == "gina").Password == "gina2"), "the new password");
            await AppSteps.LoggedOut(app);
            int shown = Host.Toasts.Count;
            await Screen.Type("username", "gina");
            await Screen.Type("password", "gina1");
            await Screen.Tap("loginButton");
            await Toast(shown, "Invalid user name or password");
            await Task.Delay(5500);
            await AppSteps.LoggedIn(app, "gina", "gina2");
        }

        [Fact]
        public async Task AProfileUpdateShowsTheNewName()
        {
            NewUser("hugo");
            await AppSteps.LoggedIn(app, "hugo", "hugo1");
            await MyAccount(app);
            await Screen.Type("profileFirstName", "Hugh");
            await Screen.Tap("profileButton");
            await AppFixture.WaitFor(() => Task.FromResult(AppController.GetInstance().LoggedInUser.FirstName == "Hugh"), "the update");
            // The open page's label bound to Login.FirstName shows the new name.
            var welcome = (Xamarin.Forms.Label)await Screen.Find("welcome");
            await AppFixture.WaitFor(() => Host.Invoke(() => welcome.Text == "Hugh"), "the new name on the page", 10);
        }
    }
}
