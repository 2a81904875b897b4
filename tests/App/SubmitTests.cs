/*
 * Tests submitting, validating and drafting orders through the New order form, checking both the
 * in-process server's store and the rendered pages. OnPage, FillOrder, TapForToast and NewCustomer
 * are internal helpers that the pending-queue and sync tests also call. ServerOrders filters the
 * orders record list by customer under the store's Sync lock. Rows counts list rows by probing
 * "#0", "#1" and so on until one is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The sample form "New order" (page 4) submits an order ("submitdata") and saves it as
    /// a draft ("savedraft"), which the drafts page ("showdrafts") lists, reopens and removes.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class SubmitTests
    {
        /// <summary>
        /// Index of the orders list in the server store's Records.
        /// </summary>
        const int Orders = 2;

        readonly AppFixture app;

        public SubmitTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Logged in as anna, on the page of this category that the category's list names (upper case).</summary>
        internal static async Task<Page> OnPage(AppFixture app, string category, string page)
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await Screen.Tap(category);
            await AppFixture.WaitForView(page);
            await Screen.Tap(page);
            // Waits on the UI thread until the current page is a MiracleDynamicContentPage and
            // returns it; the page argument also labels the wait.
            return await AppFixture.WaitFor(() => Host.Invoke(() => Host.CurrentPage is BraraTor.UI.Pages.Dynamic.MiracleDynamicContentPage shown ? shown : null), page);
        }

        /// <summary>Fills the order form's required fields.</summary>
        internal static async Task FillOrder(string customer, string quantity)
        {
            await Screen.Type("customer", customer);
            await Screen.Type("product", "Pears");
            await Screen.Type("quantity", quantity);
        }

        /// <summary>Taps the view and waits for a toast with this text.</summary>
        internal static async Task TapForToast(string id, string toast)
        {
            // Counting toasts before the tap restricts the search to toasts shown after it.
            int shown = Host.Toasts.Count;
            await Screen.Tap(id);
            await AppFixture.WaitFor(() => Task.FromResult(Host.Toasts.Skip(shown).Any(t => t.Contains(toast))), "the toast " + toast);
        }

        /// <summary>
        /// ToList runs inside the lock, so the caller gets its own list that later store changes do
        /// not alter.
        /// </summary>
        List<Dictionary<string, object>> ServerOrders(string customer)
        {
            lock (app.Server.Store.Sync)
                return app.Server.Store.Records[Orders].Where(r => Equals(r.GetValueOrDefault("Customer"), customer)).ToList();
        }

        /// <summary>
        /// Six hex characters of a new GUID give a name no other test uses, e.g. "Customer 3f9a1c".
        /// </summary>
        internal static string NewCustomer() => "Customer " + Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public async Task ASubmittedOrderIsStoredOnTheServerAndListedOnTheOrdersPage()
        {
            await OnPage(app, "Orders", "NEW ORDER");
            string customer = NewCustomer();
            await FillOrder(customer, "7");
            await TapForToast("submitButton", "Data Submitted Successfully");

            var order = Assert.Single(ServerOrders(customer));
            // The quantity is typed as text but must be stored as the int 7.
            Assert.Equal(7, order["Quantity"]);
            await Screen.Back();
            await AppFixture.WaitForView("ORDERS");
            await Screen.Tap("ORDERS");
            // Polls the rendered Orders page until the new customer appears in it.
            await AppFixture.WaitFor(async () => (await Screen.Render()).Contains(customer), "the order in the list");
        }

        [Fact]
        public async Task AnInvalidFormIsNotSentAndAServerErrorIsShownWithTheFormKept()
        {
            await OnPage(app, "Orders", "NEW ORDER");
            string customer = NewCustomer();
            await Screen.Type("quantity", "3");
            // With only a quantity typed, the form's own check names the two empty required
            // fields, and nothing is sent.
            await TapForToast("submitButton", "Please enter valid value(s) for : Customer, Product");
            await Task.Delay(5500);

            // The quantity passes the form's own check, but does not fit the server's int field.
            await FillOrder(customer, "99999999999");
            // The server's refusal comes back as a toast naming the field and the value.
            await TapForToast("submitButton", "Quantity: \"99999999999\" is not a valid int");
            Assert.Empty(ServerOrders(customer));
            // The typed customer is still in its field after the refusal.
            Assert.Equal(customer, ((Entry)await Screen.Find("customer")).Text);
        }

        static async Task<int> Rows()
        {
            int rows = 0;
            // Stops at the first missing index, so an empty list gives 0.
            while (await Screen.Find("#" + rows) != null)
                rows++;
            return rows;
        }

        [Fact]
        public async Task ADraftIsListedWithItsDatesReopensFilledAndIsRemovedAfterConfirmation()
        {
            await OnPage(app, "Orders", "NEW ORDER");
            string customer = NewCustomer();
            await FillOrder(customer, "5");
            await Screen.Type("payment", "Card");
            await TapForToast("draftButton", "Draft saved Successfully");

            // Drafts are reached from the My account page of the Account category.
            await OnPage(app, "Account", "MY ACCOUNT");
            await Screen.Tap("draftsButton");
            await AppFixture.WaitForPage("Drafts");
            await AppFixture.WaitForView("#0");
            // The count before removal; the test later expects one fewer.
            int drafts = await Rows();
            var row = await Screen.Render();
            // The render of row #0 must show the form's name and both date labels, each with some
            // value.
            Assert.Matches("#0 \"New order\" \"Created On: [^\"]+\" \"Updated: [^\"]+\"", row);

            await Screen.Tap("#0");
            // Waits until the reopened form's customer field holds the saved name.
            await AppFixture.WaitFor(async () => (await Screen.Find("customer") as Entry)?.Text == customer, "the draft's values");
            Assert.Equal("5", ((Entry)await Screen.Find("quantity")).Text);
            // The segmented control must come back with the saved choice selected.
            Assert.Equal("Card", ((BraraTor.UI.Controls.MiracleSegmentedControl)await Screen.Find("payment")).SelectedValue);
            await Screen.Back();
            await AppFixture.WaitForPage("Drafts");

            await Screen.Tap("buttonRemoveId");
            var confirm = await AppFixture.WaitForDialog("Do you want to remove this draft?");
            // The Remove choice is found by its text.
            await Screen.Choose(confirm.Choices.ToList().IndexOf("Remove"));
            await AppFixture.WaitFor(async () => await Rows() == drafts - 1, "the draft to go");
            await Screen.Back();
            await Screen.Tap("draftsButton");
            await AppFixture.WaitForPage("Drafts");
            // Reopening the drafts page checks that the removal lasts beyond the list already on
            // screen.
            Assert.Equal(drafts - 1, await Rows());
        }
    }
}
