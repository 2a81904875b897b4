/*
 * Exercises the app's server-backed triggers end to end: each test opens a page as the test user,
 * fires a control, and checks the effect either in the app's data on the UI thread or in the
 * in-process server's store. OnPage and Loaded bring the app to a known state. Find walks the
 * Xamarin.Forms logical tree by AutomationId, and Server reads the store under its Sync lock.
 * Names built from a GUID fragment keep each test's records apart from those of other tests in the
 * shared collection.
 */
extern alias mmpserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using mmpserver::MMPServer;
using BraraTor.Data.Bindings;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using Xamarin.Forms;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The triggers that have the server do the work — the user search of a user control,
    /// "emailpdf", "callservice", "getdata", "downloadservice" and "uploadservice" — each through the client's
    /// own handler to the MMP stand-in.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class ServiceTests
    {
        /// <summary>
        /// Indices of the orders and documents record lists in the server store's Records.
        /// </summary>
        const int Orders = 2, Documents = 3;

        readonly AppFixture app;

        public ServiceTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Logged in as anna, on this page of this category.</summary>
        static async Task<PageContext> OnPage(AppFixture app, string category, string page, string view)
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await Screen.Tap(category);
            await AppFixture.WaitForView(page);
            await Screen.Tap(page);
            await AppFixture.WaitForView(view);
            // The binding context is read through Host.Invoke, so it is fetched on the UI thread;
            // the cast expects a page bound to a PageContext.
            return await Host.Invoke(() => (PageContext)Host.CurrentPage.BindingContext);
        }

        /// <summary>
        /// The entity's records are in the app. A login does not fetch the entities that need one when the
        /// download at the start has passed them already; then the entity's button on the Sync page does.
        /// </summary>
        static async Task Loaded(AppFixture app, string entity)
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            // If the entity already has rows, the Sync page is not visited; a missing entity list
            // makes the comparison null, which is not true, so the sync runs.
            if (await Host.Invoke(() => DataContext.Current.Entity[entity]?.Count > 0) == true)
                return;
            await Screen.Tap("Sync");
            var list = (ListView)await AppFixture.WaitForView("listViewId");
            // Finds the cell whose bound SyncListItem names this entity and clicks its sync button
            // through IButtonController, because the button sits inside a templated cell; First
            // throws if no row names the entity.
            await Host.Invoke(() =>
            {
                var row = ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().First(c => ((SyncListItem)c.BindingContext).EntityDO.Name == entity);
                ((IButtonController)Find(row.View, "buttonSyncId")).SendClicked();
            });
            // Polls until the entity has rows before going back, so callers can rely on the data
            // being present.
            await AppFixture.WaitFor(() => Host.Invoke(() => DataContext.Current.Entity[entity]?.Count > 0), entity + " in the app");
            await Screen.Back();
        }

        /// <summary>
        /// Depth-first: returns the element when its AutomationId matches, otherwise the first
        /// match among its logical children, or null when the subtree has none.
        /// </summary>
        static Element Find(Element element, string id) =>
            element.AutomationId == id ? element : ((IElementController)element).LogicalChildren.Select(c => Find(c, id)).FirstOrDefault(e => e != null);

        /// <summary>
        /// The read runs under the store's Sync lock so that the server's own threads cannot change
        /// the store in the middle of it.
        /// </summary>
        T Server<T>(Func<MMPStore, T> read)
        {
            lock (app.Server.Store.Sync)
                return read(app.Server.Store);
        }

        /// <summary>The autocomplete's suggestion list (the page's only list) offers this name.</summary>
        static Task<bool> Suggested(string name) =>
            AppFixture.WaitFor(async () => await Screen.Find("#0") is TextCell cell && await Host.Invoke(() => cell.Text == name), name + " in the suggestions");

        [Fact]
        public async Task TheUserSearchListsTheMatchesAndKeepsThemForOffline()
        {
            await OnPage(app, "Account", "NEW TASK", "taskAssigneeSearch");
            await Screen.Type("[]", "cole");
            await Screen.Tap("taskAssigneeSearch");
            await Suggested("Ben Cole");

            await Screen.Back();
            // With airplane mode on, the same search must still offer the match, which can come
            // only from results kept from the online search.
            Host.AirplaneMode = true;
            try
            {
                await Screen.Tap("NEW TASK");
                await AppFixture.WaitForView("taskAssigneeSearch");
                await Screen.Type("[]", "cole");
                await Screen.Tap("taskAssigneeSearch");
                await Suggested("Ben Cole");
            }
            finally
            {
                // Airplane mode is switched off in finally, so later tests keep network access.
                Host.AirplaneMode = false;
            }
            await Screen.Back();
        }

        [Fact]
        public async Task EmailAsPdfMailsTheFormToTheLoggedInUser()
        {
            await OnPage(app, "Orders", "NEW ORDER", "emailButton");
            // The fresh customer name lets the mail be picked out by its body among the outbox's
            // mails.
            string customer = "Mailed " + Guid.NewGuid().ToString("N").Substring(0, 6);
            await Screen.Type("customer", customer);
            await Screen.Tap("emailButton");
            var alert = await AppFixture.WaitForDialog("Your form was submitted");
            await Screen.Choose(0);
            // Single throws if no mail, or more than one mail, contains this customer line.
            var mail = Server(s => s.Outbox.Single(m => m.Body.Contains("Customer: " + customer)));
            Assert.Equal("anna@example.org", mail.To);
            await Screen.Back();
        }

        [Fact]
        public async Task CallServiceRunsTheServiceAndItsResultReachesThePage()
        {
            var context = await OnPage(app, "Orders", "ORDERS", "notifyButton");
            // Earlier calls with this exact tuple are counted first, so the check below expects
            // exactly one more whatever earlier tests did, e.g. 2 before gives 3.
            int calls = Server(s => s.ServiceCalls.Count(c => c == (1, 1, "anna")));
            await Screen.Tap("notifyButton");
            // Waits on the UI thread until the page's last trigger status names this trigger; the
            // null-conditional keeps the check false while no status exists.
            await AppFixture.WaitFor(() => Host.Invoke(() => context.TriggerStatus.Last?.Trigger.TriggerName == "Notify warehouse"), "the service's result");
            Assert.Equal(true, await Host.Invoke(() => context.TriggerStatus.Last.Result));
            Assert.Equal(calls + 1, Server(s => s.ServiceCalls.Count(c => c == (1, 1, "anna"))));
            await Screen.Back();
        }

        [Fact]
        public async Task GetDataBringsTheUrgentOrdersIntoThePage()
        {
            var context = await OnPage(app, "Orders", "ORDERS", "refreshButton");
            string customer = "Urgent " + Guid.NewGuid().ToString("N").Substring(0, 6);
            lock (app.Server.Store.Sync)
            {
                var rows = app.Server.Store.Records[Orders];
                // The new row's ID is one above the largest existing ID, e.g. 41 after 40, and the
                // row is marked Urgent.
                rows.Add(new Dictionary<string, object> { { "ID", rows.Max(r => (int)r["ID"]) + 1 }, { "Customer", customer }, { "Product", "Plums" }, { "Quantity", 1 }, { "Urgent", true } });
            }
            await Screen.Tap("refreshButton");
            // The null-conditional and "== true" keep the check false until the page holds an
            // Orders list with the new customer.
            await AppFixture.WaitFor(() => Host.Invoke(() => context.Entity["Orders"]?.Any(o => Equals(o["Customer"], customer)) == true), "the new order in the page's data");
            await Screen.Back();
        }

        /// <summary>From the category list, opens the page and waits until it shows as it did before (if it did);
        /// gives what it shows.</summary>
        static async Task<string> Visit(string category, string page, string row, string before)
        {
            await Screen.Tap(category);
            await AppFixture.WaitForView(page);
            await Screen.Tap(page);
            await AppFixture.WaitForView(row);
            await AppSteps.Settled();
            // On the first visit, before is null and the first render is returned; later visits
            // poll until the render equals that first one, so a page showing other rows times out.
            return await AppFixture.WaitFor(async () => await Screen.Render() is string now && (before == null || now == before) ? now : null, page + " as at its first visit");
        }

        static async Task BackToCategories(string page)
        {
            // Two Back steps: from the list page to its page list, then to the category list,
            // where Orders shows.
            await Screen.Back();
            await AppFixture.WaitForView(page);
            await Screen.Back();
            await AppFixture.WaitForView("Orders");
        }

        [Fact]
        public async Task ADocumentIsDownloadedAndOpenedInAViewer()
        {
            // Both entities must have records before the list pages are compared.
            await Loaded(app, "Documents");
            await Loaded(app, "Orders");
            // A list page shows the same rows at each visit (its first visit's destroyed definition is not reused).
            await AppSteps.CategoryPage(app);
            string orders = null, documents = null;
            // Each page is visited three times in turn, and orders and documents keep the first
            // render, so visits 2 and 3 must match it.
            for (int visit = 1; visit <= 3; visit++)
            {
                // Before each later visit the test is on the documents page, so it returns from
                // there first.
                if (visit > 1)
                    await BackToCategories("DOCUMENTS");
                orders = await Visit("Orders", "ORDERS", "orderList#0", orders);
                await BackToCategories("ORDERS");
                documents = await Visit("Documents", "DOCUMENTS", "documentList#0", documents);
            }
            // Intents already recorded are skipped, so only the one started by this tap is taken.
            int opened = Host.OutsideIntents.Count;
            await Screen.Tap("documentList#0");
            var intent = await AppFixture.WaitFor(() => Task.FromResult(Host.OutsideIntents.Skip(opened).FirstOrDefault()), "the viewer");
            Assert.Equal("text/plain", intent.Type);
            // The file the intent points at must hold the same bytes the server stores under
            // 1.txt; its URI is turned into a local path to read it.
            Assert.Equal(Server(s => s.Documents["1.txt"]), File.ReadAllBytes(new Uri(intent.Data.ToString()).LocalPath));
            await Screen.Back();
        }

        /// <summary>No gallery here (the Plugin.Media stand-in picks nothing): the photo goes into the picker as
        /// a picked one does, through SetNewImage.</summary>
        [Fact]
        public async Task AnUploadedPhotoBecomesADocumentOnTheServer()
        {
            await OnPage(app, "Documents", "DOCUMENTS", "uploadButton");
            // A small file with a .png name under the host's sdcard folder.
            var photo = Path.Combine(Host.Home, "sdcard", "upload.png");
            File.WriteAllBytes(photo, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
            var picker = (MiracleImagePicker)await Screen.Find("photo");
            // The image is set on the UI thread.
            await Host.Invoke(() => picker.SetNewImage(photo, true));
            await Screen.Tap("uploadButton");
            await AppFixture.WaitForDialog("The upload completed");
            await Screen.Choose(0);
            // The newest documents record is taken as the upload's, and its ID names the stored
            // file, e.g. ID 4 gives 4.png.
            var record = Server(s => s.Records[Documents].Last());
            Assert.Equal("upload", record["Name"]);
            Assert.Equal(File.ReadAllBytes(photo), Server(s => s.Documents[record["ID"] + ".png"]));
            await Screen.Back();
        }
    }
}
