/*
 * Drives the order form's submit-later path and checks the server store afterwards. Each test
 * fills an order under a fresh customer name, so that store lookups by Customer find only that
 * test's rows. The server is stopped before queuing and restarted in a finally block, so later
 * tests in the shared collection find it running. SyncPageFromTheForm and Queued read the outbox
 * count from the rendered Sync page. Resolve and Proceed walk one refused submission through its
 * details, its Resolve Problem page and its confirmation dialog, and every store read or write
 * takes the store's Sync lock.
 */
extern alias mmpserver;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.BL;
using BraraTor.Data.Bindings;
using Xunit;
using mmpserver::MMPServer;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The pending queue. "Submit later" queues an order; the Sync page counts the queue and
    /// "sync now" sends it (SubmitPendingDOs); a submission the server refuses is resolved on its Resolve
    /// Problem page.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class PendingQueueTests
    {
        /// <summary>
        /// Shared fixture of the collection; it holds the in-process server whose store the
        /// assertions read.
        /// </summary>
        readonly AppFixture app;

        public PendingQueueTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>From the order form back to the category list, then its toolbar's Sync page; gives the count
        /// of the forms queue.</summary>
        static async Task<int> SyncPageFromTheForm()
        {
            // Two Back steps are needed: the first leaves the form for the page list that shows
            // ORDERS, and the second reaches the category list whose toolbar holds Sync.
            await Screen.Back();
            await AppFixture.WaitForView("ORDERS");
            await Screen.Back();
            await AppFixture.WaitForView("Sync");
            await Screen.Tap("Sync");
            await AppFixture.WaitForPage("Sync");
            // The count is taken only once the Sync page is up, because Queued matches against the
            // rendered text.
            return await Queued();
        }

        static async Task<int> Queued()
        {
            var forms = await AppFixture.WaitFor(async () =>
            {
                // Matches the Forms row in the render and captures the number after "Outbox: ";
                // while the row is not rendered yet the lambda returns null, so WaitFor keeps
                // polling.
                var row = Regex.Match(await Screen.Render(), "\"Forms\".*\"Outbox: (\\d+)\"");
                return row.Success ? row : null;
            }, "the forms row");
            // Group 1 holds only digits, so a rendered "Outbox: 3" gives 3.
            return int.Parse(forms.Groups[1].Value);
        }

        [Fact]
        public async Task AnOrderQueuedWhileTheServerIsDownIsSentBySyncNow()
        {
            await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
            string customer = SubmitTests.NewCustomer();
            await SubmitTests.FillOrder(customer, "4");
            // Stopping the server before the submit-later tap keeps the queued order from being
            // sent before the count is read.
            app.Server.Stop();
            try
            {
                await SubmitTests.TapForToast("laterButton", "Now waiting for submission");
                int queued = await SyncPageFromTheForm();
                // The check is ">= 1" rather than an exact count, because earlier tests in the
                // shared collection may have left submissions queued.
                Assert.True(queued >= 1);
            }
            finally
            {
                // The restart sits in finally, so a failed assertion does not leave the server
                // down for the rest of the collection.
                app.Server.Restart();
            }

            // The baseline is read after the restart, and the wait expects exactly one entry to
            // leave, e.g. 3 queued becomes 2.
            int before = await Queued();
            await Screen.Tap("buttonSyncId");
            await AppFixture.WaitFor(async () => await Queued() == before - 1, "the queue to drop");
            // Assert.Single requires exactly one stored order row with this customer.
            lock (app.Server.Store.Sync)
                Assert.Single(app.Server.Store.Records[2], r => Equals(r.GetValueOrDefault("Customer"), customer));
            // A server started again from its state folder (as start.sh's next run) still has the order.
            lock (app.Server.Store.Sync)
                Assert.Single(MMPStore.Load(MMPServerHost.DefaultDataFolder, app.Server.Store.StateFolder).Records[2], r => Equals(r.GetValueOrDefault("Customer"), customer));
        }

        [Fact]
        public async Task TheBackgroundServicesPingSendsTheQueue()
        {
            await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
            string customer = SubmitTests.NewCustomer();
            await SubmitTests.FillOrder(customer, "6");
            await SubmitTests.TapForToast("laterButton", "Now waiting for submission");

            // What MiracleBackgroundService does at each tick (a ping while its own tick runs returns at once).
            await AppFixture.WaitFor(async () =>
            {
                // Each poll calls the ping directly and then counts this customer's rows under the
                // lock; WaitFor repeats until the count is exactly one.
                await AppController.GetInstance().BackgroundServicePing();
                lock (app.Server.Store.Sync)
                    return app.Server.Store.Records[2].Count(r => Equals(r.GetValueOrDefault("Customer"), customer)) == 1;
            }, "the order on the server");
        }

        /// <summary>From the queue, the refused submission in row n: its details, then its Resolve Problem page.</summary>
        static async Task Resolve(string row)
        {
            // The row argument is a list path such as "#0", the queue list's first row.
            await AppFixture.WaitForPage("Forms");
            await AppFixture.WaitForView(row);
            await Screen.Tap(row);
            // Waiting for this message makes sure the opened details belong to a refused change of
            // order 1 before the resolve button is tapped.
            await AppFixture.WaitForView("Orders 1 has changed on the server");
            await Screen.Tap("btnResolveProblemId");
            await AppFixture.WaitForPage("Resolve Problem");
        }

        static async Task Proceed(string option, string confirm, string toast)
        {
            await Screen.Tap(option);
            await Screen.Tap("btnProceedId");
            var dialog = await AppFixture.WaitForDialog(confirm);
            // The toast count is taken before the OK tap, so only toasts shown after it are
            // searched and an older toast with the same text cannot end the wait.
            int shown = Host.Toasts.Count;
            // The OK button is found by its text among the dialog's choices, not by a fixed
            // position.
            await Screen.Choose(dialog.Choices.ToList().IndexOf("OK"));
            await AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(shown).Any(t => t.Contains(toast))), "the toast " + toast);
        }

        [Fact]
        public async Task ARefusedSubmissionGetsATicketIsOverwrittenOrIsDiscardedToTheDrafts()
        {
            // Two fresh names let each refused submission be told apart on the server and in the
            // ticket data.
            var customers = new[] { SubmitTests.NewCustomer(), SubmitTests.NewCustomer() };
            // The server is down while both are queued, so the background service's tick sends neither.
            foreach (var customer in customers)
            {
                await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
                await SubmitTests.FillOrder(customer, "12");
                // Both orders are typed with order number 1, the record whose Notes the test then
                // changes on the server.
                await Screen.Type("orderNo", "1");
                // The server is stopped only before the first order is queued and stays down for
                // the second.
                if (customer == customers[0])
                    app.Server.Stop();
                await SubmitTests.TapForToast("laterButton", "Now waiting for submission");
            }
            // Someone else changes order 1 meanwhile: the server refuses both changes.
            lock (app.Server.Store.Sync)
                app.Server.Store.Records[2].Single(r => Equals(r["ID"], 1))["Notes"] = "Changed " + DateTime.Now.Ticks;
            app.Server.Restart();
            // This count is taken before the sync; the final wait expects it to drop by two.
            int queued = await SyncPageFromTheForm();
            await Screen.Tap("buttonSyncId");
            // Polls on the UI thread until at least two pending submissions in the Miscellaneous
            // group carry HasFatalError.
            await AppFixture.WaitFor(() => Host.Invoke(() => DataContext.GetInstance().PendingSubmissions["Miscellaneous"].Count(p => p.HasFatalError) >= 2), "the refusals");
            await Screen.Tap("buttonPendingId");

            // Row #0 is first answered with a support ticket (do nothing), and then its Resolve
            // Problem page is opened again to overwrite.
            await Resolve("#0");
            await Screen.Tap("switchDoNothingId");
            await SubmitTests.TapForToast("btnProceedId", "Your support ticket has been successfully submitted");
            string ticketed;
            // The ticketed customer is taken from the last ticket's attached data, so the test
            // does not rely on which of the two sits in row #0.
            lock (app.Server.Store.Sync)
                ticketed = customers.Single(c => app.Server.Store.Tickets.Last().Data["attachedData"].ToString().Contains(c));
            await Screen.Tap("btnResolveProblemId");
            await AppFixture.WaitForPage("Resolve Problem");
            await Proceed("switchOverwriteId", "overwrite the data on the server", "Data Submitted Successfully");
            // After the overwrite, record 1's Customer must be the customer whose submission was
            // ticketed.
            lock (app.Server.Store.Sync)
                Assert.Equal(ticketed, app.Server.Store.Records[2].Single(r => Equals(r["ID"], 1))["Customer"]);
            await AppFixture.WaitForPage("Forms");
            await Screen.Back();
            await AppFixture.WaitForPage("Sync");
            // The pending list is reopened from the Sync page, and its row #0 is then resolved by
            // discarding.
            await Screen.Tap("buttonPendingId");

            await Resolve("#0");
            await Proceed("switchDiscardId", "discard this submission", "Your submission has been saved as draft.");
            await AppFixture.WaitForPage("Forms");
            await Screen.Back();
            await AppFixture.WaitForPage("Sync");
            await Screen.Back();
            await AppFixture.WaitForView("Sync");
            await Screen.Tap("Sync");
            await AppFixture.WaitForPage("Sync");
            // The Sync page is reopened from the category list before counting, and the queue must
            // end two lower than before the sync, e.g. 5 becomes 3.
            await AppFixture.WaitFor(async () => await Queued() == queued - 2, "the two to leave the queue");
        }
    }
}
