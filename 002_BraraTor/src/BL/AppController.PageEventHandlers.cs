/*
 * Handles the navigation and sync events of the app's pages, as the page-handling part of
 * AppController. Category, settings, task and drafts pages are built here and their events are
 * wired to this controller's handlers. PrepareAndGetPage turns a PageDO from metaData into a
 * concrete page according to its BindingType, fetching the page from the server first when it is
 * not locally available. ReloadApp, PerformForceUpdateProcess and SyncEntityAndSubmissions
 * download metadata, assets, tasks and notifications, then submit pending entity data while
 * mapping each phase onto a progress bar. All of these read and replace the shared metaData,
 * loggedInUser, navigation and MainPage state, and several reload metaData from filedb after
 * changing stored pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Miracle.Expressions.Parsers;
using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Binding;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages;
using BraraTor.UI.Controls;
using Plugin.Media;
using RestSharp.Portable;
using BraraTor.Miracle;
using Plugin.Geolocator;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

using BraraTor.Data.Extensions;

using XLabs;
using XLabs.Net;
using XLabs.Caching;
using XLabs.Ioc;
using XLabs.Serialization;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Utils;
using Plugin.Connectivity;
using System.Collections;

namespace BraraTor.BL
{
    public partial class AppController
    {
		/// <summary>
		/// Shows a loader, deactivates the device instance, deinitialises the current app and
		/// rebuilds the main page. Any exception from these steps is logged, and its message is
		/// kept so it can be shown after the loader is gone.
		/// </summary>
		async public Task SwitchApp(int appID)
		{
			// The dialog service comes from the XLabs IoC resolver, so one must be registered
			// before an app switch is attempted.
			var dialogs = Resolver.Resolve<IDialogs>();
			dialogs.ShowLoader("Please Wait", "Cleaning up old application data");
			string error = null;
			try
			{
				// The device instance is deactivated first. If this throws, DeInitApp and
				// InitMainPage are skipped and control goes straight to the catch below.
				await InActivateDeviceInstance();
				// Deinitialisation runs off the calling thread.
				await Task.Run(async () => await DeInitApp());
				await InitMainPage(false, false);
			}
			catch (Exception ex)
			{
				log.error("Failed to switch app", ex);
				// Only the message is kept for the toast. The full exception, with its stack, goes
				// to the log on the previous line.
				error = ex.Message;
			}
			// The loader is hidden whether or not the switch failed. The error toast is shown only
			// afterwards.
			dialogs.HideLoader();

			if (error != null)
			{
				await UIUtils.ShowToastAsync("Error", $"Error occured: {error}", ToastNotificationType.Error, 2000);
			}
		}

        /// <summary>
        /// Refreshes identifying data for the children of each app page, then copies the resulting
        /// part GUIDs onto the child pages and starts a server update for each of them. At the end
        /// it reloads the stored metadata, takes its menu and either its categories or fresh tasks,
        /// and returns it. Any exception anywhere in the method yields null instead of propagating.
        /// </summary>
        private async Task<AppMetaDataDO> UpdatePagesFromServer(int categoryID, string key)
        {
            try
            {
                // Tasks are only fetched when categoryID is positive. Otherwise mmpTasks stays
                // null, and near the end the categories are replaced wholesale from stored
                // metadata instead of being patched with tasks.
                var mmpTasks = categoryID > 0 ? (await MMPClient.TasksList(metaData.App.AppGUID, loggedInUser.AppUserId, key)).Items : null;

                // Only Item2 of the returned tuple is used. The server metadata serves only as a
                // gate below, because the loop walks the current metaData.AppPages.
                var newMetaData = (await App.GetCategoryMetaData(metaData.basicMetaData.BasicUserID, loggedInUser.password, false)).Item2;

                // When the server returns no metadata or no pages, nothing is changed and the
                // method returns null.
                if (newMetaData != null && newMetaData.AppPages != null)
                {
                    foreach (AppPageDO page in metaData.AppPages)
                    {
                        // Both flags are reset for each app page, so the menu decision further
                        // down is made per app page from its own children only.
                        bool foundIdentifyingData = false;
                        bool foundIdentifyingEntity = false;

                        // Maps each child page to the GUID found for it, or to null.
                        // Dictionary.Add throws if the same child object appears twice, and the
                        // outer catch then turns that into a null result.
                        var appUserPartGUIDs = new Dictionary<PageDO, string>();

                        if (page.Children != null)
                        {
                            foreach (PageDO child in page.Children)
                            {
                                // One REST client per child is shared by the identifier lookup and
                                // the page-data request that follows.
                                var client = new FObjectRESTClient(null);

                                // Children with both EntityID and IdentifierID set go through the
                                // identifier lookup. Others are recorded with a null GUID. A child
                                // whose identifier entity is missing from AppEntities gets no
                                // dictionary entry at all, so it is not updated later in this
                                // method.
                                if (child.EntityID != null && child.IdentifierID != null && child.IdentifierID != null)
                                {
                                    // The casts on the nullable IDs are valid here because the
                                    // condition above has already checked them for null.
                                    var identifyingEntity = metaData.AppEntities
                                        .Where(ae => ae.ID == (int) child.IdentifierID)
                                        .FirstOrDefault();

                                    if (identifyingEntity != null)
                                    {
                                        foundIdentifyingEntity = true;

                                        string appUserPartGUID = null;

                                        // Requests data for the identifier entity. Item2 carries a
                                        // REST exception and Item1 the payload.
                                        var response = await AppDataDO.GetData(client, loggedInUser, 
                                            (int) child.IdentifierID, 
                                            this.metaData.App.AppGUID,
                                            null, null);

                                        FObjectRESTException exception = response.Item2;

                                        // A GUID is read only when there is no exception and a
                                        // payload exists. In every other case the child is still
                                        // recorded, but with a null GUID.
                                        if (exception == null && response.Item1 != null)
                                        {
                                            var datas = (JsonStringDO<FObjectCollection>) response.Item1;

                                            if (datas != null && datas.json != null && datas.json.Count > 0)
                                            {
                                                // The first cell of the first row is cast to string.
                                                // If that cell holds a non-string value, the cast
                                                // throws and the whole method returns null.
                                                appUserPartGUID = (string) datas.json[0][0];
                                            }
                                        }

                                        // Recording happens even when appUserPartGUID stayed null,
                                        // so every child with a known identifier entity takes part
                                        // in the update loop below.
                                        appUserPartGUIDs.Add(child, appUserPartGUID);
                                    }
                                }
                                else
                                {
                                    appUserPartGUIDs.Add(child, null);
                                }

                                // The page-data request is built for every child, including those
                                // without identifying data. It is filtered by the child's
                                // IdentifyingDataEntityID.
                                var requestPage = new FRestRequest(
                                    "/api/application/" + metaData.App.AppGUID + "/appdata/",
                                    RestSharp.Portable.HttpMethod.Get);
                                // The logged-in user's password and AppUserId are sent as request
                                // parameters, so loggedInUser must be set before this method runs.
                                requestPage.AddParameter("password", loggedInUser.password);
                                requestPage.AddParameter("AppUserId", loggedInUser.AppUserId);
                                requestPage.AddParameter("filterEntityId", child.IdentifyingDataEntityID);

                                // Item1 is the data returned by the request and Item2 any REST
                                // exception, the same pattern as the identifier lookup above.
                                var result = (await client.Execute<AppDataDO>(requestPage));

                                FObjectRESTException nestedException = result.Item2;

                                if (nestedException == null && result.Item1 != null)
                                {
                                    // Only the first returned element is read, and it is cast to
                                    // AppDataObjectDO.
                                    var appData = (AppDataObjectDO)(result.Item1[0]);
                                    var childEntity = metaData.AppEntities
                                                .Where(ae => ae.ID == (int) child.EntityID)
                                                .FirstOrDefault();

                                    // foundIdentifyingData becomes true as soon as any child of
                                    // this app page returns data for an existing entity.
                                    if (childEntity != null && appData.json != null)
                                    {
                                        foundIdentifyingData = true;
                                        // The data is stored on the shared entity object in
                                        // metaData.AppEntities, so every page bound to that entity
                                        // sees it, not only this child.
                                        childEntity.AppDataOnlyBoundToIdentifyingData = appData.Data;
                                    }
                                }
                            }

                            // Example: an app page with two children, one with an identifier
                            // entity found, but no child returned app data. The menu is reset to
                            // page id -2 and no child is updated. With no identifier entity at
                            // all, the else branch updates every child.
                            if (foundIdentifyingData == false && foundIdentifyingEntity == true)
                            {
                                metaData.AppMenu = new AppMenu();
                                metaData.AppMenu.PageId = -2;
                            }
                            else
                            {

                                // Only non-null GUIDs overwrite a child's appUserPartGUID, so a
                                // failed lookup leaves the child's earlier value in place.
                                foreach (var appUserPartGUIDKeyValue in appUserPartGUIDs)
                                {
                                    if (appUserPartGUIDs[appUserPartGUIDKeyValue.Key] != null)
                                    {
                                        appUserPartGUIDKeyValue.Key.appUserPartGUID = appUserPartGUIDs[appUserPartGUIDKeyValue.Key];
                                    }

                                    //update each page per page
                                    this.UpdatePageFromServer(appUserPartGUIDKeyValue.Key);
                                }
                            }
                        }
                    }

                    //merging new meta data after each iteration will
                    //remove previously added identifier data
                    var freshMeta = await filedb.LoadMeta(metaData.App.ID);

                    // The menu is taken from the metadata reloaded from filedb after the loop, so
                    // it reflects the stored state once all page work has been started.
                    metaData.AppMenu = freshMeta.AppMenu;

                    //replacing the staled data with fresh tasks!
                    if (mmpTasks != null && metaData.TaskListCategoryID > 0)
                        metaData.AppCategories.Where(c => c.ID == metaData.TaskListCategoryID)
                            .FirstOrDefault().MMPTasks = mmpTasks;
                    else
                        metaData.AppCategories = freshMeta.AppCategories;

                    // The reloaded metadata is returned, while metaData itself keeps its own pages
                    // and entities. Only its menu and its categories or tasks were changed above.
                    return freshMeta;
                }

                // Reached only when the server metadata or its page list was null.
                return null;

            }
            catch { return null; }
        }

        /// <summary>
        /// Runs each time a category page appears. It records analytics, routes the page's events
        /// to this controller, disables clicks when category pages are not ready, removes
        /// categories hidden by visibility rules, sets the task button and sends a view metric.
        /// </summary>
        private async void CategoryPage_Appearing(object sender, EventArgs e)
        {

            // The sender must be a CategoryPage, because the subscriptions below dereference cp
            // without a null check.
            CategoryPage cp = sender as CategoryPage;

            if (metaData != null)
            {
                // Analytics failures are swallowed so that they never stop the event wiring and
                // category filtering below.
                try
                {

                    var type = TinyMessage.pageOpenedMessage.PageOpenedTypes.Category;

                    // The local page-open record is only written for a positive appID. The
                    // broadcast message below is sent in either case.
                    if (appID > 0)
                    {
                        var sessionOpened = TinyMessage.pageOpenedMessage.GetMessage(
                            appID, type, loggedInUser?.userID);

                        // Example id: CategoryId 5 with key "main" gives "Category_Page_5_main".
                        // The same string is used in the broadcast message below.
                        await FiremobileAnalyticsManager.AddPageOpen(sessionOpened,
                            $"Category_Page_{cp.CategoryId}_{cp.CategoryKey}", appID);
                    }

                    TinyMessage.FiremobileAnalyticsSendPageOpenMessage.Send(
                        new TinyMessage.FiremobileAnalyticsSendPageOpenArgs
                        {
                            AppCode = appCode,
                            Type = type,
                            PageID = $"Category_Page_{cp.CategoryId}_{cp.CategoryKey}"
                        }, this);
                }
                catch { }
            }

            // Category clicks, settings, logout, tasks and the basket button are each handled by
            // this controller.
            cp.OnCategoryClick += HandleCategoryClick;
            cp.OnSettingsClicked += SettingsClickHandler;
            cp.OnLogoutClicked += LogoutClickHandler;
            cp.OnTaskClicked += TaskClickHandler;
            cp.OnBasketClicked += HandleBasketClicked;

            if (metaData != null && metaData.AppCategories != null)
            {
                // ToList takes a snapshot, so categories can be removed from
                // metaData.AppCategories inside the loop without breaking the enumeration.
                foreach (AppCategoryDO entry in metaData.AppCategories.ToList())
                {

                    // canExecuteClick is only ever set to false here. One category that declares
                    // pages but has none loaded, or any single page that is not locally available,
                    // disables clicks for the whole page.
                    if ((entry.Pages.Count == 0) && (entry.HasPages == true))
                        cp.canExecuteClick = false;

                    for (int i = 0; i < entry.Pages.Count; i++)
                    {
                        if (entry.Pages[i].LocallyAvailable == false)
                        {
                            cp.canExecuteClick = false;

                        }
                    }

                    //it's going to remove the category from the list before it being shown on the UI
                    List<int> toRemove = new List<int>();
                    // "VISIBLE" rules remove a category when nobody is logged in, and
                    // "NOT_VISIBLE" rules remove it when someone is. The removed category is the
                    // one named by RuleForID, which need not be the entry that carries the rule.
                    if (entry.VisibilityRules != null)
                    {
                        for (int i = 0; i < entry.VisibilityRules.Count; i++)
                        {
                            if (entry.VisibilityRules[i].RuleForType == "AppCategory")
                            {
                                if (entry.VisibilityRules[i].Visibility == "VISIBLE" && loggedInUser == null)
                                    toRemove.Add(entry.VisibilityRules[i].RuleForID);
                                else
                                    if (entry.VisibilityRules[i].Visibility == "NOT_VISIBLE" && loggedInUser != null)
                                        toRemove.Add(entry.VisibilityRules[i].RuleForID);
                            }
                        }
                    }

                    // SingleOrDefault throws if two categories share an ID. A rule whose ID
                    // matches no category is ignored.
                    foreach (int ii in toRemove)
                    {
                        var itemToRemove = metaData.AppCategories.SingleOrDefault(r => r.ID == ii);
                        if (itemToRemove != null)
                            metaData.AppCategories.Remove(itemToRemove);
                    }
                }
            }

            // The task button is shown only when CanShowTasksButton allows it and no sync is
            // running.
            cp.ShowTaskButton(CanShowTasksButton() && !IsSync);

            // The view metric is sent only for a logged-in user, because it needs the user's ID.
            if (loggedInUser != null)
                await MMPMetricsClient.sendMetric(this.metaData.App.AppGUID, loggedInUser.userID, "CategoryPageView");
        }

        /// <summary>
        /// Asks for confirmation on the page that raised the event, which must be a ContentPage. On
        /// Yes it shows the cached login page with a success message, clears the user and the
        /// stored credentials, and rebuilds the page cache.
        /// </summary>
        private async Task LogoutClickHandler(Page obj)
        {
            if (await (obj as ContentPage).DisplayAlert("Log out", "Are you sure that you want to log out?", "Yes", "No"))
            {
                // get the login page object from the cache
                LoginPage loginPage = AppPageCache.GetCachedPageByName("LOGIN", "APP_VIEW");
                // The message is set on the cached login page before that page becomes the main
                // page at the end of this handler.
                loginPage.DisplaySuccessMessage("Log out successfull");
                SendFirebaseAnalyticMessage($"LOGOUT_BUTTON_CLICKED", "OPERATION_BUTTON_ACTIONS");

                // The user and stored credentials are cleared before UpdatePageCache runs. This
                // path writes empty strings, while the authentication-failure path further down
                // writes null.
                loggedInUser = null;
                LocalConfig.Current.loggedInUser = "";
                LocalConfig.Current.loggedInPassword = "";
                LocalConfig.Current.loggedInId = "";
                UpdatePageCache();
                SetMainPage(loginPage);
            }
        }



        /// <summary>
        /// Opens a modal sync page whose OnData callback syncs every page used by a category,
        /// together with home pages and the assets. Errors, including a null App reported as a
        /// missing connection, are shown in an alert on MainPage.
        /// </summary>
        public async Task SyncOptionsClickHandler(Page obj = null)
        {
            try
            {
                // Without metadata nothing is synced. The alert is shown only when a page was
                // passed in, and it must be a ContentPage.
                if (metaData == null)
                {
                    if (obj != null)
                        await (obj as ContentPage).DisplayAlert("Error", "Finish the local settings configuration first!", "OK");

                    return;
                }
                // The thrown exception goes to the catch at the end of this method, which shows
                // its message as the error alert.
                if (App == null)
                    throw new Exception("No internet connection!");

                // IsSync hides the task button in CategoryPage_Appearing. It is set here and is
                // not reset by this method.
                IsSync = true;
                var syncPage = new SyncPage() { Title = "Syncing..." };
                syncPage.OnData += async () =>
                {
                    try
                    {
                        // Collects the names of the pages listed under any category. This sequence
                        // is lazy and is evaluated again for each child tested below.
                        var categoryPages = metaData.AppCategories.SelectMany(c => c.Pages).Select(p => p.PageName);
                        // Keeps child pages whose name appears in a category or that are flagged
                        // as home page. Example: with categories listing "A" and "B", a child
                        // named "C" is synced only if IsHomePage is true.
                        var pages = metaData.AppPages
                                            .SelectMany(ap => ap.Children)
                                            .Where(ap => categoryPages.Contains(ap.PageName) || ap.IsHomePage == true);

                        var status = await syncPage_OnSyncNow(syncPage, pages, metaData.Assets, true, null, true);
                        // The sync status is stored on the page as IsChanged and also returned to
                        // the page.
                        return syncPage.IsChanged = status;
                    }
                    catch (Exception ex)
                    {
                        // Any failure during the sync is reported to the page as "no change"
                        // instead of being rethrown.
                        return syncPage.IsChanged = false;
                    }
                };

                // The modal is pushed before the hamburger popup menu is hidden.
                await Navigation.PushModalAsync(syncPage);
                await Hamburger.PopupMenu.hidePopupMenu();
            }
            catch (Exception ex)
            {
                await MainPage.DisplayAlert("Error", ex.Message, "Cancel");
            }

        }

        /// <summary>
        /// With ForceUpdateFlags.None this does nothing. Otherwise it shows a sync page that cannot
        /// be closed, runs the force-update process with the page's progress view, and writes a
        /// final status line.
        /// </summary>
        public async Task ShowForceUpdatePage(Page obj = null, ForceUpdateFlags forceUpdateFlags = ForceUpdateFlags.None)
        {
            try
            {
                var needUpdate = forceUpdateFlags != ForceUpdateFlags.None;

                SyncPage syncPage = null;

                if (needUpdate)
                {
                    syncPage = new SyncPage() { Title = "Update" };

                    syncPage.enableCloseButton = false;

                    // The page's content must be a SyncEntityStatusView, because its
                    // UpdateProgress is used for every progress report below.
                    var syncEntityStatusView = syncPage.Content as SyncEntityStatusView;

                    // Wraps the page's OnData delegate so that it can be passed as the retry
                    // action.
                    var resfreshAction = new System.Action(() => syncPage.OnData());

                    await Navigation.PushModalAsync(syncPage);

                    // The update page argument is null, so the process cannot show its own retry
                    // or success prompts. Only its returned status reaches the user.
                    var syncResult = await PerformForceUpdateProcess(forceUpdateFlags, syncEntityStatusView.UpdateProgress, null, resfreshAction);

                    // Because no update page is passed, failed or offline submissions inside the
                    // process leave its result at Success. Only a missing connection or an
                    // exception produce Offline or Error, and those reset the bar to 0.
                    switch (syncResult)
                    {
                        case SyncEntityStatus.Offline:
                            syncEntityStatusView.UpdateProgress(0f, "Connection not available");
                            break;
                        case SyncEntityStatus.Error:
                            syncEntityStatusView.UpdateProgress(0f, "Error occurred updating. Please close and relaunch the app");
                            break;
                        case SyncEntityStatus.Success:
                            syncEntityStatusView.UpdateProgress(1f, "Update complete");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                await MainPage.DisplayAlert("Error", ex.Message, "Cancel");
            }
        }

        /// <summary>
        /// Builds a map from each entity's Name to its pending submissions, loading them one entity
        /// after another. Duplicate entity names make Add throw, and every failure is rethrown
        /// wrapped with a fixed message.
        /// </summary>
        private async Task<Dictionary<string, ObservableCollection<PendingSubmissionDO>>> SyncPage_GetPendingSubmissions()
        {
            try
            {
                var pendingSubmissions = new Dictionary<string, ObservableCollection<PendingSubmissionDO>>();

                // OfType drops any entity entries that are not AppEntityDO before the loop.
                var entities = metaData.AppEntities.OfType<AppEntityDO>().ToList();

                foreach (var entity in entities)
                    pendingSubmissions.Add(entity.Name, await GetPendingSubmissionDOs(entity));

                return pendingSubmissions;
            }
            catch (Exception ex)
            {
                throw new Exception("Caught Exception While Getting Pending Submissions", ex);
            }
        }


        /// <summary>
        /// Shows the drafts of one entity as the main page. Tapping a draft opens its page modally,
        /// and syncing the entity reloads the list.
        /// </summary>
        private async System.Threading.Tasks.Task syncPage_OnShowPendingSubmissions(AppEntityDO entity, ObservableCollection<PendingSubmissionDO> pendingSubmissions)
        {

            var pendingSubmissionPage = new PendingSubmissionsPage();

            pendingSubmissionPage.Title = entity.Name;
            pendingSubmissionPage.BarBackgroundColorString = metaData.NavBarBackgroundColor;
            pendingSubmissionPage.BarTextColorString = metaData.NavBarForegroundColor;
            pendingSubmissionPage.PendingSubmissions = pendingSubmissions;

            var entities = new List<AppEntityDO>();
            entities.Add(entity);
            // The binding context is an anonymous object whose SyncEntities list holds just this
            // entity.
            pendingSubmissionPage.BindingContext = new { SyncEntities = entities };

            this.SetMainPage(pendingSubmissionPage);

            var refreshAction = new System.Action(async () => pendingSubmissionPage.PendingSubmissions = await GetPendingSubmissionDOs(entity));

            pendingSubmissionPage.OnPendingSubmissionClicked += async pendingSubmission =>
            {
                try
                {
                    // The delete-file message is built first but sent only after the draft page
                    // was prepared. If preparation throws, the message is never sent.
                    BraraTor.TinyMessage.DeleteFileMessage message = new BraraTor.TinyMessage.DeleteFileMessage(pendingSubmission.AppId, pendingSubmission.SubmissionID, loggedInUser == null ? null : loggedInUser.userID);

                    // The page is prepared as modal for the draft, so PrepareAndGetPage may
                    // already return it wrapped in a navigation page.
                    var page = await PrepareAndGetPage(pendingSubmission.PageID, null, pendingSubmission, true, false);
                    page.Title = pendingSubmissionPage.Title;
                    page.BackgroundColor = pendingSubmissionPage.BackgroundColor;
                    // Only a DataDrivenPageEx result is pushed, wrapped in a new ExNavigationPage
                    // that carries the list page's title and bar colours.
                    if (page is DataDrivenPageEx ddp)
                    {
                        ddp.BarBackgroundColorString = pendingSubmissionPage.BarBackgroundColorString;
                        ddp.BarTextColorString = pendingSubmissionPage.BarTextColorString;
                        await Navigation.PushModalAsync(new ExNavigationPage(ddp as Page, project: true, fork: false) { Title = pendingSubmissionPage.Title });
                    }


                    MessagingCenter.Send(this, message.kMessageID, message);
                }
                catch (Exception ex)
                {
                    this.log.error(ex);
                    // After the alert the list page is re-enabled and its busy flag cleared.
                    await pendingSubmissionPage.DisplayAlert("Error", "Encountered an unexpected error. " + ex.Message, "Ok");
                    ((ContentPage)(pendingSubmissionPage)).IsEnabled = true;
                    pendingSubmissionPage.IsBusy = false;
                }
            };

            // After the entity update the list is reloaded from local storage for the synced
            // entity.
            pendingSubmissionPage.OnEntitySync += async syncEntity =>
            {
                await syncPage_OnSyncEntityNow(syncEntity, null);
                pendingSubmissionPage.PendingSubmissions = await GetPendingSubmissionDOs(syncEntity);
            };
        }

        /// <summary>
        /// Updates the entity from the server using the first given view, if any, then reloads the
        /// pending list. The value from UpdateEntity is replaced, so the method returns true
        /// whenever UpdateEntity returns without throwing.
        /// </summary>
        private async Task<bool> syncPage_OnSyncEntityNow(AppEntityDO entity, View[] views)
        {
            // The async lambda is stored as an Action. Calling it returns at its first await, so
            // this method does not wait for the list reload, and it expects MainPage to be a
            // PendingSubmissionsPage.
            var refreshAction = new System.Action(async () =>
            {
                var pendingSubmissionPage = (PendingSubmissionsPage)MainPage;

                var pendingSubmissions = await GetPendingSubmissionDOs(entity);
                pendingSubmissionPage.PendingSubmissions = pendingSubmissions;
            });

            var result = await UpdateEntity(entity, views?.FirstOrDefault() ?? null);

            refreshAction();

            result = true;
            return result;
        }


        /// <summary>
        /// Downloads fresh metadata, entities, assets, tasks and notifications, then submits
        /// pending data for the entity. Errors are shown to the user on the main thread, and the
        /// statuses are returned. Progress runs from 0 to 100: four download phases of 12.5 each,
        /// then submission from 50 to 100.
        /// </summary>
        private async Task<List<SyncEntityStatus>> SyncEntityAndSubmissions(AppEntityDO entity, Action<float, string> progressUpdate = null, Dictionary<string, string> filters = null)
        {
            try
            {
                // A copy of the metadata taken before downloading is given to DownloadEntities as
                // the old state.
                var oldMetaData = new AppMetaDataDO(metaData);

                var appInUse = await GetAppInUse(metaData.App.ID);

                var appMetaData = await App.GetappMetaData(appInUse, false, true, true);

                // Each phase maps its own fraction onto a 12.5-point slice. Example:
                // DownloadAssets at p = 0.5 reports 12.5 + 0.5 × 100 / 8 = 18.75.
                await DownloadEntities(oldMetaData, appMetaData, (p, s) => progressUpdate?.Invoke(p * 100 / 8, s));
                await DownloadAssets(appMetaData, (p, s) => progressUpdate?.Invoke(12.5f + p * 100 / 8, s));
                await DownloadTasks((p, s) => progressUpdate?.Invoke(25f + p * 100 / 8, s));
                await DownloadNotifications(appMetaData, (p, s) => progressUpdate?.Invoke(37.5f + p * 100 / 8, s));

                // Submission maps step over max onto 50 to 100, so step 3 of 4 reports 87.5. If
                // submitting is interrupted, an action sheet lets the user choose Resume or
                // cancel.
                var entityResults = FiremobileAppManager.SubmitEntities(null, (step, max) =>
                {
                    progressUpdate?.Invoke(50f + (50f * step / (float)max), "Submitting data...");

                    return System.Threading.Tasks.Task.FromResult(0);
                }, this.log, new Func<Task<string>>(async () => await MainPage.DisplayActionSheet("Interrupted", "Cancel submitting", null, new string[1] { "Resume" })), entity);

                // WhenAll completes before .Result is read below, so reading the results does not
                // block.
                await System.Threading.Tasks.Task.WhenAll(entityResults);

                // Metadata is reloaded from the file store after submission, replacing the copy in
                // memory.
                metaData = await filedb.LoadMeta(metaData.App.ID);

                var result = entityResults.SelectMany(row => row.Result).ToList();

                //need a moment to close sync status when nothing to get - thus, Task.Delay
                if (result.Count == 0 || result.ToList().Exists(status => status == SyncEntityStatus.Offline))
                    await Task.Delay(500);

                // The alerts are posted to the main thread and run after this method has already
                // returned the results. Each status gets its own alert, in order, while Success
                // shows nothing.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    foreach (var res in result)
                    {
                        string errorMessage;
                        switch (res)
                        {
                            case SyncEntityStatus.Offline:
                                errorMessage = "Sync/Save Cancelled due to network connection";
                                await Task.Delay(100);
                                await MainPage.DisplayAlert("Error", errorMessage, "Ok");
                                log.error(errorMessage);
                                break;
                            case SyncEntityStatus.NotAccessible:
                                errorMessage = "Sync/Save Failed because the user does not have permissions to sync/save entities. Please contact the application administrator.";
                                await Task.Delay(100);
                                await MainPage.DisplayAlert("Error", errorMessage, "Ok");
                                log.error(errorMessage);
                                break;
                            case SyncEntityStatus.Error:
                                errorMessage = "Sync/Save Failed. Please open Settings and perform a Meta Data Synchronization";
                                await Task.Delay(100);
                                await MainPage.DisplayAlert("Error", errorMessage, "Ok");
                                log.error(errorMessage);
                                break;
                            case SyncEntityStatus.AuthenticationRequired:
                                // Shows the cached login page inside a new NavigationPage and
                                // points the navigation field at that page's stack.
                                var openLoginPage = new Func<Task>(async () =>
                                {
                                    var loginNavigationPage = new NavigationPage(AppPageCache.GetCachedPageByName("LOGIN", "APP_VIEW"));
                                    navigation = loginNavigationPage.Navigation;
                                    MainPage = loginNavigationPage;
                                });

                                if (loggedInUser != null)
                                {
                                    errorMessage = "Authentication failed!";
                                    await Task.Delay(100);

                                    var logUSer = new Action(async () =>
                                    {
                                        // Unsubscribing before subscribing leaves at most one
                                        // logoutMessage handler from this path, and logUSer is
                                        // then called directly after the alert.
                                        MessagingCenter.Unsubscribe<MMPMessage.logoutMessage>(this, "logoutMessage");
                                        LoginPage loginPage = AppPageCache.GetCachedPageByName("LOGIN", "APP_VIEW");

                                        // The username must be copied to the login page before
                                        // loggedInUser is set to null a few lines below.
                                        loginPage.Username = loggedInUser.username;
                                        loginPage.DisplaySuccessMessage("Log out successfull");

                                        LocalConfig.Current.loggedInUser = null;
                                        LocalConfig.Current.loggedInPassword = null;
                                        LocalConfig.Current.loggedInId = null;

                                        loggedInUser = null;

                                        await openLoginPage();
                                    });

                                    MessagingCenter.Subscribe<MMPMessage.logoutMessage>(this, "logoutMessage", (arg) => logUSer());

                                    await MainPage.DisplayAlert("Error", errorMessage, "Ok");
                                    log.error(errorMessage);

                                    logUSer();
                                }
                                else
                                {
                                    errorMessage = "Submission failed: User is not logged in";
                                    await Task.Delay(100);
                                    await MainPage.DisplayAlert("Error", errorMessage, "Ok");
                                    log.error(errorMessage);

                                    await openLoginPage();
                                }
                                break;
                        }
                    }
                });


                return result;
            }
            catch (Exception ex)
            {
                // Every failure is wrapped with the entity's name, with the original exception
                // kept as the inner exception.
                throw new Exception("Caught Exception While Refreshing " + entity.Name, ex);
            }
        }

        #region TaskPage Handler
        /// <summary>
        /// Builds the settings page with handlers for logout, save, clearing the application,
        /// metadata sync, the update page and close. It sets the page's metadata, shows the page
        /// and returns a completed task.
        /// </summary>
        private Task SettingsClickHandler(Page obj)
        {
            SettingsPage settingsPage = new SettingsPage(metaData.NavBarBackgroundColor, metaData.NavBarForegroundColor);

            settingsPage.OnLogoutClicked += async (page, message) => await LogoutClickHandler(page);

            settingsPage.OnSaveClicked += SaveClickHandler;

            settingsPage.OnClearApplication += async (page) =>
            {
                // Clearing only happens after the user confirms. Cancel leaves everything as it
                // was.
                bool result = await page.DisplayAlert("Clear Application", "Clear All Application Settings?", "Yes", "Cancel");

                if (result == true)
                {
                    await Task.Delay(300);
                    await ClearApplication();

                    // The shell configuration is reloaded after the clear and before deciding
                    // which page to show next.
                    await AppShellConfig.ReloadAppShellConfig();

                    // hide settings and show login
                    if (GoToPinPageOnClearApp)
                    {
                        // The last opened pin list is recorded before the pin list page is shown.
                        setLastOpenedPinList();
                        await PrepareAndShowPage(AppPages.PinListPage.Id, null);
                    }
                    else
                    {
                        // The login page comes from AppPages here, not from the page cache used by
                        // the logout path.
                        var loginNavigationPage = new NavigationPage(AppPages.LoginPage);
                        navigation = loginNavigationPage.Navigation;
                        MainPage = loginNavigationPage;
                    }
                }
            };

            settingsPage.OnMetaDataSync += async progressUpdate =>
            {
                try
                {
                    // LoadAppSettingsData is async void, so this handler returns the new metadata
                    // before that method's re-login and success alert have finished.
                    var newMetaData = await UpdateGeneral(progressUpdate);
                    LoadAppSettingsData(newMetaData, settingsPage);

                    return newMetaData;
                }
                catch (Exception e)
                {
                    // The binding context is cleared before the exception is rethrown to the
                    // settings page.
                    settingsPage.BindingContext = "";
                    throw e;
                }
            };

            // The flag is always OptionalUpdateNeeded, so ShowForceUpdatePage always runs the
            // update from this button.
            settingsPage.OnShowMetaUpdatePage += async page => await ShowForceUpdatePage(page, ForceUpdateFlags.OptionalUpdateNeeded);

            //when Settings is closed while being in Edit mode
            settingsPage.OnSettingsClose += HandleSettingsClose;

            // The page receives the current metadata before it becomes the main page.
            settingsPage.MetaData = metaData;
            SetMainPage(settingsPage);

            return Task.FromResult(0);
        }


        /// <summary>
        /// Fetches the task list for the key. loggedInUser must be set, because its AppUserId is
        /// read.
        /// </summary>
        private async Task<ObservableCollection<TaskDO>> TaskPage_OnTaskUpdate(string key)
        {
            return (await MMPClient.TasksList(metaData.App.AppGUID, loggedInUser.AppUserId, key)).Items;
        }

        /// <summary>
        /// For tasks in state "New" or "In Progress", finds the open tasks with the same
        /// IdentityID. It asks for confirmation when the first of them is a different task. Other
        /// states open without a check.
        /// </summary>
        private async Task<bool> TaskPage_OnTaskSelected(TaskDO task)
        {
            bool shouldOpenPage = true;

            if (task.StateLabel == "New" || task.StateLabel == "In Progress")
            {
                //*******************************************************
                //get all tasks for this specific identity and check if this one has an earlieir due date
                //if yes, then show a pop up message which asks to confirm
                //*******************************************************
                List<TaskDO> filteredTasks = metaData.MMPTasks.Where
                    (t => t.IdentityID == task.IdentityID && t.StateLabel != "Completed" && t.StateLabel != "Approved" && t.StateLabel != "Rejected").ToList();

                if (filteredTasks != null)
                {
                    // Example: open tasks 1 and 2 share an identity, listed in that order.
                    // Selecting task 2 prompts the user, while selecting task 1 opens it directly.
                    if ((filteredTasks.Count > 0) && (filteredTasks[0].ID != task.ID))
                    {
                        shouldOpenPage = await MainPage.DisplayAlert("Task",
                            "There are open tasks with this identity. Do you still want to open this task?", "Yes", "No");
                    }
                }
                //*******************************************************
            }

            return shouldOpenPage;
        }

        /// <summary>
        /// Opens the page for a task and may first offer an existing draft for the task's entity.
        /// Draft lookup is skipped for locked entities, and the chosen draft, if any, is passed to
        /// PrepareAndShowPage.
        /// </summary>
        private async Task<bool> TaskPage_OnOpenPage(int pageId, PageContext context)
        {
            bool returnResult = false;
            // Without a context, a default one is created. Its PageID and EntityID seed the
            // descriptor that is used if no draft is chosen.
            context = context ?? await CreateDefaultPageContext();

            var pendingDO = new PendingSubmissionDO() { PageID = context.PageID };

            if (context.EntityID != null)
                pendingDO.EntityID = (int)context.EntityID;

            //** before open the related page for the task
            //we need to check if this page has any pending submission
            //if it does, we will check if the entity of this page
            //has a ForceOpenDraftIfAvailable flag
            //else we will show the popup for submission
            var entityID = pendingDO.EntityID;
            // The entity must exist, because its LockRecord flag is read without a null check.
            var entity = metaData.AppEntities.FirstOrDefault(e => e.ID == entityID) as AppEntityDO;

            //if there is a lock on the form, we will not ask for submission
            if (entity.LockRecord == false)
            {
                var pendingData = new PendingSubmissionDO { PageID = pageId, EntityID = entityID };
                var pendingSubmissionPane = new PendingSubmissionsPage();
                // For entities allowing CREATE, matched without regard to case, the draft is the
                // first locally stored pending submission for this page. .Result blocks until the
                // load completes.
                if (entity.AllowedInteractionType.IndexOf("CREATE", 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    pendingData = filedb.LoadPendingSubmissions(metaData.App.ID, entityID, metaData.UserID).Result.Where(ps => ps.PageID == pageId).FirstOrDefault();
                }
                else
                {
                    // For other entities, the first local record that has a value for the key
                    // property becomes an edit-draft descriptor, titled with that key value.
                    var entityRecords = filedb.LoadEntityDatas(metaData.App.ID, entityID, metaData.Settings.userID);

                    foreach (var record in entityRecords.Result)
                    {
                        var jsonPropValues = JsonDependencyService.Deserialize<Dictionary<string, object>>(record.JsonPropValues);

                        if (jsonPropValues.ContainsKey(entity.KeyProp.Name))
                        {
                            pendingData =
                                    new PendingSubmissionDO
                                    {
                                        SubmissionID = record.ServerID,
                                        PageID = pageId,
                                        Title = $"Edit {entity.RecordName} - {jsonPropValues[entity.KeyProp.Name]}",
                                        AppId = this.metaData.App.ID,
                                        EntityID = entityID
                                    };

                            break;
                        }
                    }
                }

                //if we do found a pending data that is related to the task
                //then, let's check the entities are using the same key as well
                if (pendingData != null)
                {
                    // A draft for a different entity than the context's is dropped.
                    var value1 = context.EntityID;
                    var value2 = pendingData.EntityID;
                    if (value1 != value2)
                    {
                        pendingData = null;
                    }
                    else
                    {
                        // A draft with a null SubmissionID is kept only when the context's
                        // "EntityKey" field value is also null. Otherwise the two values differ
                        // and the draft is dropped.
                        value2 = pendingData.SubmissionID;
                        if (value2 == null)
                        {
                            value1 = context.FieldValues.FirstOrDefault(item => item.ModelKey == "EntityKey").Value;

                            if (value1 != value2)
                                pendingData = null;
                        }
                    }
                }

                //here is where the entity related page will be being opened
                if (pendingData != null && entity.ForceOpenDraftIfAvailable == false)
                {
                    // When a draft remains, both values of ForceOpenDraftIfAvailable lead to a
                    // confirmation. Only the wording differs, and declining discards the draft.
                    var result = await MainPage.DisplayAlert(
                        $"We are opening a Draft for the selected task",
                        $"Do you want to use the previous Draft for {entity.RecordName}?",
                        "Yes",
                        "I will create a new one");

                    if (result == false)
                        pendingData = null;

                }
                else
                {
                    //if there is a Pending Data, we do need to check if we should re-use it or not
                    if (pendingData != null)
                    {
                        var result = await MainPage.DisplayAlert(
                            $"Unfinished business for the requested Entity",
                            $"We found that you have a Draft for {entity.RecordName}. Would like to continue using it?",
                            "OK",
                            "I will create a new one");

                        if (result == false)
                            pendingData = null;
                    }

                }
                // The draft kept through the checks and dialogs above is the one the page opens.
                if (pendingData != null)
                    pendingDO = pendingData;
            }

            // The page opens with the kept draft, or with the descriptor built from the context
            // when there is none.
            returnResult =
                await PrepareAndShowPage(pageId, context, pendingDO, false, false);

            return returnResult;
        }

        /// <summary>
        /// Complete, approve and reject each forward the task ID to MMPClient and return its result
        /// unchanged.
        /// </summary>
        private async Task<MMPTaskResult> TaskPage_OnCompleteTask(TaskDO task)
        {
            return await MMPClient.UpdateTask(task.ID);
        }
        private async Task<MMPTaskResult> TaskPage_OnApproveTask(TaskDO task)
        {
            return await MMPClient.ApproveTask(task.ID);
        }
        private async Task<MMPTaskResult> TaskPage_OnRejectTask(TaskDO task)
        {
            return await MMPClient.RejectTask(task.ID);
        }

        /// <summary>
        /// Any failure while deleting completed tasks gives null instead of an exception.
        /// </summary>
        private async Task<ObservableCollection<TaskDO>> TaskPage_OnDeleteCompletedTasks()
        {
            try
            {
                return (await MMPClient.DeleteCompletedTasks(metaData.App.AppGUID, loggedInUser.AppUserId)).Items;
            }
            catch
            {
                return null;
            }
        }

        #endregion





        /// <summary>
        /// Checks that the page exists in the stored metadata and is locally available, then checks
        /// connectivity. Only then does it fetch server metadata and hand it to the overload that
        /// replaces the stored page.
        /// </summary>
        private async Task<PageDO> UpdatePageFromServer(PageDO page, Action<float, string> progressUpdate = null)
        {
            PageDO foundPage = null;

            var localMetaData = await filedb.LoadMeta(metaData.App.ID);

            // The search stops at the first app page that has a child with this page's ID.
            foreach (AppPageDO local_appPage in localMetaData.AppPages)
            {
                var localAppPage = local_appPage;

                foundPage = (localAppPage.Children.Where(p => p.ID == page.ID).Count() > 0) ?
                    localAppPage.Children.Where(p => p.ID == page.ID).First() : null;

                if (foundPage != null)
                {
                    break;
                }

            }

            // A page missing from storage, or stored as not locally available, fails before any
            // network check is made.
            if ((foundPage == null) || (foundPage.LocallyAvailable == false))
            {
                throw new Exception("Page not locally enabled for offline use: " + page.PageName);
            }
            if (!CrossConnectivity.Current.IsConnected)
            {
                throw new Exception("Connection not available: " + page.PageName);
            }

            // Fresh metadata is requested with the logged-in user's password, so loggedInUser must
            // be set.
            AppMetaDataDO newMetaData = (await App.GetappMetaData(loggedInUser.password, true, false));

            return await UpdatePageFromServer(page, newMetaData, progressUpdate);
        }

        //overloaded Function
        private async Task<PageDO> UpdatePageFromServer(PageDO page, AppMetaDataDO newMetdata, Action<float, string> progressUpdate = null)
        {
            // Finds the page by ID among the children of the new metadata, marks it locally
            // available and sets its login requirement from its entity. It then replaces the
            // stored page and reloads metaData, returning the new page.
            try
            {
                PageDO updatePage = null;

                bool pageFound = false;

                // The search keeps the last child with a matching ID. Children before the first
                // match reset updatePage to null, but once a match is found later non-matching
                // children leave it untouched.
                foreach (AppPageDO page_appPage in newMetdata.AppPages)
                {
                    var appPage = page_appPage;
                    foreach (PageDO page_page in appPage.Children)
                    {
                        var childPage = page_page;
                        if (childPage.ID == page.ID)
                        {
                            updatePage = childPage;
                            pageFound = true;
                        }
                        else if (!pageFound) updatePage = null;
                    }
                }

                if (pageFound)
                {
                    // The downloaded page is marked locally available before it is stored, so
                    // later lookups find it offline.
                    if (!updatePage.LocallyAvailable)
                        updatePage.LocallyAvailable = true;


                    // An entity that requires login makes the page require login. A found entity
                    // that does not require it leaves the page's own flag, and a missing entity
                    // sets the flag to false.
                    AppEntityDO appEntity = (newMetdata.AppEntities as IEnumerable<AppEntityDO>).Where(ae => ae.ID == updatePage.EntityID).FirstOrDefault();

                    if (appEntity != null)
                    {
                        if (appEntity.RequiresLogin == true)
                            updatePage.RequiresLogin = true;
                    }
                    else updatePage.RequiresLogin = false;

                    //to preserve data in Custom Controls
                    updatePage.appUserPartGUID = page.appUserPartGUID;

                    // The old stored page is removed and the new one stored, then metaData is
                    // reloaded so the in-memory copy matches the store.
                    await filedb.DeletePage(page);

                    await filedb.StorePage(updatePage);

                    metaData = await filedb.LoadMeta(metaData.App.ID);

                    return updatePage;
                }
                else
                    throw new Exception("Page not found" + page.PageName);
            }
            catch (Exception e)
            {
                // The rethrown exception keeps only the message, so callers can match on the
                // message text but not on the original type.
                throw new Exception(e.Message);
            }
        }

        private async void HandleSettingsClose()
        {
        }





        /// <summary>
        /// A category with several pages shows a selector of its child pages. A category with
        /// exactly one page opens that page directly, and one with no pages does nothing.
        /// </summary>
        private async Task HandleCategoryClick(AppCategoryDO category, Page page)
        {
            if (category.Pages.Count > 1)
            {
                List<CategoryChildSelectorPage.CategoryChildData> childData = new List<CategoryChildSelectorPage.CategoryChildData>();
                foreach (AppCategoryPageDO pageDO in category.Pages)
                {
                    // A missing label is filled from the app page's description, or else from the
                    // page name. It is written back to pageDO, so later clicks reuse it.
                    if (pageDO.Label == null)
                    {
                        AppPageDO appPage = metaData.AppPages.FirstOrDefault(ap => ap.Name == pageDO.PageName);
                        if (appPage != null)
                        {
                            pageDO.Label = appPage.Description;
                        }
                        else
                        {
                            pageDO.Label = pageDO.PageName;
                        }
                    }
                    // Entity-based labelling applies only when the label is still empty and the
                    // page name is "EntityPage". Otherwise the page's label is used.
                    var child = new CategoryChildSelectorPage.CategoryChildData
                    {
                        ChildId = category.GetChildId(pageDO.PageName),
                        Label = String.IsNullOrEmpty(pageDO.Label) && pageDO.PageName == "EntityPage" ?
                                metaData.AppEntities.Where(appEntity => appEntity.Name == pageDO.PageIdentifiers
                                .Where(pageIdentifier => pageIdentifier.Text == "EntityName")
                                .Select(pageIdentifier => pageIdentifier.Text)
                                .FirstOrDefault())
                                .Select(s => s.LabelText)
                                .FirstOrDefault() : pageDO.Label,
                        LabelStyle = pageDO.LabelStyle,
                        Description = pageDO.Description,
                        DescriptionStyle = pageDO.DescriptionStyle
                    };

                    childData.Add(child);
                }
                CategoryChildSelectorPage categoryPageSelectionPage = new CategoryChildSelectorPage(category.LabelText, category.IconReference, childData, category.BarStyle);
                categoryPageSelectionPage.CategoryChildSelected += CategoryChildSelected;
                categoryPageSelectionPage.OnSettingsClicked += SettingsClickHandler;
                categoryPageSelectionPage.OnLogoutClicked += LogoutClickHandler;
                categoryPageSelectionPage.OnBasketClicked += HandleBasketClicked;
                categoryPageSelectionPage.IsBackButtonVisible = true;
                // A category that cannot be clicked has its selector content dimmed to half
                // opacity.
                categoryPageSelectionPage.CanCategoryNodeClick(category.CanCategoryNodeClick);
                categoryPageSelectionPage.Content.Opacity = (category.CanCategoryNodeClick == true) ? 1 : 0.5;

                SetMainPage(categoryPageSelectionPage);

                // The view metric needs the user's ID, so it is only sent when someone is logged
                // in.
                if (this.loggedInUser != null)
                {
                    bool result = await MMPMetricsClient.sendMetric(this.metaData.App.AppGUID, this.loggedInUser.userID, "CategoryPageView");
                }
            }
            else if (category.Pages.Count == 1) // this is only used on a 'child' category, where the parent/top category isn't a selection node
            {
                // Resolves the single page's ID through the category's child lookup and opens it
                // through HandleCategoryPageClick.
                await HandleCategoryPageClick(category.GetChild(category.Pages[0].PageName).GetPageID(category.Pages[0].PageName));
            }
        }

        /// <summary>
        /// Finds the selected child page. Pages with sub-pages get a sub-page selector, and all
        /// others open directly. Any failure, including a child ID that is not found, shows an
        /// "unavailable" alert.
        /// </summary>
        private async Task CategoryChildSelected(object sender, CategoryChildSelectorPage.CategoryChildSelectionEventArgs e)
        {
            try
            {
                var page = metaData.AppPages.Where(p => p.Children.Any(c => c.ID == e.ChildId)).FirstOrDefault().Children
                    .Where(p => p.ID == e.ChildId).FirstOrDefault();

                if (page != null)
                {
                    if (page.subPages != null)
                    {
                        int parentPageId = -1;
                        // The parent's app page ID is passed to the sub-page selector. It is -1
                        // when no app page has the parent's name.
                        var parentPage = metaData.AppPages.Where(p => p.Name == e.Page.ParentPageName).FirstOrDefault();
                        if (parentPage != null)
                        {
                            parentPageId = parentPage.ID;
                        }

                        SubPageSelectorPage subpageSelectionPage = new SubPageSelectorPage(parentPageId, e.Label, e.Description, e.LabelStyle);
                        subpageSelectionPage.OnSubPageSelection += async (s, a) =>
                        {
                            await HandleCategoryPageClick(a.SelectedPageId);
                        };
                        subpageSelectionPage.OnSettingsClicked += SettingsClickHandler;
                        subpageSelectionPage.OnLogoutClicked += LogoutClickHandler;

                        SetMainPage(subpageSelectionPage);

                    }
                    else
                    {
                        await HandleCategoryPageClick(e.ChildId);
                    }
                }
            }
            catch
            {
                await MainPage.DisplayAlert("Issue", "The page is unavailable, please try later", "Ok");
            }
        }

        //to upload files (photo taken from app and not submitted)
        private System.Threading.Tasks.Task HandleBasketClicked(Page obj)
        {
            // The upload call's result is not awaited here, and a completed task is returned right
            // after it.
            SubmissionManager.sendUnprocessedDocumentFiles(0, this.metaData);
            return System.Threading.Tasks.Task.FromResult(0);
        }

        /// <summary>
        /// Opens the clicked page and records analytics for it. Nothing happens without metadata
        /// and entities, and any failure shows an "unavailable" alert.
        /// </summary>
        private async Task HandleCategoryPageClick(int pageID)
        {
            if (metaData != null && metaData.AppEntities != null)
            {
                try
                {
                    var page = metaData.AppPages.Where(p => p.Children.Any(c => c.ID == pageID))
                        .FirstOrDefault().Children.Where(p => p.ID == pageID)
                        .FirstOrDefault();

                    if (page != null)
                    {
                        // A page without an app page of the same name returns silently, without
                        // opening anything.
                        var appPageDO = metaData.AppPages.Where(p => p.Name == page.PageName).FirstOrDefault();
                        int appPageId = -1;
                        if (appPageDO != null)
                            appPageId = appPageDO.ID;
                        else
                            return;

                        var category = metaData.AppCategories.Where(c => c.Pages.Count > 0)
                            .Where(c => c.Pages.Where(p => p.PageName == page.PageName).Count() > 0).FirstOrDefault();

                        // Example: a page whose category has hasDefaultTaskListPage, or whose app
                        // page is named "TaskPage", opens the app page's ID instead of pageID.
                        bool isTaskListCategory =
                            (category != null && category.hasDefaultTaskListPage == true) ||
                            (appPageDO != null && appPageDO.Name.Equals("TaskPage"));

                        // PrepareAndGetPage looks IDs up among child pages, so an app page ID
                        // chosen here must also exist as a child ID, or "Page not found" is
                        // thrown.
                        await PrepareAndShowPage((isTaskListCategory) ? appPageId : pageID, null);

                        var type = TinyMessage.pageOpenedMessage.PageOpenedTypes.Page;

                        // The local page-open record needs App. The broadcast message below is
                        // sent in any case.
                        if (metaData != null && metaData.App != null)
                        {
                            var sessionOpened = TinyMessage.pageOpenedMessage.GetMessage(
                                metaData.App.AppGUID, type, loggedInUser?.userID);

                            await FiremobileAnalyticsManager.AddPageOpen(sessionOpened,
                                $"Page_{pageID}_{page.PageName}", metaData.App.AppGUID);
                        }

                        TinyMessage.FiremobileAnalyticsSendPageOpenMessage.Send(
                            new TinyMessage.FiremobileAnalyticsSendPageOpenArgs
                            {
                                AppCode = appCode,
                                Type = type,
                                PageID = $"Page_{pageID}_{page.PageName}"
                            }, this);
                    }
                }
                catch
                {
                    await MainPage.DisplayAlert("Issue", "The page is unavailable, please try later", "Ok");
                }
            }
        }

        /// <summary>
        /// Prepares the page, then either makes it the main page or replaces the current navigation
        /// entry with it. The method returns true, and failures surface as exceptions from
        /// PrepareAndGetPage.
        /// </summary>
        private async Task<bool> PrepareAndShowPage(int pageID, PageContext lastPageContext, PendingSubmissionDO pendingDO = null, bool modal = false, bool asMainPage = false, bool resetNavigation = false)
        {
            Page page = await PrepareAndGetPage(pageID, lastPageContext: lastPageContext, pendingDO: pendingDO, modal: modal, resetNavigation: resetNavigation);

            // The page is enabled before it is shown.
            page.IsEnabled = true;

            // For a NavigationPage result, its current page becomes MainPage instead of the
            // wrapper itself.
            if (asMainPage)
                MainPage = (page as NavigationPage)?.CurrentPage ?? page;
            else
            {
                navigation.PopNavigation();
                await navigation.PushAsync(page);
            }

            return true;
        }

        //inside actual Platform-independent Implementation.
        private async Task<Page> PrepareAndGetPage(int pageID, PageContext lastPageContext, PendingSubmissionDO pendingDO = null, bool modal = false, bool resetNavigation = false)
        {
            // Builds the page for pageID from metadata. It parses identifiers and bindings into a
            // context, downloads the page if needed, and creates the page class for the binding
            // type. It then sets the navigation bar and wraps the page as needed, and throws "Page
            // not found" when there is no metadata or no such page.
            if (metaData != null && metaData.AppPages != null)
            {
                Page newPage = null;
                PageContext context;
                var pageID1 = pageID;
                PageDO pageDO = metaData.AppPages
                    .SelectMany(ap => ap.Children)
                    .Where(p => p.ID == pageID1)
                    .FirstOrDefault();

                var pageOrig = pageDO;

                // The previous context is reused only when it belongs to the same page. Otherwise
                // a fresh context is built from pageDO.
                if (lastPageContext == null || lastPageContext.Page.Id != pageID)
                {
                    context = new PageContext(pageDO);
                }
                else
                {
                    context = lastPageContext;
                }

                if (pageDO != null)
                {
                    // Import pages start with no entity and no field values, and the modal stack
                    // is popped when navigation exists.
                    if (pageDO.BindingType == AppMetaDataDO.AppControlDataBindingTypes.CustomImportData.ToString())
                    {
                        context.EntityID = null;
                        context.EntityClearing = true;
                        context.FieldValues.Clear();

                        if (navigation != null)
                        {
                            await PopModalStack(new NavigationPage(new Page()));
                        }
                    }

                    // Identifiers are applied only when present, after the context's identifier
                    // indexes are reset.
                    if (!String.IsNullOrEmpty(pageDO.PageIdentifiers))
                    {
                        context.ResetIdentifierIndexes();

                        context.PageParser.Identifiers = pageDO.PageIdentifiers;
                    }

                    // Failed identification only alerts for import pages. Other page types
                    // continue silently.
                    bool pageIdentificationParsingSuccess = context.ParsePageIdentification();

                    if (!pageIdentificationParsingSuccess && pageDO != null)
                    {
                        if (pageDO.BindingType == AppMetaDataDO.AppControlDataBindingTypes.CustomImportData.ToString())
                        {
                            await MainPage.DisplayAlert("Issue", "Import from device failed.", "Ok");
                        }
                    }

                    // On success the context's page object is used from here on. On failure an
                    // alert is shown, and no page is created further down.
                    bool bindingParsingSuccess = context.ParseBinding(pageDO.Bindings);

                    if (bindingParsingSuccess)
                    {
                        pageDO = context.Page;
                    }
                    else
                    {
                        if (pageDO.BindingType == AppMetaDataDO.AppControlDataBindingTypes.CustomImportData.ToString())
                        {
                            await MainPage.DisplayAlert("Issue", "Import from device failed.", "Ok");
                        }
                        else await MainPage.DisplayAlert("Issue", "Issue reading page metadata.", "Ok");
                    }

                    // A page that is not locally available is fetched from the server first. Any
                    // failure is rethrown with only its message prefixed.
                    if (pageDO.LocallyAvailable == false)
                    {
                        try
                        {
                            pageDO = await UpdatePageFromServer(pageDO, UpdatePageProgressUpdate);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Could not sync page from server: " + ex.Message);
                        }
                    }

                    // Each binding type maps to one page class. An unknown type throws, naming the
                    // page.
                    if (bindingParsingSuccess && pageDO != null)
                    {
                        switch (pageDO.BindingType)
                        {
                            case "EntityPage":
                                {
                                    newPage = new FormPage(this.App, this.metaData,
                                        pageDO, context, this.log
                                        )
                                    { Title = this.metaData.App.AppName };
                                } break;

                            case "LoadEntityPage":
                                {
                                    // The earlier submission comes from pendingDO, then from the
                                    // last context, and otherwise is a new empty one. It only sets
                                    // the PageID view, while the page itself is built from
                                    // pendingDO.
                                    PendingSubmissionDO lastPendingSubmission;
                                    if (pendingDO != null)
                                        lastPendingSubmission = pendingDO;
                                    else if (lastPageContext != null)
                                        lastPendingSubmission = lastPageContext.PendingSubmission;
                                    else
                                        lastPendingSubmission = new PendingSubmissionDO();



                                    var pageView = context.LookupViewDef("PageID");

                                    // Example: opening page 12 while the earlier submission
                                    // belongs to page 7 sets the PageID view to 7. For page 12
                                    // itself, or with no submission, the view is cleared.
                                    if (lastPendingSubmission == null || lastPendingSubmission.PageID == pageID)
                                        pageView.Value = null;
                                    else
                                        pageView.Value = lastPendingSubmission.PageID;


                                    newPage = await GetSubmittedDataPage(pendingDO, context, pageDO, metaData.App.AppGUID);
                                } break;

                            case "CategoryPage":
                                {
                                    // The context's HideCategoryPage wins over the page's value,
                                    // and an absent value shows the page. "true", in any case,
                                    // hides it.
                                    bool showCategoryPage = !String.IsNullOrEmpty(context.HideCategoryPage) ? !(context.HideCategoryPage.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                                                          : !String.IsNullOrEmpty(pageDO.HideCategoryPage) ? !(pageDO.HideCategoryPage.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                                                          : true;//skip if page is hiding another one

                                    // A hidden category page is replaced by page pageID + 1,
                                    // prepared without context. Example: hidden page 20 yields
                                    // page 21, and the step repeats if that page is hidden too.
                                    newPage = (showCategoryPage) ? AppPages.CategoryPage : await PrepareAndGetPage(pageID + 1, null, null, false);
                                } break;

                            case "MapPage":
                                {
                                    // An app page with the same ID as pageDO must exist, because
                                    // First throws otherwise. Its name plus "_" plus pageID names
                                    // the map.
                                    var mapPage = new MapPage(context.MapPinSelector, metaData.AppPages.Where(p => p.ID == pageDO.ID).First().Name + '_' + pageID, pageDO.BackgroundImageFileName, pageDO.AppDataOnlyBoundToIdentifyingData, this.metaData, pageDO, context, this.log);

                                    mapPage.OnShowContextMenu += async contextItems =>
                                    {
                                        var choice = await MainPage.DisplayActionSheet("More info", "Cancel", null, contextItems);
                                        // The chosen item's index is returned. Cancel is not among
                                        // the items, so it gives -1.
                                        return Array.IndexOf(contextItems, choice);
                                    };

                                    // Selecting a pin's page goes through HandleCategoryPageClick,
                                    // which also records analytics.
                                    mapPage.OnPageSelect += async (pinID, page) => await HandleCategoryPageClick(page.ID);

                                    newPage = mapPage;
                                } break;

                            case "ViewEntityPage": // view with local search
                                {
                                    newPage = await GetViewEntityPage(pageDO, context);
                                } break;

                            case "AttachmentPage":
                                {
                                    newPage = new AttachmentPage(this.App, this.metaData, pageDO, context, this.log) { Title = this.metaData.App.AppName };
                                } break;

                            case "LocalSearchPage":
                                {
                                    newPage = GetLocalSearchPage(pendingDO, context);
                                } break;

                            case "LocationCoordinatePage":
                                {
                                    newPage = new LocationCoordinatePage(
                                              this.metaData, pageDO, context,
                                              this.log)
                                    { Title = this.metaData.App.AppName };
                                } break;

                            case "DownloadDataPage":
                                {
                                    newPage = new DownloadFilePage(this.log, pageDO, context);
                                } break;

                            case "CustomPage":
                                {
                                    newPage = await this.GetCustomViewPage(pageDO, context);
                                } break;

                            default:
                                {
                                    throw new Exception("Binding type undefined for page " + pageDO.PageName);
                                }

                        }


                        (newPage as DataDrivenPageEx).BarBackgroundColorString = metaData.NavBarBackgroundColor;
                        (newPage as DataDrivenPageEx).BarTextColorString = metaData.NavBarForegroundColor;
                    }
                    else
                    {
                        // Reached when binding parsing failed or the download left no page, so no
                        // page was created.
                        await MainPage.DisplayAlert("Issue", "Issue acquiring page content, user authorization could be required or file not yet downloaded.", "Ok");
                    }

                    // Only the exact string "False" hides the navigation bar, and such pages are
                    // never wrapped.
                    if (pageDO != null && pageDO.ShowNavigationBar == "False")
                    {
                        NavigationPage.SetHasNavigationBar(newPage, false);
                    }
                    else
                    {
                        NavigationPage.SetHasNavigationBar(newPage, true);
                        // Without a reset, only modal pages are wrapped. With a reset, pages are
                        // always wrapped, in an ExNavigationPage when an App is loaded and
                        // otherwise in a plain NavigationPage.
                        if (!resetNavigation)
                        {
                            if (modal)
                            {
                                if (metaData != null && metaData.App != null)
                                    newPage = new ExNavigationPage(modal, newPage);
                                else
                                    newPage = new NavigationPage(newPage);
                            }
                        }
                        else
                        {
                            if (metaData != null && metaData.App != null)
                                newPage = new ExNavigationPage(newPage, false);
                            else
                                newPage = new NavigationPage(newPage);
                        }
                    }

                    return newPage;

                }
            }

            // Thrown when metaData or its pages are null, or when no child page has this ID.
            throw new Exception("Page not found: " + pageID);
        }

        /// <summary>
        /// Runs a forced update: metadata to 50, assets to 55, tasks to 60, notifications to 65,
        /// then pending submissions up to 90. It returns Offline for no flags or no connection and
        /// Error on any exception, and returns Success otherwise, whatever the submissions report.
        /// </summary>
        public async Task<SyncEntityStatus> PerformForceUpdateProcess(ForceUpdateFlags forceUpdateFlags,
            Action<float, string> UpdateProgress, ForceUpdatePage updatePage, System.Action retryaction)
        {
            var processResult = SyncEntityStatus.Success;

            try
            {
                if (forceUpdateFlags != ForceUpdateFlags.None)
                {
                    // Without a connection nothing is downloaded, and the result is Offline.
                    if (CrossConnectivity.Current.IsConnected == false)
                    {
                        processResult = SyncEntityStatus.Offline;
                    }
                    else
                    {
                        UpdateProgress(0f, "Updating application metadata");

                        var startSyncTime = DateTime.Now;
                        // The logged-in user's password is required here, so loggedInUser must be
                        // set.
                        var appMetaData = await App.GetappMetaData(loggedInUser.password, true, true);
                        var syncLagTime = DateTime.Now.Subtract(startSyncTime).TotalMilliseconds;

                        UpdateProgress(50f, "Downloading assets");

                        // Each sub-phase maps its fraction onto 5 points. Example: assets at p =
                        // 0.4 report 52.
                        await DownloadAssets(appMetaData, (p, s) => UpdateProgress(50f + 5f * p, s));

                        UpdateProgress(55f, "Retrieving tasks");
                        await DownloadTasks((p, s) => UpdateProgress(55f + 5f * p, s));
                        UpdateProgress(60f, "Retrieving notifications");
                        await DownloadNotifications(appMetaData, (p, s) => UpdateProgress(60f + 5f * p, s));


                        try
                        {
                            // The reporting entity is looked up by ReportingEntityID. It is null
                            // on a miss or on any error during the lookup.
                            AppEntityDO reportingEntity = appMetaData.AppEntities.Where(ae => ae.ID == appMetaData.ReportingEntityID).FirstOrDefault();

                            if (reportingEntity != null)
                            {
                                appMetaData.App.ReportingEntity = reportingEntity;
                            }
                            else
                            {
                                appMetaData.App.ReportingEntity = null;
                            }
                        }
                        catch
                        {
                            appMetaData.App.ReportingEntity = null;
                        }

                        // metaData is replaced by the downloaded metadata directly, without a
                        // reload from the file store.
                        metaData = appMetaData;

                        updatePage?.OnForceUpdateStatusReceived();

                        //let's check if any pending submissions to be updated - we need to 
                        //1. check any locally stored data based on user
                        //2. send data to the server 
                        //3. remove local data once done based on user
                        //4. we don't need to worry about signout/login: once Main Page is loaded, we would be ok
                        UpdateProgress(65f, "Submitting pending records");

                        var entityResults = FiremobileAppManager.SubmitEntities(null, (step, max) =>
                        {
                            // Submission maps step over max onto 65 to 90, so the last step
                            // reports 90.
                            UpdateProgress(65 + (25 * step / max), "Submitting data...");

                            return System.Threading.Tasks.Task.FromResult(0);
                        }, this.log, () => { updatePage?.OnDisplayForceUpdateInterruptedConfirm(); return System.Threading.Tasks.Task.FromResult("Resume"); });

                        await System.Threading.Tasks.Task.WhenAll(entityResults);
                        var result = entityResults.SelectMany(row => row.Result).ToList();

                        //App connection may have failed - retry needed!
                        switch (result.Count == 0 ? SyncEntityStatus.Success : result[0])
                        {
                            // Only the first status decides between the retry prompt and the
                            // success prompt. An empty result counts as success, and processResult
                            // is not changed here.
                            case SyncEntityStatus.Offline:
                                updatePage?.OnDisplayForceUpdateRetryConfirm();
                                break;
                            case SyncEntityStatus.Error:
                                updatePage?.OnDisplayForceUpdateRetryConfirm();
                                break;
                            default:
                                updatePage?.OnDisplayForceUpdateSuccess();
                                break;
                        }
                    }

                }
                else
                {
                    processResult = SyncEntityStatus.Offline;
                }
            }
            catch (MMPServiceException mse)
            {
                updatePage?.OnDisplayForceUpdateRetryConfirm();
                processResult = SyncEntityStatus.Error;
                log.error("Caught exception while applying application updates. Caught MMP Exception", mse);
            }
            catch (Exception ex)
            {
                updatePage?.OnDisplayForceUpdateRetryConfirm();
                processResult = SyncEntityStatus.Error;
                log.error("Caught exception while applying application updates", ex);
            }

            return processResult;
        }



        /// <summary>
        /// Lists each locally available child page once, as a PageMetaDataView, in metadata order.
        /// </summary>
        public List<PageMetaDataView> GetLocallyAvailablePages(AppMetaDataDO appMetaDataDO)
        {
            List<PageMetaDataView> pageSelectionList = new List<PageMetaDataView>();
            foreach (AppPageDO appPage in appMetaDataDO.AppPages)
            {
                foreach (PageDO page in appPage.Children)
                {
                    if (page.LocallyAvailable)
                    {
                        PageMetaDataView view = new PageMetaDataView(page);
                        // Contains uses PageMetaDataView's own equality to decide whether an equal
                        // view is already listed.
                        if (!pageSelectionList.Contains(view))
                        {
                            pageSelectionList.Add(view);
                        }
                    }
                }
            }
            return pageSelectionList;
        }

		/// <summary>
		/// Reloads metadata and then each locally available page, with progress from 0 to 1: the
		/// first half for metadata and the second half split evenly across pages. New metadata is
		/// saved even if a page fails. It throws NotConnectedException when the server is
		/// unreachable.
		/// </summary>
		async public Task<AppMetaDataDO> ReloadApp(Action<float, string> progressUpdate)
		{
			if (Reachability.IsServerReachable())
			{
				// The pages to update are taken from the current metadata before the reload.
				var pages = GetLocallyAvailablePages(metaData);

				float appMetaDataProgress = 0;
				if (progressUpdate != null)
					progressUpdate(appMetaDataProgress, "Initializing");
				Exception exception = null;

				try
				{
					// The flag stops late metadata progress callbacks from reporting after the
					// page phase has started.
					bool isMetaDataCompleted = false;
					var newMetadata = await ReloadAppFromServer((progress, message) => {
						// Metadata progress is halved. Example: 0.6 reported by the reload becomes
						// 0.3.
						appMetaDataProgress = progress / 2.0f;
						if (!isMetaDataCompleted && progressUpdate != null)
							progressUpdate(appMetaDataProgress, message); });
					isMetaDataCompleted = true;

					string pageName = null;

					Exception updateException = null;

					try
					{
						// update pages
						var pageShare = 0.5f / pages.Count; // pages update share of total progress
						// With no pages, pageShare is infinite but never used, because the loop
						// does not run.
						int updatedPage = 0;
						for (int i = 0; i < pages.Count; i++)
						{
							var page = pages[i];
							// Once the page's await returns, this flag drops progress callbacks
							// that were queued to the main thread late, so they cannot overwrite
							// later progress.
							bool isPageSyncCompleted = false;
							// The page name is kept so a failure can name the form in its message.
							pageName = page.Page.PageName;
							await UpdatePageFromServer(page.Page, newMetadata, (progress, message) =>
							{
								// The second half of the bar is split evenly across pages.
								// Example: with 4 pages, pageShare is 0.125, so page i=2 at 40%
								// reports 0.5 + 0.25 + 0.05 = 0.8.
								float prg = 0.5f + (i * pageShare + pageShare * progress);
								// Page progress is posted to the main thread. The flag set after
								// the await stops late posts from overwriting later progress.
								Device.BeginInvokeOnMainThread(() =>
								{
									if (!isPageSyncCompleted && progressUpdate != null)
										progressUpdate(prg, $"{message} [{page.Title}]");
								});
							});
							isPageSyncCompleted = true;
							updatedPage++;

						}

						if (progressUpdate != null)
							progressUpdate(1, "Application updated successfully");

					}
					catch (Exception ex)
					{
						// Matches on exact message text. Only these two messages become a
						// FormRemoveException naming the page that failed.
						if (ex.Message.Equals("Page not found") || ex.Message.Equals("Page is inactive"))
						{
							updateException = new FormRemoveException($"The form {pageName} does not exist on the server.[Contact IT department for more details.]");
						}
						else
						{
							// Any other page failure is kept as it is and rethrown after the
							// metadata has been saved.
							updateException = ex;
						}

					}

					// save the meta data. Note, it will be saved even if one or more pages failed to download
					metaData = newMetadata;
					// The new metadata is saved and made current before any page error is
					// rethrown. Pages updated earlier in the loop therefore stay consistent with
					// it.
					await filedb.SaveApp(newMetadata);
					if (updateException != null)
						throw updateException;
				}
				catch (Exception ex)
				{
					// Errors from both the metadata reload and the page loop end up here and are
					// sorted below.
					exception = ex;
				}

				if (exception != null)
				{
					// Only an exact FormRemoveException passes through unchanged. Every other
					// failure, including a subclass, is rewrapped as a metadata download failure.
					if (exception.GetType() == typeof(FormRemoveException))
					{
						throw exception;
					}
					else
					{
						// The message is kept, but the original exception is not attached.
						throw new MetaDataDownloadFailureException(exception.Message);
					}
				}
				// After success this is the new metadata assigned above.
				return metaData;
			}
			else
			{
				throw new NotConnectedException("You must be connected to the internet in order to update the application.");
			}
		}

        /// <summary>
        /// Points the settings page's data callback at the controller's metadata, swaps in the new
        /// metadata and repeats the login for the current user. It then confirms with an alert and
        /// hands the metadata to the page. Being async void, callers cannot await it.
        /// </summary>
        private async void LoadAppSettingsData(AppMetaDataDO newMetaData, SettingsPage settingsPage)
        {
            // The callback reads the metaData field on each call, so it returns the new metadata
            // assigned on the next line.
            Invoke(() => { settingsPage.OnData = () => metaData; });

            metaData = newMetaData;

            if (loggedInUser != null)
            {
                // The login is repeated with a copy of the current user's name, password,
                // AppUserId and appID.
                LoginUserDO loginUser = new LoginUserDO { username = loggedInUser.username, password = loggedInUser.password, AppUserId = loggedInUser.AppUserId, appID = loggedInUser.appID };

                await ProcessLogin(loginUser);
            }

            if (settingsPage != null)
            {
                await settingsPage.DisplayAlert("Success", "Meta application configuration sync completed successfully! The application will be reloaded.", "OK");

                settingsPage.MetaData = metaData;
            }
        }

        /// <summary>
        /// Shows the main drafts list for all entities. Tapping a draft opens its page modally, and
        /// syncing an entity submits its data and always refreshes the list afterwards.
        /// </summary>
        public async Task DraftsClickHandler(Page page)
        {
            var categoryPage = new PendingSubmissionsPage();

            categoryPage.Title = this.metaData.App.AppName;
            categoryPage.BarBackgroundColorString = metaData.NavBarBackgroundColor;
            categoryPage.BarTextColorString = metaData.NavBarForegroundColor;
            categoryPage.DraftsHeader = Helpers.draftHeadersTexts;

            // The page is shown before the pending submissions are loaded, and the list is filled
            // once loading finishes.
            this.SetMainPage(categoryPage);

            var pendingSubmissions = await SyncPage_GetPendingSubmissions();
            var entities = pendingSubmissions.Select(ps => ps.Key).ToList();
            // Submissions of all entities are flattened into one list, and the binding context
            // lists the entity names.
            categoryPage.PendingSubmissions = new ObservableCollection<PendingSubmissionDO>(pendingSubmissions.SelectMany(row => row.Value));
            categoryPage.BindingContext = new { SyncEntities = pendingSubmissions.Keys.ToList() };

            categoryPage.OnPendingSubmissionClicked += async pendingSubmission =>
            {
                try
                {
                    BraraTor.TinyMessage.DeleteFileMessage message = new BraraTor.TinyMessage.DeleteFileMessage(pendingSubmission.AppId, pendingSubmission.SubmissionID, loggedInUser == null ? null : loggedInUser.userID);

                    // The passed page must be a DataDrivenPageEx for its bar colours and a
                    // ContentPage for the error path. The draft page copies its title, background
                    // and bar colours.
                    var pendingPage = await PrepareAndGetPage(pendingSubmission.PageID, null, pendingSubmission, true, false);
                    pendingPage.Title = page.Title;
                    pendingPage.BackgroundColor = page.BackgroundColor;
                    if (pendingPage is DataDrivenPageEx ddp)
                    {
                        ddp.BarBackgroundColorString = (page as DataDrivenPageEx).BarBackgroundColorString;
                        ddp.BarTextColorString = (page as DataDrivenPageEx).BarTextColorString;
                        await Navigation.PushModalAsync(new ExNavigationPage(ddp as Page, project: true, fork: false) { Title = page.Title });
                    }


                    MessagingCenter.Send(this, message.kMessageID, message);
                }
                catch (Exception ex)
                {
                    this.log.error(ex);
                    await page.DisplayAlert("Error", "Encountered an unexpected error. " + ex.Message, "Ok");
                    ((ContentPage)(page)).IsEnabled = true;
                    page.IsBusy = false;
                }

            };

            categoryPage.OnEntitySync += async entity =>
            {
                try
                {
                    var syncResult = await SyncEntityAndSubmissions(entity);

                    // Only a single Offline status reports an unsent draft. Any other outcome runs
                    // a server update of the entity.
                    if (syncResult.Count == 1 && syncResult[0] == SyncEntityStatus.Offline)
                        await page.DisplayAlert("Submission Failed", "Draft was not submitted. No connection available.", "Ok");
                    else
                        await syncPage_OnSyncEntityNow(entity, null);
                }
                catch (Exception ex)
                {
                    this.log.warn("Sync Page - Sync Now Error", ex);
                    await page.DisplayAlert("Error", ex.Message, "Cancel");
                }
                finally
                {
                    // The list and binding context are reloaded whatever the sync outcome.
                    var refreshedSubmissions = await SyncPage_GetPendingSubmissions();
                    categoryPage.PendingSubmissions = new ObservableCollection<PendingSubmissionDO>(refreshedSubmissions.SelectMany(row => row.Value));
                    categoryPage.BindingContext = new { SyncEntities = refreshedSubmissions.Keys.ToList() };
                }
            };
        }

        /// <summary>
        /// Shows a task page whose delegates call back into the task handlers in this file, then
        /// sends a view metric and an analytics event. Failures appear as an alert.
        /// </summary>
        private async Task TaskClickHandler(Page obj)
        {
            try
            {
                var taskPage = new TaskPage()
                {
                    IsLongRunning = false,
                    Title = "My Tasks",
                    MetaData = metaData,
                    OnData = () => this.metaData.MMPTasks,
                    OnOpenPage = this.TaskPage_OnOpenPage,
                    OnCompleteTask = this.TaskPage_OnCompleteTask,
                    OnApproveTask = this.TaskPage_OnApproveTask,
                    OnRejectTask = this.TaskPage_OnRejectTask,
                    OnDeleteCompletedTasks = this.TaskPage_OnDeleteCompletedTasks,

                    OnTaskSelected = TaskPage_OnTaskSelected,
                    BarBackgroundColorString = metaData.NavBarBackgroundColor,
                    BarTextColorString = metaData.NavBarForegroundColor,

                };

                SetMainPage(taskPage);

                // loggedInUser must be set. Without one, the page is already shown and the
                // exception ends in the alert below.
                bool result = await MMPMetricsClient.sendMetric(this.metaData.App.AppGUID, this.loggedInUser.userID, "TaskPageView");

                SendFirebaseAnalyticMessage($"TASK_BUTTON_CLICKED", OPERATION_BUTTONS_CATEGORY);

            }
            catch (Exception ex)
            {
                await MainPage.DisplayAlert("Error", ex.Message, "Cancel");
            }
        }

        /// <summary>
        /// Replaces the categories with the server's, sets up the task category with its "My Tasks"
        /// page and icon, and removes categories hidden by visibility rules. It returns false when
        /// there are no categories or on any failure.
        /// </summary>
        private async Task<bool> UpdateCategoriesFromServer(string key)
        {
            try
            {
                //eventual metaData must have categoryId!
                if (metaData.AppCategories != null)
                {
                    // Tasks are fetched only when a task list category ID is set.
                    var mmpTasks = metaData.TaskListCategoryID > 0
                        ? (await MMPClient.TasksList(metaData.App.AppGUID, loggedInUser.AppUserId, key)).Items
                        : null;

                    AppMetaDataDO newMetaData = (await App.GetCategoryMetaData(metaData.basicMetaData.BasicUserID, loggedInUser.password, false)).Item2;

                    // The server's categories replace the current list entirely before any
                    // filtering.
                    metaData.AppCategories = newMetaData.AppCategories;

                    List<AppCategoryDO> removeItems = new List<AppCategoryDO>();
                    AppCategoryDO taskCategory = null;

                    // The task category is only picked up when tasks were fetched. The last
                    // category with that ID wins.
                    foreach (AppCategoryDO appCategory in metaData.AppCategories)
                    {
                        var childCategory = appCategory;
                        //add reference to mmpTasks in order for the Binding to work!
                        if (mmpTasks != null && childCategory.ID == metaData.TaskListCategoryID)
                            taskCategory = childCategory;
                    }


                    if (mmpTasks != null)
                        if (taskCategory == null)
                        {
                            // When tasks exist but no category has the task list ID, a "My Tasks"
                            // category is created and added.
                            taskCategory = new AppCategoryDO
                            {
                                ID = metaData.TaskListCategoryID,
                                Pages = new ObservableCollection<AppCategoryPageDO>(),
                                Children = new ObservableCollection<AppCategoryDO>(),
                                LabelText = "My Tasks",
                                IconFileReference = new AssetReferenceDO { FileExtension = "png", FileName = "Task List" },
                                HasPages = false
                            };
                            metaData.AppCategories.Add(taskCategory);
                        }

                    // The category with the task list ID gets a TaskPage entry and the task icon,
                    // even when no tasks were fetched.
                    foreach (AppCategoryDO childCategory in metaData.AppCategories)
                    {
                        if (childCategory.ID == metaData.TaskListCategoryID)
                        {
                            childCategory.HasPages = true;
                            childCategory.Pages.Add(new AppCategoryPageDO { Label = "My Tasks", PageName = "TaskPage", Description = "My Tasks Page" });
                            childCategory.ShowPagesInMenu = true;
                            childCategory.hasDefaultTaskListPage = true;

                            AssetReferenceDO appIconFileReference = new AssetReferenceDO { FileExtension = "png", FileName = "Task List" };
                            childCategory.IconFileReference = appIconFileReference;

                            // The icon ID comes from the last asset named "Task List". If none
                            // exists, it is left unchanged.
                            foreach (AssetDO asset in newMetaData.Assets)
                            {
                                if (asset.AssetName.Equals("Task List"))
                                {
                                    childCategory.IconFileID = asset.ID;
                                }
                            }
                        }
                        else
                        {
                            //filtering from the newly retrieved categories...
                            bool outputAllowed = true;
                            if (childCategory.VisibilityRules != null)
                            {
                                // Unlike CategoryPage_Appearing, the category that carries a
                                // hiding rule is the one removed here, not the category named by
                                // RuleForID.
                                for (int i = 0; i < childCategory.VisibilityRules.Count; i++)
                                {
                                    if (childCategory.VisibilityRules[i].RuleForType == "AppCategory")
                                    {
                                        if (childCategory.VisibilityRules[i].Visibility == "VISIBLE" && loggedInUser == null)
                                            outputAllowed = false;
                                        else if (childCategory.VisibilityRules[i].Visibility == "NOT_VISIBLE" && loggedInUser != null)
                                            outputAllowed = false;
                                    }
                                }
                            }
                            if (outputAllowed == false)
                                removeItems.Add(childCategory);
                        }
                    }

                    // Removal happens after the loop, so the collection is not changed while it is
                    // being enumerated.
                    foreach (AppCategoryDO delCategory in removeItems)
                    {
                        metaData.AppCategories.Remove(delCategory);
                    }

                    //if we have tasks - then replace the entry!                    
                    if (mmpTasks != null) taskCategory.MMPTasks = mmpTasks;

                    // True means categories were refreshed, whether or not tasks were fetched.
                    return true;
                }
                else return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// async void: the caller cannot await this, and an exception thrown here cannot be caught
        /// by the caller.
        /// </summary>
        public async void ClearApplicationInBackground()
        {
            await ClearApplication();
        }

        /// <summary>
        /// Lists what the user can open for an entity. For CREATE entities these are the stored
        /// drafts, or a "Create New" placeholder when there are none. Otherwise each local record
        /// with a page and a key value becomes an edit entry.
        /// </summary>
        private async Task<ObservableCollection<PendingSubmissionDO>> GetPendingSubmissionDOs(AppEntityDO entity)
        {

            if (entity.InteractionType == null)
                entity.InteractionType = "";

            var result = new ObservableCollection<PendingSubmissionDO>();

            // The match is case-sensitive on InteractionType here, while TaskPage_OnOpenPage
            // matches AllowedInteractionType without regard to case.
            if (entity.InteractionType.Contains("CREATE"))
            {
                var pendingSubmissions = await filedb.LoadPendingSubmissions(metaData.App.ID, entity.ID, metaData.UserID);
                foreach (var pendingSubmission in pendingSubmissions)
                    result.Add(pendingSubmission);

                if (result.Count == 0)
                {
                    // The placeholder has SubmissionID 0 and opens the entity's create page.
                    result.Add(new PendingSubmissionDO()
                    {
                        AppId = this.metaData.App.ID,
                        EntityID = entity.ID,
                        SubmissionID = 0,
                        PageID = (int)entity.CreatePageID,
                        Title = "Create New " + entity.Name
                    });
                }
            }
            else
            {
                var entityRecords = await filedb.LoadEntityDatas(metaData.App.ID, entity.ID, metaData.Settings.userID);

                foreach (var entityRecord in entityRecords)
                {
                    try
                    {
                        // Records without a page ID are skipped.
                        if (entityRecord.PageID == null)
                            continue;

                        var jsonPropValues = JsonDependencyService.Deserialize<Dictionary<string, object>>(entityRecord.JsonPropValues);
                        var pageID = entityRecord.PageID != null ? (int)entityRecord.PageID : -1;

                        if (entity.LastAccessedPages.ContainsKey(metaData.Settings.userID))
                        {
                            try
                            {
                                // The user's last accessed page overrides the record's page.
                                // Example: record page 40 with a stored "42" opens 42, while an
                                // unparseable "abc" leaves 40.
                                pageID = Int32.Parse(entity.LastAccessedPages[metaData.Settings.userID]);
                            }
                            catch
                            {

                            }
                        }


                        // Records lacking the key property are skipped, because the title needs
                        // its value.
                        if (!jsonPropValues.ContainsKey(entity.KeyProp.Name))
                            continue;

                        result.Add(new PendingSubmissionDO()
                        {
                            SubmissionID = entityRecord.ServerID,
                            PageID = pageID,
                            Title = $"Edit {entity.RecordName} - {jsonPropValues[entity.KeyProp.Name]}",
                            AppId = this.metaData.App.ID,
                            EntityID = entity.ID
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failing record is logged and skipped, so one bad record does not empty
                        // the list.
                        this.log.error(ex);
                    }
                }
            }

            return result;
        }
    }
}
