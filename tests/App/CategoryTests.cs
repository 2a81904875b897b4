/*
 * The category tests drive the shared app, which each test takes over from whatever page the one
 * before left, so each first brings it to the user it needs through AppSteps. Rows reads the shown
 * list cell by cell, WaitForRows polls until that list matches exactly, and Home steps back to the
 * root category list. The pull test changes the server's store and removes its category again in
 * finally, so the tests after it see the sample categories.
 */
extern alias mmpserver;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.UI.Pages;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;
using Xunit;
using Contract = mmpserver::BraraTor.MMPServiceClient;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The CategoryPage lists the categories the user may see, a category opens its
    /// CategoryChildSelectorPage, a page there opens the form; the search lists matching forms; pulling a
    /// list brings the categories (GetUpdatedCategories) and a category's pages (GetUpdatedPages) changed
    /// on the server.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class CategoryTests
    {
        readonly AppFixture app;

        /// <summary>
        /// xUnit passes in the one AppFixture shared by the whole "App" collection.
        /// </summary>
        public CategoryTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>The name each row of the first list shows.</summary>
        static async Task<List<string>> Rows()
        {
            // Rows are found by the ids "#0", "#1" and so on, and reading stops at the first gap.
            // A cell whose view holds no non-empty label gives a null row.
            var rows = new List<string>();
            // The cell's texts are read on the UI thread, and the first non-empty one names the
            // row.
            for (Element row; (row = await Screen.Find("#" + rows.Count)) != null;)
                rows.Add(await Host.Invoke(() => Texts(((ViewCell)row).View).FirstOrDefault(t => !string.IsNullOrEmpty(t))));
            return rows;
        }

        /// <summary>
        /// Walks the element tree depth first: the element's own text if it is a Label (null
        /// otherwise), then its children's texts in order.
        /// </summary>
        static IEnumerable<string> Texts(Element element) =>
            new[] { (element as Label)?.Text }.Concat(((IElementController)element).LogicalChildren.SelectMany(Texts));

        /// <summary>Back to the category list, page by page.</summary>
        static async Task Home(AppFixture app)
        {
            // The root list is a CategoryPage child with a navigation stack of exactly one page.
            // Any deeper page counts as not home yet.
            for (var shown = await Host.Invoke(() => Host.CurrentPage); !(shown.Parent is CategoryPage list && list.Navigation.NavigationStack.Count == 1);)
            {
                await Screen.Back();
                var before = shown;
                // Each Back waits for the shown page to change before the loop checks again, so a
                // slow pop is never pressed a second time.
                shown = await AppFixture.WaitFor(() => Host.Invoke(() => Host.CurrentPage != before ? Host.CurrentPage : null), "the page before");
            }
            // This also waits until no dialog is open on the list.
            await AppSteps.CategoryPage(app);
        }

        /// <summary>
        /// SequenceEqual checks both order and count, so ("A", "B") never matches ("B", "A") or
        /// ("A", "B", "C").
        /// </summary>
        static Task WaitForRows(params string[] rows) =>
            AppFixture.WaitFor(async () => (await Rows()).SequenceEqual(rows), "the rows " + string.Join(", ", rows));

        [Fact]
        public async Task TheUsersCategoriesOpenTheirPagesAndTheSearchFindsForms()
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await WaitForRows("Orders", "Documents", "Account");

            await Screen.Tap("Orders");
            Assert.Equal("Orders", (await AppFixture.WaitForPage("CategoryChildSelectorPage")).Title);
            await WaitForRows("NEW ORDER", "ORDERS");
            await Screen.Tap("NEW ORDER");
            Assert.IsType<MiracleDynamicContentPage>(await AppFixture.WaitForPage("New order"));
            Assert.NotNull(await AppFixture.WaitForView("customer"));

            // Only the toasts shown after this count are checked, so the way back home must raise
            // none.
            int toasts = Host.Toasts.Count;
            await Home(app);
            Assert.Empty(Host.Toasts.Skip(toasts));
            await Screen.Tap("Search");
            await Screen.Type("[Search]", "new");
            await WaitForRows("NEW ORDER", "NEW TASK");
            await Screen.Tap("NEW TASK");
            Assert.IsType<MiracleDynamicContentPage>(await AppFixture.WaitForPage("New task"));
        }

        [Fact]
        public async Task TheRolesOfTheLoginShowTheAdminsCategoryAlsoAfterARestartAndAnOfflineLogin()
        {
            // ben's roles give him the fourth category, "Administration", which anna does not see.
            await AppSteps.LoggedIn(app, "ben", "ben123");
            await WaitForRows("Orders", "Documents", "Account", "Administration");
            await Screen.Tap("Administration");
            await WaitForRows("ORDERS");
            await Screen.Tap("ORDERS");
            Assert.IsType<MiracleDynamicContentPage>(await AppFixture.WaitForPage("Orders"));
            await AppFixture.WaitForView("orderList");

            // After a restart the login is kept and the same four categories show.
            await app.Restart();
            await WaitForRows("Orders", "Documents", "Account", "Administration");
            await AppSteps.LoggedOut(app);
            // With no network the login can only go through the credentials stored at ben's
            // earlier login, and his roles still show Administration.
            Host.AirplaneMode = true;
            try
            {
                await Screen.Type("username", "ben");
                await Screen.Type("password", "ben123");
                await Screen.Tap("loginButton");
                await AppSteps.CategoryPage(app);
                await WaitForRows("Orders", "Documents", "Account", "Administration");
            }
            finally
            {
                // Restored in finally so the tests after this one have the network again.
                Host.AirplaneMode = false;
            }

            // Logging in as anna drops the Administration category again.
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await WaitForRows("Orders", "Documents", "Account");
        }

        [Fact]
        public async Task PullingAListBringsTheCategoriesAndPagesAddedAndRemovedOnTheServer()
        {
            var reports = new Contract.AppCategory
            {
                ID = 5, appID = 1, categoryName = "Reports", categoryOrder = 5, active = true, permissions = new List<Contract.Permission>(),
                pages = new List<Contract.CategoryPage> { new Contract.CategoryPage { ID = 50, categoryID = 5, pageID = 8, pageTitle = "'New task'", pageOrder = 1, categoryVisible = true, permissions = new List<Contract.Permission>() } }
            };
            // This second page of category 5 is added later, to test a pull on the category's own
            // list.
            var orders = new Contract.CategoryPage { ID = 51, categoryID = 5, pageID = 5, pageTitle = "'Orders'", pageOrder = 2, categoryVisible = true, permissions = new List<Contract.Permission>() };
            var store = app.Server.Store;
            try
            {
                await AppSteps.LoggedIn(app, "anna", "anna123");
                // The server now holds a new category. Pulling the list on screen, whose rows are
                // "#0" and so on, brings it in.
                store.Change(a => a.appCategories.Add(reports), reports, reports.pages[0]);
                await Screen.Pull("#");
                await WaitForRows("Orders", "Documents", "Account", "Reports");

                await Screen.Tap("Reports");
                await WaitForRows("NEW TASK");
                // This pull is on the Reports category's list, which shows its pages.
                store.Change(a => reports.pages.Add(orders), orders);
                await Screen.Pull("#");
                await WaitForRows("NEW TASK", "ORDERS");
                // This removes NEW TASK, the category's first page, on the server.
                store.Change(a => reports.pages.RemoveAt(0));
                await Screen.Pull("#");
                await WaitForRows("ORDERS");

                await Home(app);
                store.Change(a => a.appCategories.Remove(reports));
                await Screen.Pull("#");
                await WaitForRows("Orders", "Documents", "Account");
            }
            finally
            {
                // This removes the category again in case the test stopped before its own removal.
                store.Change(a => a.appCategories.Remove(reports));
            }
        }
    }
}
