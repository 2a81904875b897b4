using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.BL;
using BraraTor.UI.Pages;
using Xamarin.Forms;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// Steps that bring the shared app, from whatever page it shows, to the state a test needs, through the
    /// screen as a person would: the sample app loaded, logged in as a user, logged out.
    /// </summary>
    public static class AppSteps
    {
        /// <summary>The shown page once nothing loads any more: no loading page, no intro page still in
        /// progress, no loader in front. An intro page that failed goes back to the code page.</summary>
        public static async Task<Page> Settled()
        {
            while (true)
            {
                var page = await AppFixture.WaitFor(async () =>
                {
                    var shown = await Host.Invoke(() => Host.CurrentPage);
                    bool loading = shown == null || shown is LoadingPage || Host.Dialogs.Any(d => d.Choices.Count == 0)
                        || shown.Parent is IntroPage && await Screen.Find("goBackButtonId") == null;
                    return loading ? null : shown;
                }, "the app to settle", 60);
                if (!(page.Parent is IntroPage))
                    return page;
                await Screen.Tap("goBackButtonId");
            }
        }

        /// <summary>The sample app is loaded: the code page, where it asks, gets the app code.</summary>
        public static async Task<Page> AppLoaded()
        {
            var page = await Settled();
            if (!(page is GetAppIDPage))
                return page;
            await Screen.Type("appIDEntryId", "DEMO");
            return await Settled();
        }

        /// <summary>The login of the user logged in, else null.</summary>
        public static string User()
        {
            var user = AppController.GetInstance().LoggedInUser;
            return user != null && user.IsLoggedIn ? user.LoginID : null;
        }

        /// <summary>Logged in, on the category list; a restart brings it there from another page.</summary>
        public static async Task<Page> CategoryPage(AppFixture app)
        {
            var page = await AppLoaded();
            if (!IsCategoryList(page))
                await app.Restart();
            return await AppFixture.WaitFor(() => Host.Invoke(() => IsCategoryList(Host.CurrentPage) && Host.Dialogs.Count == 0 ? Host.CurrentPage : null), "the category page");
        }

        static bool IsCategoryList(Page page) => page?.Parent is BraraTor.UI.Pages.CategoryPage category && category.Navigation.NavigationStack.Count == 1;

        /// <summary>Logged out (through the settings page), on the login page.</summary>
        public static async Task<Page> LoggedOut(AppFixture app)
        {
            await AppLoaded();
            if (User() != null)
            {
                await CategoryPage(app);
                await Screen.Tap("Settings");
                await AppFixture.WaitForView("logoutId");
                await Screen.Tap("logoutId");
                var confirm = await AppFixture.WaitForDialog("log out");
                await Screen.Choose(confirm.Choices.ToList().IndexOf("Yes"));
            }
            else if (await Screen.Find("loginButton") == null)
                await app.Restart();
            await AppFixture.WaitForView("loginButton");
            return await Settled();
        }

        /// <summary>Logged in as this user, on the category list.</summary>
        public static async Task<Page> LoggedIn(AppFixture app, string user, string password)
        {
            await AppLoaded();
            if (User() != user)
            {
                await LoggedOut(app);
                await Screen.Type("username", user);
                await Screen.Type("password", password);
                await Screen.Tap("loginButton");
            }
            return await CategoryPage(app);
        }
    }
}
