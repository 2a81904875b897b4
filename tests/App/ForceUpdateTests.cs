/*
 * The test submits an order after raising the server's version of page 4, so the server refuses
 * the form as out of date and ForceUpdatePage opens. Its retry shows a toast and keeps the page
 * while offline, and completes once the network is back. SubmitOrder fills and submits the
 * new-order form from the category list, and Toasted matches only toasts shown after a given
 * count, so earlier toasts with the same text cannot satisfy it.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.UI.Pages;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The server refuses a form older than its page with the force-update text; ForceUpdatePage
    /// opens and its update (PerformForceUpdateProcess) downloads the metadata again and goes back to the app.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class ForceUpdateTests
    {
        readonly AppFixture app;

        public ForceUpdateTests(AppFixture app)
        {
            this.app = app;
        }

        static async Task SubmitOrder(string customer)
        {
            await Screen.Tap("Orders");
            await AppFixture.WaitForView("NEW ORDER");
            await Screen.Tap("NEW ORDER");
            await AppFixture.WaitForView("submitButton");
            await Screen.Type("customer", customer);
            await Screen.Type("product", "Apples");
            await Screen.Type("quantity", "2");
            await Screen.Tap("submitButton");
        }

        /// <summary>A toast with this text is shown after the first toasts shown.</summary>
        static Task Toasted(string text, int shown) => AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(shown).Any(t => t.Contains(text))), "the toast " + text);

        [Fact]
        public async Task AFormChangedOnTheServerForcesTheUpdateWhichRetriesOnceTheServerIsReachable()
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            var page = app.Server.Store.FindPage(4);
            // The app's stored copy of page 4 is now one version behind the server's.
            app.Server.Store.Change(a => page.version++, page);
            await SubmitOrder("Old form");
            await AppFixture.WaitForPage(nameof(ForceUpdatePage));
            Host.AirplaneMode = true;
            try
            {
                await AppFixture.WaitForView("retryButtonId");
                // Taken before the tap, so only the retry's own toast counts.
                int shown = Host.Toasts.Count;
                await Screen.Tap("retryButtonId");
                await Toasted("You must be connected to the internet in order to processes", shown);
                Assert.IsType<ForceUpdatePage>(await Host.Invoke(() => Host.CurrentPage));
            }
            finally
            {
                Host.AirplaneMode = false;
            }
            int toasts = Host.Toasts.Count;
            await Screen.Tap("retryButtonId");
            await Toasted("Force app update completed", toasts);
            await AppFixture.WaitForView("Orders");

            toasts = Host.Toasts.Count;
            // The form downloaded by the update now matches the server's version, so the submit is
            // accepted.
            await SubmitOrder("New form");
            await Toasted("Data Submitted Successfully", toasts);
            // Records are read under the store's Sync lock.
            lock (app.Server.Store.Sync)
                Assert.Contains(app.Server.Store.Records[2], r => Equals(r["Customer"], "New form"));
            await Screen.Back();
        }
    }
}
