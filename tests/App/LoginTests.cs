using System;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.Data.Bindings;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The login page's "submitlogin" trigger logs a user in through the server, or offline with
    /// the credentials stored at an earlier login; the "logout" trigger and the settings page log out.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class LoginTests
    {
        readonly AppFixture app;

        public LoginTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Taps the login button with these values and waits for the toast that refuses them; the
        /// button answers again once the toast is gone.</summary>
        static async Task Refused(string user, string password, string toast)
        {
            int shown = Host.Toasts.Count;
            await Screen.Type("username", user);
            await Screen.Type("password", password);
            await Screen.Tap("loginButton");
            await AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(shown).Any(t => t.Contains(toast))), "the toast " + toast);
            await Task.Delay(5500);
            Assert.NotNull(await Screen.Find("loginButton"));
            Assert.Null(AppSteps.User());
        }

        [Fact]
        public async Task AKnownUserLogsInAfterAnEmptyFieldAndAWrongPasswordAreRefused()
        {
            await AppSteps.LoggedOut(app);
            await Refused("anna", "", "Please enter valid value(s) for : Password");
            await Refused("anna", "wrong", "Invalid user name or password");
            await Screen.Type("password", "anna123");
            await Screen.Tap("loginButton");
            await AppSteps.CategoryPage(app);
            Assert.Equal("anna", AppSteps.User());
            // The login downloads the entities that need one (the logout dropped their rows).
            await AppFixture.WaitFor(() => Host.Invoke(() => DataContext.GetInstance().Entity["Orders"]?.Count > 0), "the orders");
        }

        [Fact]
        public async Task OfflineOnlyAUserWhoLoggedInBeforeLogsIn()
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await AppSteps.LoggedOut(app);
            Host.AirplaneMode = true;
            try
            {
                await Refused("nobody", "anna123", "connected to the internet");
                await Refused("anna", "wrong", "connected to the internet");
                await Screen.Type("password", "anna123");
                await Screen.Tap("loginButton");
                await AppSteps.CategoryPage(app);
                Assert.Equal("anna", AppSteps.User());
            }
            finally
            {
                Host.AirplaneMode = false;
            }
        }

        [Fact]
        public async Task TheLogoutTriggerAndTheSettingsPageLogOut()
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await Screen.Tap("Account");
            await AppFixture.WaitForView("MY ACCOUNT");
            await Screen.Tap("MY ACCOUNT");
            await AppFixture.WaitForView("logoutButton");
            await Screen.Tap("logoutButton");
            await AppFixture.WaitForView("loginButton");
            Assert.Null(AppSteps.User());

            await AppSteps.LoggedIn(app, "ben", "ben123");
            await AppSteps.LoggedOut(app);
            Assert.Null(AppSteps.User());
        }
    }
}
