/*
 * Logs in as anna, opens the settings page and checks two of its actions on the shared app. A
 * saved region still shows after a restart. Clear Application sends the app back to the app-code
 * page with nobody logged in. OpenSettings waits for the region view, so each test begins with the
 * page's controls present.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The settings page shows the app's settings with their stored values; save stores them, clear
    /// application forgets the app.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class SettingsTests
    {
        readonly AppFixture app;

        public SettingsTests(AppFixture app)
        {
            this.app = app;
        }

        static async Task OpenSettings(AppFixture app)
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await Screen.Tap("Settings");
            await AppFixture.WaitForView("region");
        }

        [Fact]
        public async Task ASavedSettingIsShownAgainFromTheStore()
        {
            await OpenSettings(app);
            await Screen.Type("region", "South");
            // Toasts are counted before the tap, so the wait matches only a toast shown after this
            // save and not one left by an earlier test.
            int shown = Host.Toasts.Count;
            await Screen.Tap("saveSettingsId");
            await AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(shown).Any(t => t.Contains("settings have been saved"))), "the saved toast");
            // The restart keeps the app's files, so the region shown afterwards has to come from
            // the store.
            await app.Restart();
            await OpenSettings(app);
            // The page shows the settings it was made with, then again once their stored values are loaded.
            await AppFixture.WaitFor(async () => await Screen.Find("region") is MiracleEntry region && await Host.Invoke(() => region.Text == "South"), "the saved region", 10);
        }

        [Fact]
        public async Task ClearApplicationForgetsTheAppAndTheLogin()
        {
            await OpenSettings(app);
            await Screen.Tap("clearApplicationId");
            var confirm = await AppFixture.WaitForDialog("Clear All Application Settings?");
            await Screen.Choose(confirm.Choices.ToList().IndexOf("Yes"));
            await AppFixture.WaitForPage(nameof(GetAppIDPage));
            // Loading DEMO again leaves the login page for the tests that follow, and with no user
            // there the stored login is shown to be gone.
            await AppSteps.AppLoaded();
            Assert.NotNull(await Screen.Find("loginButton"));
            Assert.Null(AppSteps.User());
        }
    }
}
