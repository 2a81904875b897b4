/*
 * The page tests open forms through SubmitTests.OnPage and check the views they render by id.
 * View<T> finds a view and asserts its exact type, and ServerOrders counts the order records the
 * server holds, to show that a refused submit stored nothing. The three tests cover the control
 * kinds with their bound values, validation messages and marks, and the local triggers, including
 * a confirm dialog answered "No" and then "Yes".
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Xamarin.Forms;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// A page opened from its category is rendered from metadata (UIProcessor.ProcessPage,
    /// MiracleDynamicContentPage), one view per control through its ControlDO, with its bindings evaluated
    /// against the page context; its validations stop a submit; the local triggers do what they say.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class PageTests
    {
        readonly AppFixture app;

        public PageTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Assert.IsType fails on null and on any other type, subclasses included, and gives back
        /// the view typed as T.
        /// </summary>
        static async Task<T> View<T>(string id) where T : Element => Assert.IsType<T>(await Screen.Find(id));

        int ServerOrders()
        {
            // Counted under the store's Sync lock.
            lock (app.Server.Store.Sync)
                return app.Server.Store.Records[2].Count;
        }

        [Fact]
        public async Task APageRendersEachControlKindWithItsBindings()
        {
            Assert.Equal("New order", (await SubmitTests.OnPage(app, "Orders", "NEW ORDER")).Title);
            Assert.Equal("Order details", (await View<MiracleLabel>("orderTitle")).Text);
            Assert.Equal("Anna", (await View<MiracleLabel>("takenBy")).Text);
            Assert.Equal("Customer", (await View<MiracleEntry>("customer")).Placeholder);
            // Only the date part is compared, because the picker's default carries no time that
            // matters here.
            Assert.Equal(DateTime.Today, (await View<MiracleDatePicker>("deliveryDate")).Date.Date);
            await View<MiracleSwitch>("urgent");
            await View<MiracleEditor>("notes");
            await View<MiracleTimePicker>("deliveryTime");
            Assert.Equal(50, (await View<MiracleSlider>("discount")).slider.Maximum);
            Assert.Equal(1, (await View<MiracleStepper>("boxes")).Value);
            // The segments must match in this exact order.
            Assert.Equal(new object[] { "Cash", "Card", "Invoice" }, (await View<MiracleSegmentedControl>("payment")).ItemsSource.Cast<object>());
            // The phone entry is nested inside the "contact" stack layout, not placed on the page
            // beside it.
            Assert.Contains(await View<MiracleEntry>("contactPhone"), (await View<MiracleStackLayout>("contact")).Children);
            var pager = await View<MiraclePagerView>("help");
            Assert.Equal(new[] { "Products", "Terms" }, pager.Titles);
            var products = await View<MiracleListView>("productList");
            // The templated cells are built on the UI thread, so their label texts are read there.
            Assert.Equal(new[] { "Apples", "Pears", "Plums" }, await Host.Invoke(() =>
                ((ITemplatedItemsView<Cell>)products).TemplatedItems.Select(c => ((Label)((ViewCell)c).View).Text).ToList()));
            // Typing a title into the pager switches its tab. After the switch the "Terms" tab's
            // label is found, and the "Products" tab's list no longer is.
            await Screen.Type("help", "Terms");
            Assert.Equal("Orders placed before noon are delivered the next day.", (await View<MiracleLabel>("terms")).Text);
            Assert.Null(await Screen.Find("productList"));

            // Not preloaded: the page's controls come with getPageMetaData when it opens.
            Assert.Equal("Documents", (await SubmitTests.OnPage(app, "Documents", "DOCUMENTS")).Title);
            await View<MiracleListView>("documentList");
            await View<MiracleImagePicker>("photo");
            Assert.Equal("Upload photo", (await View<MiracleButton>("uploadButton")).Text);
        }

        [Fact]
        public async Task FailedValidationsMarkTheirControlsAndStopTheSubmit()
        {
            await SubmitTests.OnPage(app, "Orders", "NEW ORDER");
            // Taken first, so the end of the test can show that neither refused submit added an
            // order on the server.
            int orders = ServerOrders();
            // An empty form names every required field, in one toast.
            await SubmitTests.TapForToast("submitButton", "Please enter valid value(s) for : Customer, Product, Quantity");
            Assert.True((await View<MiracleEntry>("customer")).IsValidationFailed);
            // Notes is not required, so it stays unmarked.
            Assert.False((await View<MiracleEditor>("notes")).IsValidationFailed);

            // The button answers again only after the refusal, so the next tap waits for it to be
            // enabled.
            await AppFixture.WaitFor(async () => ((VisualElement)await Screen.Find("submitButton")).IsEnabled, "the submit button", 10);
            await SubmitTests.FillOrder("X", "many");
            // 201 characters is one past the 200-character limit.
            await Screen.Type("notes", new string('x', 201));
            // Each failed rule is listed on its own line, as "field - message".
            await SubmitTests.TapForToast("submitButton", "Customer - 2 to 40 characters\nQuantity - Quantity must be a whole number\nNotes - At most 200 characters");
            Assert.True((await View<MiracleEntry>("quantity")).IsValidationFailed);
            Assert.True((await View<MiracleEditor>("notes")).IsValidationFailed);
            Assert.Equal(orders, ServerOrders());
        }

        [Fact]
        public async Task TheLocalTriggersNavigateToastPromptSetAVariableConfirmAndClose()
        {
            // The register link works from the login page, before any login.
            await AppSteps.LoggedOut(app);
            await Screen.Tap("registerLink");
            await AppFixture.WaitForPage("Register");

            await SubmitTests.OnPage(app, "Orders", "ORDERS");
            // Before "Remember region" runs, the label may be null or empty, and both count as "".
            Assert.Equal("", (await View<MiracleLabel>("regionLabel")).Text ?? "");
            await SubmitTests.TapForToast("toastButton", "Orders\nOrders are synced every hour");
            await Screen.Tap("promptButton");
            var prompt = await AppFixture.WaitForDialog("Tap an order to open it");
            Assert.Equal("Help", prompt.Title);
            await Screen.Choose(prompt.Choices.ToList().IndexOf("OK"));
            await Screen.Tap("rememberButton");
            // The open page's label bound to the global variable shows what the "Remember region" button set.
            await AppFixture.WaitFor(async () => (await View<MiracleLabel>("regionLabel")).Text == "North", "the region label", 10);

            await Screen.Tap("confirmButton");
            var confirm = await AppFixture.WaitForDialog("Close the orders page?");
            // "No" ends the action there: its "Close" trigger does not run.
            await Screen.Choose(confirm.Choices.ToList().IndexOf("No"));
            // The pause gives a wrongly run "Close" trigger time to close the page before the
            // button is checked.
            await Task.Delay(1000);
            Assert.NotNull(await Screen.Find("confirmButton"));
            await Screen.Tap("confirmButton");
            confirm = await AppFixture.WaitForDialog("Close the orders page?");
            await Screen.Choose(confirm.Choices.ToList().IndexOf("Yes"));
            // "Yes" runs "Close", which goes back to the category's page list.
            await AppFixture.WaitForPage(nameof(CategoryChildSelectorPage));
        }
    }
}
