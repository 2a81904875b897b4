using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.StandIn;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// Issue 19: the pending queue. "Submit later" queues an order; the Sync page counts the queue and
    /// "sync now" sends it (SubmitPendingDOs); a submission the server refuses is resolved on its Resolve
    /// Problem page.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class PendingQueueTests
    {
        readonly AppFixture app;

        public PendingQueueTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>From the order form back to the category list, then its toolbar's Sync page; gives the count
        /// of the forms queue.</summary>
        static async Task<int> SyncPageFromTheForm()
        {
            await Screen.Back();
            await AppFixture.WaitForView("ORDERS");
            await Screen.Back();
            await AppFixture.WaitForView("Sync");
            await Screen.Tap("Sync");
            await AppFixture.WaitForPage("Sync");
            return await Queued();
        }

        static async Task<int> Queued()
        {
            var forms = await AppFixture.WaitFor(async () =>
            {
                var row = Regex.Match(await Screen.Render(), "\"Forms\".*\"Outbox: (\\d+)\"");
                return row.Success ? row : null;
            }, "the forms row");
            return int.Parse(forms.Groups[1].Value);
        }

        [Fact]
        public async Task AnOrderQueuedWhileTheServerIsDownIsSentBySyncNow()
        {
            await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
            string customer = "Customer " + Guid.NewGuid().ToString("N").Substring(0, 6);
            await SubmitTests.FillOrder(customer, "4");
            app.Server.Stop();
            try
            {
                await SubmitTests.TapForToast("laterButton", "Now waiting for submission");
                int queued = await SyncPageFromTheForm();
                Assert.True(queued >= 1);
            }
            finally
            {
                app.Server.Restart();
            }

            int before = await Queued();
            await Screen.Tap("buttonSyncId");
            await AppFixture.WaitFor(async () => await Queued() == before - 1, "the queue to drop");
            lock (app.Server.Store.Sync)
                Assert.Single(app.Server.Store.Records[2], r => Equals(r.GetValueOrDefault("Customer"), customer));
        }
    }
}
