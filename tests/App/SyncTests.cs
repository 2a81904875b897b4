/*
 * Checks two things: that syncing the Orders entity brings the app's local orders in line with the
 * server store, and that a page definition changed on the server shows after the app restarts.
 * TapInRow finds a list row by a label's text and taps a view inside that row. LocalCustomers
 * reads each held order's customer on the UI thread. SyncOrdersUntil uses both to tap the Orders
 * sync button and then polls until a condition on those customers holds.
 */
extern alias mmpserver;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.Data.Bindings;
using Xamarin.Forms;
using Xunit;
using ButtonControl = mmpserver::BraraTor.MMPServiceClient.ButtonControl;
using MMPStore = mmpserver::MMPServer.MMPStore;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// "Sync now" on the Sync page (getEntityData with the local row hashes) and the app update
    /// found by CheckAppUpdates at the start.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class SyncTests
    {
        const int Orders = 2;

        readonly AppFixture app;

        public SyncTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Taps the view with this AutomationId in the row of the list that shows the text.</summary>
        internal static async Task TapInRow(string list, string text, string id)
        {
            var row = await AppFixture.WaitFor(async () =>
            {
                // Walks rows list#0, list#1 and so on until one is missing; the row with a label
                // showing the text yields the path of its view with this id, or null while that
                // view is not rendered, so WaitFor polls again.
                for (int i = 0; ; i++)
                {
                    var cell = await Screen.Find(list + "#" + i) as ViewCell;
                    if (cell == null)
                        return null;
                    if (await Host.Invoke(() => cell.View.Descendants().OfType<Label>().Any(l => l.Text == text)))
                        return await Screen.Find(list + "#" + i + "/" + id) != null ? list + "#" + i + "/" + id : null;
                }
            }, "the row " + text);
            await Screen.Tap(row);
        }

        /// <summary>The customers of the orders the app holds.</summary>
        static Task<List<string>> LocalCustomers() => Host.Invoke(() =>
            DataContext.GetInstance().Entity["Orders"]?.Select(o => o.EntityDataDO.Data["Customer"] as string).ToList() ?? new List<string>());

        async Task SyncOrdersUntil(Func<List<string>, bool> synced)
        {
            await SyncTests.TapInRow("listViewId", "Orders", "buttonSyncId");
            await AppFixture.WaitFor(async () => synced(await LocalCustomers()), "the orders to sync");
        }

        [Fact]
        public async Task SyncNowBringsAddedAndChangedOrdersAndDropsRemovedOnes()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            string kept = "Kept " + tag, changed = "Changed " + tag, removed = "Removed " + tag, added = "Added " + tag;
            // Order reads rows when it is called to compute the next ID, and it is called only
            // inside the locks below.
            var rows = app.Server.Store.Records[Orders];
            Dictionary<string, object> Order(string customer)
            {
                // Each new order's ID is one above the current largest, e.g. 57 after 56.
                int id = rows.Max(r => (int)r["ID"]) + 1;
                return new Dictionary<string, object> { { "ID", id }, { "Customer", customer }, { "Product", "Pears" }, { "Quantity", 1 }, { "Urgent", false } };
            }
            lock (app.Server.Store.Sync)
            {
                rows.Add(Order(kept));
                rows.Add(Order(removed));
            }
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await Screen.Tap("Sync");
            await AppFixture.WaitForPage("Sync");
            // The first sync must bring both the kept order and the one that is removed later.
            await SyncOrdersUntil(local => local.Contains(kept) && local.Contains(removed));

            lock (app.Server.Store.Sync)
            {
                // The kept order's customer is renamed on the server, so after the next sync the
                // app must hold the new name and not the old one.
                rows.First(r => Equals(r["Customer"], kept))["Customer"] = changed;
                rows.Add(Order(added));
                rows.RemoveAll(r => Equals(r["Customer"], removed));
            }
            // The wait is only for the added order; the assertions after it then check the rename
            // and the removal.
            await SyncOrdersUntil(local => local.Contains(added));

            var customers = await LocalCustomers();
            Assert.Contains(changed, customers);
            Assert.DoesNotContain(kept, customers);
            Assert.DoesNotContain(removed, customers);
        }

        [Fact]
        public async Task APageChangedOnTheServerShowsChangedAfterTheNextStart()
        {
            var store = app.Server.Store;
            // Finds the control with identifier toastButton among page 5's controls and keeps its
            // text for restoring.
            var button = (ButtonControl)MMPStore.Controls(store.FindPage(5)).First(c => c.identifier == "toastButton");
            string text = button.text;
            await AppSteps.LoggedIn(app, "anna", "anna123");
            // The label is changed on the server after login, and the new text is looked for only
            // after app.Restart.
            store.Change(a => button.text = "Show the message", store.FindPage(5));
            try
            {
                await app.Restart();
                await SubmitTests.OnPage(app, "Orders", "ORDERS");
                await AppFixture.WaitForView("Show the message");
            }
            finally
            {
                // The original text is put back in finally, so other tests see the page as it was.
                store.Change(a => button.text = text, store.FindPage(5));
            }
        }
    }
}
