using BraraTor.Config;
using BraraTor.Controls;
using BraraTor.Data.DO;
using BraraTor.Data.Managers;
using BraraTor.MMPServiceClient;
using BraraTor.Resources;
using BraraTor.Transport;
using BraraTor.Utils;
using BraraTor.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraraTor.Data.Bindings;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using BraraTor.SecurityHelpers;

namespace BraraTor.BL
{
    public partial class AppController
    {
		async Task GetNotificationsFromServerAsync()
		{
			try
			{
				var time = DateTime.Now - (LocalConfig.Current.LastServerPing ?? DateTime.MinValue);
				if (time.TotalMilliseconds >= AppShellConfig.Settings.ServerPingFrequency)
				{
					await LoadAppNotificationFromServer();
				}
			}
			catch (Exception ex)
			{
				log.warn("Error occured while downloading notifications from server", ex);
			}
		}

        private async Task<bool> LoadAppNotificationFromServer()
        {

            try
            {
                log.info("Started AppController.LoadAppNotificationFromServer");
                if (IsNetworkAvailable())
                {
                    var client = GetServiceClient();
                    string latestUpdate = GetNotificationMaxUpdate(client, NotificationType.Latest);

                    UpdateNotifications(latestUpdate, client, NotificationType.Latest);
                    log.info("Completed AppController.LoadAppNotificationFromServer");
                    return true;

                }
                else
                {
                    log.info("Sync resulted in no ntework available state and hence no notifications were downloaded and updated");
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.error("Error occurred while loading latest notifications from server.DetailsMessage: " + ex.Message);
                log.info("Completed AppController.LoadAppNotificationFromServer");
                return true; //set to true always
            }
        }

        private async Task UpdateAssets(List<Asset> assets)
        {
            if (assets != null)
            {
                foreach (var ast in assets)
                {

                    if (ast != null)
                    {
                        try
                        {
                            var asset = new AssetDO(ast);
                            var assetDO = metaData.Assets.FirstOrDefault(x => x.AssetName == asset.AssetName);

                            if (assetDO != null)
                            {
                                // we add FileLocked to deirmine that the file is downloading or not
                                asset.FileLocked = assetDO.FileLocked;
                                asset.AttemptsToDownload = assetDO.AttemptsToDownload;
                                asset.PlaceAssetToLast = assetDO.PlaceAssetToLast;
                                asset.ID = assetDO.ID;
                                var indexOfAsset = metaData.Assets.IndexOf(assetDO);

                                var imageSource = Helpers.SetImageSource(asset.AssetName);
                                metaData.Assets[indexOfAsset] = asset;
                                await FileService.VerifyFileExist(imageSource, forceDownload: true);
                            }
                            else
                            {
                                metaData.Assets.Add(asset);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.warn("Error occured while updating assets from server", ex);
                            Console.WriteLine(ex);
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Merges by PageID. Existing PageDOs are filled in place, so any other references to them see
    /// the new values.
    /// </summary>
    private void UpdatePages(List<Page> pages)
    {
      if (pages == null || pages.Count == 0) return;
      if (metaData.Pages == null) metaData.Pages = new List<PageDO>();
      foreach (var page in pages)
      {
        var oldPage = metaData.Pages.Find(t => t.PageID == page.PageID);
        if (oldPage != null)
          page.PopulatePageDO(oldPage);
        else
        {
          var pageDO = page.CreatePageDO();
          metaData.Pages.Add(pageDO);
        }
      }
    }

    /// <summary>
    /// Merges by AppPageID. Existing entries get only Order and StartPageMode, and new entries are
    /// created from the server model.
    /// </summary>
    private void UpdateAppPages(List<AppPage> pages)
    {
      if (pages == null || pages.Count == 0) return;
      if (metaData.AppPages == null) metaData.AppPages = new List<AppPageDO>();
      foreach (var page in pages)
      {
        var oldAppPage = metaData.AppPages.Find(t => t.AppPageID == page.AppPageID);
        if (oldAppPage != null)
        {
          oldAppPage.Order = page.Order;
          oldAppPage.StartPageMode = page.StartPageMode;
        }
        else
        {
          var appPageDO = page.CreateAppPageDO();
          metaData.AppPages.Add(appPageDO);
          // The list is re-sorted only after an insert, so an Order change on an existing entry
          // does not reorder the list.
          metaData.AppPages = metaData.AppPages.OrderBy(t => t.Order).ToList();
        }
      }
    }

        #region Private Methods




        private async Task<bool> LoadTasksFromServer(string key)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();

                DateTime lastUpdatedTime = DateTime.MinValue;
                DateTime? assignments_UpdatedAt = null;
                DateTime? approvals_UpdatedAt = null;
                bool manualUpdateReq = key == @"LastUpdatedTimes\manual";
                if (loggedInUser != null && loggedInUser.Variables != null && loggedInUser.Variables.ContainsKey("LastUpdatedTimes"))
                {
                    Dictionary<string, object> dictCategoriesAssignments = loggedInUser.Variables["LastUpdatedTimes"];

                    if (dictCategoriesAssignments.ContainsKey(@"LastUpdatedTimes\assignments"))
                    {
                        assignments_UpdatedAt = (DateTime)dictCategoriesAssignments[@"LastUpdatedTimes\assignments"];
                    }
                    if (dictCategoriesAssignments.ContainsKey(@"LastUpdatedTimes\approvals"))
                    {
                        approvals_UpdatedAt = (DateTime)dictCategoriesAssignments[@"LastUpdatedTimes\approvals"];
                    }
                }

                MMPTasksResult tasksResult = await client.GetTasksAsync((loginToken != null ? loginToken : null), appID, assignments_UpdatedAt, approvals_UpdatedAt, manualUpdateReq);
                if (tasksResult != null && tasksResult.Status == true)
                {

                    List<TaskDO> tasks = new List<TaskDO>();

                    if (tasksResult.Approvals != null && tasksResult.Approvals.Count > 0)
                    {
                        tasks.AddRange(tasksResult.Approvals.Select(q => q as TaskDO).ToList());

                        DateTime? approvals_UpdatedAt_New = tasksResult.Approvals.Select(q => q.UpdatedAt).Max();
                        if ((approvals_UpdatedAt_New != null) && (!manualUpdateReq) && ((approvals_UpdatedAt == null) || (approvals_UpdatedAt_New > approvals_UpdatedAt)))
                        {
                            if (loggedInUser != null)
                            {
                                if (loggedInUser.Variables != null)
                                {
                                    Dictionary<string, object> dictCategoriesAssignments = loggedInUser.Variables.ContainsKey("LastUpdatedTimes") ? loggedInUser.Variables["LastUpdatedTimes"] : new Dictionary<string, object>();

                                    if (dictCategoriesAssignments != null)
                                    {
                                        if (dictCategoriesAssignments.ContainsKey(@"LastUpdatedTimes\approvals"))
                                        {
                                            dictCategoriesAssignments[@"LastUpdatedTimes\approvals"] = approvals_UpdatedAt_New;
                                        }
                                        else
                                        {
                                            dictCategoriesAssignments.Add(@"LastUpdatedTimes\approvals", approvals_UpdatedAt_New);

                                        }
                                    }

                                    loggedInUser.Variables["LastUpdatedTimes"] = dictCategoriesAssignments;
                                }
                            }
                        }
                    }
                    if (tasksResult.Assignments != null && tasksResult.Assignments.Count > 0)
                    {
                        tasks.AddRange(tasksResult.Assignments.Select(q => q as TaskDO).ToList());

                        DateTime? assignments_UpdatedAt_New = tasksResult.Assignments.Select(q => q.UpdatedAt).Max();
                        if ((assignments_UpdatedAt_New != null) && (!manualUpdateReq) && ((assignments_UpdatedAt == null) || (assignments_UpdatedAt_New > assignments_UpdatedAt)))
                        {
                            if (loggedInUser != null)
                            {
                                if (loggedInUser.Variables != null)
                                {
                                    Dictionary<string, object> dictCategoriesAssignments = loggedInUser.Variables.ContainsKey("LastUpdatedTimes") ? loggedInUser.Variables["LastUpdatedTimes"] : new Dictionary<string, object>();

                                    if (dictCategoriesAssignments != null)
                                    {
                                        if (dictCategoriesAssignments.ContainsKey(@"LastUpdatedTimes\assignments"))
                                        {
                                            dictCategoriesAssignments[@"LastUpdatedTimes\assignments"] = assignments_UpdatedAt_New;
                                        }
                                        else
                                        {
                                            dictCategoriesAssignments.Add(@"LastUpdatedTimes\assignments", assignments_UpdatedAt_New);

                                        }
                                    }

                                    loggedInUser.Variables["LastUpdatedTimes"] = dictCategoriesAssignments;
                                }
                            }
                        }
                    }
                    if (tasks.Count > 0)
                    {
                        BraraTor.Data.Managers.DataManager dataManager = new BraraTor.Data.Managers.DataManager();

                        await dataManager.SaveTasks(tasks);
                    }

                    if ((!manualUpdateReq) && (lastUpdatedTime != null) && ((lastUpdatedTime > DateTime.MinValue)))
                    {
                        await SetLastUpdatedTime(key, ((DateTime)lastUpdatedTime).ToLocalTime());
                    }

                    return true;
                }
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }

            return false;
        }

        private async Task<Data.Models.MMPTaskResult> MarkTaskAsComplete(TaskDO taskDO)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();
                var tasksResult = await client.UpdateTasksAsync((loginToken != null ? loginToken : null), appID, null, taskDO.ID, taskDO.Category, 3, taskDO.StepIndex, taskDO.Comments, taskDO.ApprovalSelection, taskDO.ApprovalNotes, taskDO.ModifiedData);
                return tasksResult;
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return null;
        }

        private async Task<Data.Models.MMPTaskResult> MarkTaskAsApproved(TaskDO taskDO)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();
                var tasksResult = await client.UpdateTasksAsync((loginToken != null ? loginToken : null), appID, null, taskDO.ID, taskDO.Category, 1, taskDO.StepIndex, taskDO.Comments, taskDO.ApprovalSelection, taskDO.ApprovalNotes, taskDO.ModifiedData, taskDO.SubmissionHistory);
                return tasksResult;
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return null;
        }

        private async Task<Data.Models.MMPTaskResult> MarkTaskAsRejected(TaskDO taskDO)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();
                var tasksResult = await client.UpdateTasksAsync((loginToken != null ? loginToken : null), appID, null, taskDO.ID, taskDO.Category, 2, taskDO.StepIndex, taskDO.Comments, taskDO.ApprovalSelection, taskDO.ApprovalNotes, taskDO.ModifiedData);
                return tasksResult;
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return null;
        }

        private async Task<bool> LoadCategoriesFromServer(string key, bool added = true, bool updated = true)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();

                DateTime? lastUpdatedTime = null;

                if (metaData != null && metaData.AppCategories != null && added == false)
                {
                    var maxUpdatedTime = metaData.AppCategories.Where(cat => cat.LastSyncTime != null).Select(cat => cat.LastSyncTime).Max();
                    if (maxUpdatedTime >= DateTime.MinValue && manager != null)
                    {
                        lastUpdatedTime = ((DateTime)maxUpdatedTime).ToUniversalTime();
                    }
                }

                BraraTor.Data.Managers.DataManager dataManager = new BraraTor.Data.Managers.DataManager();

                UserCategories userCategories = await client.GetCategoriesAsync((loginToken != null ? loginToken : null), appID, lastUpdatedTime);
                if (userCategories != null && userCategories.Status.Message == ConstantStrings.Request_Success)
                {
                    if (userCategories.Categories != null)
                    {
                        var lstAllCategoryIDs = new List<int>();
                        if (added)
                        {
                            lstAllCategoryIDs.AddRange(userCategories.Categories.Select(dto => dto.ID));
                        }
                        if (updated)
                        {
                            lstAllCategoryIDs.AddRange(userCategories.UpdatedCategoryIDs);
                            if (userCategories.DeletedCategoryID != null)
                            {
                                lstAllCategoryIDs.Add((int)userCategories.DeletedCategoryID);
                            }
                        }

                        await dataManager.SaveAppCategories(lstAllCategoryIDs.ToArray(), key);
                    }
                    return true;
                }
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return false;
        }

        private async Task<bool> LoadCategoryPagesFromServer(int appID, int categoryID, string loginToken, string key, bool added = true, bool updated = true)
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();
                DateTime lastUpdatedTime = DateTime.MinValue;

                if (added == false)
                {
                    if (metaData != null)
                    {
                        var category = metaData.AppCategories.FirstOrDefault(cat => cat.ID == categoryID);
                        if (category != null && category.Pages != null)
                        {
                            var lastCategoryUpdatedTime = category.Pages.Where(pg => pg.LastSyncTime != null).Select(pg => pg.LastSyncTime).Max();

                            if (lastCategoryUpdatedTime >= DateTime.MinValue && manager != null)
                            {
                                lastUpdatedTime = ((DateTime)lastCategoryUpdatedTime).ToUniversalTime();
                            }
                        }
                    }
                }
                BraraTor.Data.Managers.DataManager dataManager = new BraraTor.Data.Managers.DataManager();

                CategoryPages categoryPages = await client.GetCategoryPagesAsync((loginToken != null ? loginToken : null), appID, categoryID, lastUpdatedTime);
                if (categoryPages != null)
                {
                    if (categoryPages.Status.Message == ConstantStrings.Request_Success)
                    {
                        if (categoryPages.Pages != null)
                        {
                            List<int> allCategoryPageIDs = new List<int>();

                            if (added)
                            {
                                allCategoryPageIDs.AddRange(categoryPages.Pages.Select(categorypageDTO => categorypageDTO.ID).ToArray());
                            }
                            if (updated)
                            {
                                allCategoryPageIDs.AddRange(categoryPages.UpdatedPagesID);
                                if (categoryPages.DeletedPageID != null)
                                {
                                    allCategoryPageIDs.Add((int)categoryPages.DeletedPageID);
                                }
                            }

                            await dataManager.SaveAppCategoryPages(categoryID, allCategoryPageIDs.ToArray(), key);

                        }

                        return true;
                    }

                }

            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return false;
        }



        private async Task LoadPagesFromServer(AppMetaDataDO appMetaData, Action<float, string> updateProgress)
        {
            log.info("Started AppController.LoadPagesFromServer");

            try
            {
                // Once the updated meta data is downloaded, download the changed pages.
                if (IsNetworkAvailable())
                {
                    var client = GetServiceClient();

                    var updatedPageIds = new List<int>();

                    foreach (var page in appMetaData.AppPages)
                    {
                        var ccPage = page as ContentPageDO;
                        if (ccPage != null)
                        {
                            updatedPageIds.Add(ccPage.Page.PageID);
                        }
                    }

                    PagesResult result = null;

                    log.info(string.Format("Fetching {0} pages from server.", updatedPageIds.Count));

                    if (updatedPageIds.Count > 0)
                    {
                        result = await client.FetchPagesAsync(deviceID, updatedPageIds.ToArray());
                        log.info("Received PagesResult response");
                    }
                    if (result != null && result.Status.Code == ConstantStrings.SUCCESS)
                    {
                        log.info(string.Format("Updating {0} AppPages by using response {1}", appMetaData.AppPages.Count, result.Pages.Count));

                        for (int i = 0; i < appMetaData.AppPages.Count; i++)
                        {
                            Data.DO.AppPageDO page = appMetaData.AppPages[i];

                            var ccPage = page as ContentPageDO;
                            if (ccPage != null)
                            {
                                log.info(string.Format("Searching for page {0}", ccPage.Page.PageID));
                                var updatedPage = result.Pages.FirstOrDefault(pg => pg != null && pg.ID == ccPage.Page.PageID);

                                if (updatedPage != null)
                                {
                                    log.info(string.Format("Replacing page {0}", ccPage.Page.PageID));
                                    appMetaData.AppPages[i] = new ContentPageDO((MMPServiceClient.ContentPage)updatedPage, page.IsLogin);
                                }
                            }
                        }
                        log.info(string.Format("Finished updating AppPages"));

                        await UpdateMetaData(appMetaData);

                        updateProgress(100, "plan.finishing");
                    }
                }
                log.info("Completed AppController.LoadPagesFromServer, Success");
            }
            catch (Exception ex)
            {
                log.error("Error occurred while loading pages from server", ex);
                log.info("Completed AppController.LoadPagesFromServer, Failure");
            }
        }

        public async Task<Data.DO.PageDO> LoadPageFromServer(int appID, int pageID, Action<float, string> updateProgress, PageDO oldPage = null)
        {
            try
            {
                var customerInfo = (this.App.SecondCustomerInfo != null) ? this.App.SecondCustomerInfo : this.App.LoggedCustomerInfo;
                var offlineSettings = this.App.AppSettingsDO.OfflineSettings;
                bool offlineValue = true;
                if (customerInfo != null && !customerInfo.IsAdmin && !customerInfo.IsLogin && offlineSettings != null && offlineSettings.UnAuthenticatedUsers != null)
                {
                    offlineValue = offlineSettings.Offline;
                    log.info(string.Format("The current unauthenticated user's mode is {0}", offlineValue.ToString()));
                }

                if (IsNetworkAvailable() && !offlineValue)
                {
                    var client = GetServiceClient();

                    DateTime? lastUpdatedTime = null;

                    if (oldPage != null)
                    {
                        TimeSpan difference = DateTime.Now.ToUniversalTime() - oldPage.LastSyncTime.ToUniversalTime();

                        if (difference.Days < 2)
                        {
                            lastUpdatedTime = DateTime.UtcNow.AddDays(-2); // To ensure that in case there are no updates (i.e., response Page == null), the current page remains intact. Once Page definition is retrieved from response, this value will be replaced.
                        }
                        else
                        {
                            lastUpdatedTime = oldPage.LastSyncTime.ToUniversalTime();
                        }
                    }

                    var singlePageResult = await client.FetchAppPageAsync((loginToken != null ? loginToken : null), ConstantStrings.Type_ControlEntity, pageID, lastUpdatedTime: lastUpdatedTime);

                    if (singlePageResult.Status.Code == ConstantStrings.SUCCESS)
                    {
                        lock (metaData)
                        {
                            Data.DO.PageDO newPage = singlePageResult.Page != null ? new PageDO(singlePageResult.Page) : null;

                            if (oldPage != null)
                            {
                                var appPage = metaData.AppPages.FirstOrDefault(ap => ap.AppPageID == pageID);

                                if (appPage != null && appPage is Data.DO.ContentPageDO)
                                {
                                    var pdo = appPage as Data.DO.ContentPageDO;
                                    if (pdo.Page.LocallyAvailable && newPage == null)
                                    {
                                        return oldPage;
                                    }
                                    else if (newPage != null)
                                    {
                                        newPage.LocallyAvailable = pdo.Page.LocallyAvailable;
                                    }
                                }
                                else if (newPage == null)
                                {
                                    // Implies that the old page doesnt exist, but the new one doesnt exist either. This should NEVER happen
                                    log.warn("AppController.LoadPageFromServer: Returning oldPage even though both old and new pages don't exist");
                                    return oldPage;
                                }
                            }

                            if (newPage != null)
                            {
                                var result = metaData.UpdatePage(newPage);
                                if (result != null)
                                {
                                    for (int i = 0; i < metaData.AppPages.Count; i++)
                                    {
                                        if (metaData.AppPages[i] is Data.DO.ContentPageDO)
                                        {
                                            var ccPageDO = ((ContentPageDO)metaData.AppPages[i]);
                                            if (ccPageDO.Page.PageID == newPage.PageID)
                                            {
                                                metaData.AppPages[i] = new ContentPageDO(ccPageDO.Page, ccPageDO.IsLogin);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    log.warn("AppController.LoadPageFromServer: Failed to update page in AppMetaData");
                                }
                            }

                            log.info("AppController.LoadPageFromServer: Presisting changes to pages");
                            return newPage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.error("Error occurred while extracting downloaded zip for app control entity", ex);
            }

            return null;
        }


        private async Task<SyncEntityStatus> LoadAppEntityDataFromServer(AppEntityDO entity, bool isPostLoginSync, Action<float, string> progressUpdate)
        {
            SyncEntityStatus status = new SyncEntityStatus();

            try
            {
                if (IsNetworkAvailable())
                {
                    if (entity.RequiresLogin && isPostLoginSync)
                    {
                        //get new or modified enetities
                        var newListItems = manager.ListItems.Where(a => a.AppEntityName == entity.Name && (a.State == EntityState.New || a.State == EntityState.Modified)).ToList();
                        var deletedListItems = manager.ListItems.Where(a => a.AppEntityName == entity.Name && a.State == EntityState.Deleted).ToList();

                        foreach (var item in newListItems)
                        {
                            log.info(string.Format("Modified/New item {0} item id {1} ", entity.Name, item.EntityItemID));
                        }

                        foreach (var item in deletedListItems)
                        {
                            log.info(string.Format("Deleted item {0} item id {1} ", entity.Name, item.EntityItemID));
                        }

                        int totalCount = newListItems.Count() + deletedListItems.Count();
                        var count = 1;

                        var step = (float)0.5 / totalCount;

                        var progressValue = (float)0.5;

                        //Upload the modified/deleted records first
                        foreach (var item in newListItems)
                        {

                            if (item.Data != null)
                            {
                                var serviceResult = await LoadAppNotificationFromServer();
                                if (NotificationClicked == false)
                                {
                                    //remove files which are not in field since for deltas extra files downloaded
                                    DataManager dataManager = new DataManager();
                                    dataManager.DeleteFilesWhichAreNotInTheField(entity.ID, item.Data, item.EntityItemID);

                                    //SubmitDataService
                                    foreach (var o in item.Data.ToList())
                                    {
                                        try
                                        {
                                            if ((o.Value as string != null) && (IsBase64String(o.Value.ToString()) == true))
                                            {
                                                byte[] fileByteArray = Convert.FromBase64String(o.Value as string);
                                                item.Data[o.Key] = (object)fileByteArray;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            log.info(string.Format("Exception in SubmitDataService key: {0} :from method LoadAppEntityDataFromServer", o.Key));

                                        }
                                    }
                                    var result = await DoRestOperation(item);

                                    progressValue += step;
                                    count++;
                                    progressUpdate(progressValue, string.Format("plan.updatingEntity"));

                                    if (result.IsSuccessful == false)
                                    {
                                        status.IsSuccessful = false;
                                        status.FailureReason = result.FailureReason;
                                        break;
                                    }
                                }
                            }
                        }

                        //upload Deleted Data
                        foreach (var item in deletedListItems)
                        {
                            if (item.Data != null && item.EntityItemID != null)
                            {
                                var serviceResult = await LoadAppNotificationFromServer();
                                if (NotificationClicked == false)
                                {
                                    var result = await DeleteEntityData(item);

                                    progressValue += step;
                                    count++;
                                    progressUpdate(progressValue, string.Format("plan.updatingEntity"));
                                    if (result.IsSuccessful == false)
                                    {
                                        status.IsSuccessful = false;
                                        status.FailureReason = result.FailureReason;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (isPostLoginSync == false)
                    {
                        FetchChildRecordsResult result = await this.FetchEntityRecordsFromServer(entity, (loginToken != null ? loginToken : null));

                        log.info("Request to FetchChildRecordsResult completed");

                        if (result != null && result.Status != null)
                        {
                            if (result.Status.Code == ConstantStrings.SUCCESS)
                            {
                                status.StartTime = ((FetchChildRecordsResultParser)result).Timestamp;

                                DataManager dataManager = new DataManager();

                                Func<double, string, Task> updateUpdateProgress = async(percentage, msg) =>
                                {
                                    progressUpdate((float)((percentage < 50) ? percentage : (percentage * 0.4 + 10.0)), msg);
                                    await Task.Yield();
                                };

                                if ((result.ReadyForStreaming) && (!isPostLoginSync))
                                {
                                    #region handling of Streams
                                    log.info("Result for LoadAppEntityDataFromServer:ReadyForStreaming: " + ((result.ReadyForStreaming == true) ? "Yes" : "No"));

                                    WindowsShapeManager.ClearInMemoryCache();
                                    await FileService.ClearInMemoryFileCache();

                                    DataManager dataManagerEntity = new DataManager();

                                    var filterNames = dataManagerEntity.GetApplicationTypeFilters(entity.ID)
                                        .Where(ftr => entity.ApplicationType == ConstantStrings.ChildEntityLookupApplicationType_Custom
                                            || entity.ApplicationType == ConstantStrings.ChildEntityLookupApplicationType_Spreadsheet
                                            || ftr.FilteringType == ConstantStrings.ChildEntityLookupFilteringType_Profile)
                                        .Select(ftr => ftr.Name).ToList<string>();

#if __ANDROID__
                                    List<string> localDBFiles = Directory.EnumerateFiles(FileService.GetDataFolder() + entity.Name, "output_Fetched_*.txt").Select(fi => ((new FileInfo(fi)).Name.Substring(15))).ToList<string>();
#elif __IOS__
                                    List<string> localDBFiles = Directory.EnumerateFiles(FileService.GetDataFolder() + @"/" + entity.Name, "output_Fetched_*.txt").Select(fi => ((new FileInfo(fi)).Name.Substring(15))).ToList<string>();
#elif WINDOWS_UWP
                                    List<string> localDBFiles = Directory.EnumerateFiles(FileService.GetDataFolder() + @"\" + entity.Name, "output_Fetched_*.txt").Select(fi => (new FileInfo(fi)).Name.Substring(15)).ToList<string>();
#else
                                    List<string> localDBFiles = Directory.EnumerateFiles(Path.Combine(FileService.GetDataFolder().FullName, entity.Name), "output_Fetched_*.txt").Select(fi => (new FileInfo(fi)).Name.Substring(15)).ToList<string>();
#endif

                                    if (result.FilterNames != null)
                                    {
                                        filterNames.AddRange(result.FilterNames.Select(a => a.Name));
                                    }

                                    if ((filterNames != null) && (filterNames.Count() > 0))
                                    {
                                        Dictionary<string, Func<Dictionary<string, object>[], Task>> dictFilterDataEventHandlers = null;

                                        float firstApiFilesCount = 0.0f;

                                        #region PreProcessing
                                        if ((localDBFiles != null) && (localDBFiles.Count() > 0))
                                        {
                                            dictFilterDataEventHandlers = new Dictionary<string, Func<Dictionary<string, object>[], Task>>();

                                            for (int count = 0; count < filterNames.Count; count++)
                                            {
                                                var filterName = filterNames[count];

                                                #region IterateAllLocalDBZipFiles

                                                var localDBFileList = localDBFiles.Where(flnm => flnm.Split('_')[0] == filterName).OrderBy(n => n.Substring(0, n.Length - 4)).ToList<string>();

                                                log.info("localDBFileList.count: " + localDBFileList.Count.ToString());

                                                if ((localDBFileList != null) && (localDBFileList.Count() > 0))
                                                {

                                                    object fileName = localDBFileList.OrderByDescending(a => a).Select(a => a).First();

                                                    string[] fileNames = localDBFileList.OrderByDescending(a => Convert.ToDateTime(a.Split('_')[3].Split('.')[0])).ToArray();
                                                    firstApiFilesCount = fileNames.Count();
                                                    log.info("fileNames.Count(): " + firstApiFilesCount);

                                                    var lastStartTime = (DateTime)Convert.ToDateTime(fileNames[0].Split('_')[3].Split('.')[0]);
                                                    log.info("lastStartTime: " + lastStartTime);

                                                    var lastFileName = string.Format("{0}_{1}_{3}.txt", entity.Name, filterName, filterName, Convert.ToString(lastStartTime)).ToString();

                                                    var filterNameForPreprocessing = "FilterName_forPreprocessing";

                                                    dictFilterDataEventHandlers[filterNameForPreprocessing] =
                                                        async (filteredRecords) =>
                                                        {
                                                            log.info("running dictFilterDataEventHandlers 1st time: " + filterNameForPreprocessing);
                                                            if (lastFileName != fileName.ToString())
                                                            {
                                                                updateUpdateProgress(((count + 1) / 50), string.Format("plan.updatingEntity[{0}/{1}].{2}", count, 50, entity.Name));
                                                            }
                                                            else
                                                            {
                                                                updateUpdateProgress((count / 50), string.Format("plan.updatingEntity[{0}/{1}].{2}", count, 50, entity.Name));
                                                            }
                                                        };

                                                    #region LookForFirstTimeDownloadFlagDelegate
                                                    log.info("applicationType: " + entity.ApplicationType);

                                                    if ((entity.ApplicationType == "Custom")
                                                        || (entity.ApplicationType == "SpreadSheet"))
                                                    {
                                                        log.info("inEntity.AppLicationTypeName: " + entity.Name);

                                                        FetchChildRecordsResultParser jsonForFilter = fileName == null ? null : FetchZippedChildRecordsFromStream.FromZippedJson(FileService.GetDataFolder(), entity.Name, localDBFiles.OrderByDescending(a => Convert.ToDateTime(a.Split('_')[3].Split('.')[0])).Select(a => a).First());
                                                        await jsonForFilter.LookForFirstTimeDownloadFlagAssociations(dictFilterDataEventHandlers, null);
                                                    }
                                                    #endregion
                                                }
                                                #endregion
                                            }
                                            #endregion

                                        }

                                        log.info("firstApiFilesCount: " + firstApiFilesCount);

                                        var end = 50 / firstApiFilesCount;
                                        var start = 1.0 / firstApiFilesCount;
                                        var diff = (end - start) / 2;

                                        var i = start;

                                        #region PreProcessing ALT
                                        if ((localDBFiles != null) && (localDBFiles.Count() > 0))
                                        {
                                            for (int fileCount = 0; fileCount < filterNames.Count; fileCount++)
                                            {
                                                dictFilterDataEventHandlers = new Dictionary<string, Func<Dictionary<string, object>[], Task>>();

                                                var filterName = filterNames[fileCount];

                                                #region IterateAllLocalDBZipFiles

                                                var localDBFileList = localDBFiles.Where(flnm => flnm.Split('_')[0] == filterName).OrderBy(n => n.Substring(0, n.Length - 4)).ToList<string>();

                                                log.info("localDBFileList.count: " + localDBFileList.Count.ToString());

                                                if ((localDBFileList != null) && (localDBFileList.Count() > 0))
                                                {

                                                    object fileName = localDBFileList.OrderByDescending(a => a).Select(a => a).First();

                                                    string[] fileNames = localDBFileList.OrderByDescending(a => Convert.ToDateTime(a.Split('_')[3].Split('.')[0])).ToArray();
                                                    log.info("fileNames.Count(): " + fileNames.Count());

                                                    var lastStartTime = (DateTime)Convert.ToDateTime(fileNames[0].Split('_')[3].Split('.')[0]);
                                                    log.info("lastStartTime: " + lastStartTime);

                                                    var lastFileName = string.Format("{0}_{1}_{3}.txt", entity.Name, filterName, filterName, Convert.ToString(lastStartTime)).ToString();

                                                    var filterNameForPreprocessing = "FilterName_forPreprocessing";

                                                    var step = (lastFileName != fileName.ToString()) ? (i - diff) : (i);

                                                    dictFilterDataEventHandlers.Add(filterNameForPreprocessing,
                                                        async (filteredRecords) =>
                                                        {
                                                            log.info("running dictFilterDataEventHandlers 2nd time: " + filterNameForPreprocessing);
                                                            if (lastFileName != fileName.ToString())
                                                            {
                                                                updateUpdateProgress((step / 50), string.Format("plan.updatingEntity[{0}/{1}].{2}", fileCount, firstApiFilesCount, entity.Name));
                                                            }
                                                            else
                                                            {
                                                                updateUpdateProgress((step / 50), string.Format("plan.updatingEntity[{0}/{1}].{2}", fileCount, firstApiFilesCount, entity.Name));
                                                            }
                                                        });

                                                    #region LookForFirstTimeDownloadFlagDelegate
                                                    log.info("applicationType: " + entity.ApplicationType + ", fileNameCount: " + fileNames.Count().ToString());

                                                    if ((entity.ApplicationType == "Custom")
                                                        || (entity.ApplicationType == "SpreadSheet"))
                                                    {
                                                        log.info("inEntity.AppLicationTypeName: " + entity.Name);

                                                        FetchChildRecordsResultParser jsonForFilter = fileName == null ? null : FetchZippedChildRecordsFromStream.FromZippedJson(FileService.GetDataFolder(), entity.Name, localDBFiles.OrderByDescending(a => Convert.ToDateTime(a.Split('_')[3].Split('.')[0])).Select(a => a).First());
                                                        await jsonForFilter.LookForFirstTimeDownloadFlagAssociations(dictFilterDataEventHandlers, null);
                                                    }
                                                    #endregion
                                                }
                                                #endregion
                                                i = i + 2 * diff;
                                            }
                                            #endregion
                                        }

                                        updateUpdateProgress((i / 50 - 0.001), "plan.gettingInfo");

                                        log.info("Completed LookForFirstTimeDownloadFlagAssociations");
                                    }
                                    #endregion
                                }
                                else
                                {
                                    await dataManager.Insert(result.ChildRecords, updateUpdateProgress);
                                }

                                log.info("Completed Entity.BulkInsert");

                                while (result.HasMoreRecords == true)
                                {

                                    result = await FetchEntityRecordsFromServer(entity, (loginToken != null ? loginToken : null));
                                    await dataManager.Insert(result.ChildRecords, updateUpdateProgress);

                                    log.info("Completed while result.HasMoreRecords Entity.BulkInsert");

                                    LatestUpdates update = result as LatestUpdates;
                                    PreviousVersions version = result as PreviousVersions;

                                    // Updated records received in multi-part response
                                    if (update != null && true == update.MorePagesAvailable)
                                    {
                                        status.StartTime = update.Timestamp;
                                    }

                                    // Old records received in multi-part response
                                    if (version != null && true == version.MorePagesAvailable)
                                    {
                                        status.StartTime = version.Timestamp;
                                    }
                                }

                                status.IsSuccessful = true;
                                Console.WriteLine("Data Downloading Complete, [Entity={0}]", entity.Name);
                            }
                            else
                            {
                                status.IsSuccessful = false;
                                status.FailureReason = result.Status != null ? result.Status.Code : "result.Status != null";
                                Console.WriteLine("Downloading Failed, [Entity={0}]", entity.Name);
                            }
                        }
                        else
                        {
                            status.IsSuccessful = false;
                            status.FailureReason = result.Status != null ? result.Status.Code : "result.Status != null";
                            Console.WriteLine("Entity Not Found, [Entity={0}]", entity.Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.info("Exception in try catch: LoadAppEntityDataFromServer: " + ex.Message);

                status.IsSuccessful = false;
                status.FailureReason = ex.Message;
            }

            return status;
        }





        private async Task<UploadResponse> UploadFile(Data.Models.FileData fileData, int serviceID, int controlID = -1, String requestToken = null, Action<float> ProgressUpdate = null, bool forceSubmit = true, bool ignoreForceUpdateError = true)
        {
            if (App.isForceUpdate || forceSubmit)
            {
                UploadResponse uploadResponse = null;
                Dictionary<string, string> nameValueCollection = new Dictionary<string, string>();
                nameValueCollection["LoginToken"] = loginToken != null ? loginToken : "";
                nameValueCollection["AppID"] = appID.ToString();
                nameValueCollection["ServiceID"] = serviceID.ToString();
                nameValueCollection["ControlID"] = controlID != -1 ? controlID.ToString() : "";
                nameValueCollection["Extension"] = fileData.Extension;
                nameValueCollection["DeviceID"] = deviceID;

                var bytes = File.ReadAllBytes(fileData.FilePath);
                fileData.FileContent = Convert.ToBase64String(bytes);
                fileData.FilePath = null;
                nameValueCollection["FileContent"] = fileData.FileContent;

                var response = await SendPostRequest(LoggerApplication.getURL() + ConstantStrings.URL_UploadFile_App
                    , nameValueCollection, new List<string> { "" }, true, false, null);

                if (response != null)
                {

                    var strResponse = new MemoryStream();
                    await response.CopyToAsync(strResponse);
                    var parsedString = Encoding.UTF8.GetString(strResponse.ToArray(), 0, (int)strResponse.Length);

                    if (string.IsNullOrEmpty(parsedString) == false)
                    {
                        var parsedResult = SimpleJson.DeserializeObject<UploadResponse>(parsedString, new JsonUploadResponseStrategy());
                        uploadResponse = parsedResult;

                        if (parsedResult.UploadResult == UploadResultCode.FileExists)
                        {
                            log.info("File Already Exists And Hence File Upload Will Not Proceed");
                            return uploadResponse;
                        }
                    }
                }
            }

            return uploadResponse;
        }

        private async Task<UploadResponse> UploadFile(String fileName, string type, string filePath, int serviceID, int controlID = -1, String requestToken = null, Action<float> ProgressUpdate = null)
        {
            UploadResponse uploadResponse = null;
            Dictionary<string, string> nameValueCollection = new Dictionary<string, string>();
            nameValueCollection["LoginToken"] = loginToken != null ? loginToken : "";
            nameValueCollection["AppID"] = appID.ToString();
            nameValueCollection["ServiceID"] = serviceID.ToString();
            nameValueCollection["ControlID"] = controlID != -1 ? controlID.ToString() : "";
            nameValueCollection["DeviceID"] = deviceID;

            if (string.IsNullOrEmpty(fileName) == true)
            {
                log.info("Filename is null : " + filePath);
            }
            var response = await SendPostRequest(LoggerApplication.getURL() + (type == "image" ? ConstantStrings.URL_UploadImage_App : ConstantStrings.URL_UploadSignature_App), nameValueCollection, new List<string> { filePath }, true, true, ProgressUpdate);

            if (response != null)
            {
                var strResponse = new MemoryStream();
                await response.CopyToAsync(strResponse);
                var parsedString = Encoding.UTF8.GetString(strResponse.ToArray(), 0, (int)strResponse.Length);

                if (string.IsNullOrEmpty(parsedString) == false)
                {
                    var parsedResult = SimpleJson.DeserializeObject<UploadResponse>(parsedString, new JsonUploadResponseStrategy());
                    uploadResponse = parsedResult;
                }
            }

            return uploadResponse;
        }




        #endregion

        private async Task<AppMetaDataDO> CallMetadataService(string appCode, Action<float, string> updateProgress, AppMetaDataDO oldMetaData = null, bool forceUpdate = false)
        {
            log.info("Started AppController.LoadMetaDataFromServer");

            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();
                String token = null;
                if (loggedInUser != null)
                {
                    token = loggedInUser.Token;
                }

                AppMetaDataDO metaData = null;

                try
                {
                    DateTime? lastUpdatedTime = null;

                    if (oldMetaData != null)
                    {
                        var maxUpdatedTime = oldMetaData.AppPages.Select(appPage => appPage.LastSyncTime).Max();
                        if (maxUpdatedTime >= DateTime.MinValue && manager != null)
                        {
                            lastUpdatedTime = ((DateTime)maxUpdatedTime).ToUniversalTime();
                        }
                    }

                    var result = await client.FetchAppMetaDataAsync(appCode, token, lastUpdatedTime);

                    log.info("Received FetchAppMetaDataAsync response");

                    if (result.Status.Code == ConstantStrings.SUCCESS)
                    {
                        if (result.AppMetaData == null)
                        {
                            metaData = oldMetaData;
                            await UpdateMetaData(metaData); // On server sync, always save the meta data to local DB
                        }
                        else
                        {
                            metaData = AppMetaDataDO.DeserializeFromString(result.AppMetaData);
                            if (metaData != null)
                            {
                                metaData.Timestamp = DateTime.Now;
                                metaData.IsLoggedInMetaData = result.IsLoggedInMetaData;
                                metaData.LastUpdatedTimes = result.UpdatedTimes;
                            }
                        }

                        //Update Category Pages
                        if (metaData.AppCategories.Any())
                        {
                            for (int i = 0; i < metaData.AppCategories.Count; i++)
                            {
                                var category = metaData.AppCategories[i];
                                var lastUpdatedTimePage = category.LastSyncTime.ToUniversalTime();

                                var categoryPages = await client.GetCategoryPagesAsync(token, appID, category.ID, lastUpdatedTimePage);
                                if (categoryPages.Status.Code == ConstantStrings.SUCCESS)
                                {
                                    UpdateCategoryPages(categoryPages.Pages);

                                    if (forceUpdate)
                                    {
                                        var categoryPageIds = categoryPages.Pages.Select(p => p.ID).ToList();
                                        RemoveCategoryPages(categoryPageIds.ToList(), category.ID);
                                    }
                                    else
                                    {
                                        if ((categoryPages.UpdatedPagesID != null) && (categoryPages.UpdatedPagesID.Length > 0))
                                        {
                                            var assets = await client.GetPageAssetsAsync(token, appID, deviceID, categoryPages.UpdatedPagesID);
                                            if (assets != null && assets.Status != null && assets.Status.Code != null)
                                            {
                                                if ((assets.Status.Code == ConstantStrings.SUCCESS))
                                                {

                                                    UpdateAssets(assets.Assets);

                                                }
                                            }
                                        }
                                    }
                                }

                                if ((categoryPages.DeletedPageID != null) && ((int)categoryPages.DeletedPageID > 0))
                                {
                                    RemoveCategoryPages(new List<int>() { (int)categoryPages.DeletedPageID }, category.ID);
                                }
                            }

                            if (forceUpdate == false)
                            {
                                UserPages userPages = await client.GetUpdatedPagesAsync(token, appID, lastUpdatedTime);
                                if (userPages != null)
                                {
                                    if (userPages.Status.Code == ConstantStrings.SUCCESS)
                                    {
                                        UpdatePages(userPages.Pages);
                                    }
                                }

                                if (userPages.Assets != null)
                                {
                                    var assets = await client.GetPageAssetsAsync(token, appID, deviceID, userPages.UpdatedPagesID);
                                    if (assets != null && assets.Status != null && assets.Status.Code != null)
                                    {
                                        if ((assets.Status.Code == ConstantStrings.SUCCESS))
                                        {
                                            UpdateAssets(assets.Assets);

                                        }
                                    }
                                }
                            }
                        }


                        if (forceUpdate || (result.Pages != null && result.Pages.Count() > 0))
                        {
                            updateProgress(0, "plan.applyingNewUpdates");

                            await LoadPagesFromServer(metaData, updateProgress);
                        }

                        updateProgress(0, "plan.updatingAssets");
                        if (metaData.Assets.Count() == 0)
                        {
                            BraraTor.Utils.PreferenceHelper.setString(BraraTor.Utils.ConstantStrings.KeyShowBackAlert, DateTime.Now.AddDays(3).ToShortDateString());
                        }
                        await UpdateMetaData(metaData);


                        log.info("Completed AppController.LoadMetaDataFromServer, Success");

                        return metaData;
                    }
                    else
                    {
                        log.error("FetchAppMetaDataAsync network call failed with code " + result.Status.Code, new Exception(result.Status.Message));
                    }
                }
                catch (Exception e)
                {
                    log.error(e.Message, e);
                }
            }

            log.info("Completed AppController.LoadMetaDataFromServer, Failure");

            return null;
        }

        private async Task<bool> GetAppUpdateTimestampsFromServer()
        {
            if (IsNetworkAvailable())
            {
                var client = GetServiceClient();

                DateTime lastUpdatedTime = DateTime.MinValue;


                AppUpdatedTimes times = await client.GetAppUpdateTimestampsAsync((loginToken != null ? loginToken : null), appID, lastUpdatedTime);
                if (times != null && times.Status.Message == ConstantStrings.Request_Success)
                {
                    metaData.LastUpdatedTimes = times.UpdatedTimes;

                    return true;
                }
            }
            else
            {
                log.info("Sync resulted in no ntework available state and hence no tasks were downloaded and updated");
            }
            return false;
        }

        private async Task LoadAppEntitiesFromServer(AppMetaDataDO metaData, bool setEntitiesDownloadFlag, bool isPostLoginSync, Action<float, string> progressUpdate, AppMetaDataDO oldMetaData = null)
        {
            #region Application Entities
            if (metaData != null && metaData.AppEntities != null && metaData.AppEntities.Count > 0)
            {
                DirectoryInfo dirInfo = FileService.GetDataFolder();

                var entities = metaData.AppEntities.ToList();

                if (dirInfo != null && entities.Count > 0)
                {
                    log.info(string.Format("Found {0} entities", entities.Count));

                    float i = 0.0f;
                    float step = 100.0f / entities.Count;

                    var customerInfo = (this.App.SecondCustomerInfo != null) ? this.App.SecondCustomerInfo : this.App.LoggedCustomerInfo;
                    var offlineSettings = this.App.AppSettingsDO.OfflineSettings;
                    bool offlineValue = true;
                    if (customerInfo != null && !customerInfo.IsAdmin && !customerInfo.IsLogin && offlineSettings != null && offlineSettings.UnAuthenticatedUsers != null)
                    {
                        offlineValue = offlineSettings.Offline;
                        log.info(string.Format("The current unauthenticated user mode is {0}", offlineValue.ToString()));
                    }

                    foreach (var entity in entities)
                    {
                        log.info(string.Format("Processing entity {0}", entity.Name));

                        if (entity.RequiresLogin == false && offlineValue)
                        {
                            if (this.loggedInUser != null && this.loggedInUser.Variables != null && this.loggedInUser.Variables.ContainsKey("SyncTimes"))
                            {
                                entity.LastSyncTime = GetLastSyncTime(entity);
                            }
                            else
                            {
                                entity.LastSyncTime = DateTime.MinValue;
                            }
                            continue;
                        }


                        if (!isPostLoginSync)
                        {
                            progressUpdate(i, "");
                        }

                        log.info(string.Format("Initiating data entity {0} download from server", entity.Name));

                        #region Entity is to Downloaded
                        if (entity.RequiresLogin == false)
                        {
                            var status = await LoadAppEntityDataFromServer(entity, isPostLoginSync, progressUpdate);
                            log.info(string.Format("Initiating entity {0} data download from server, Failure", entity.Name));

                            if (status == null || !status.IsSuccessful)
                            {
                                log.info(string.Format("Completed data entity {0} download from server, Failed. Reason: {1}", entity.Name, status != null ? status.FailureReason : "reason unknown"));
                            }
                            else
                            {
                                // Only save the download time if the entity's data has been saved properly.
                                DateTime? previousDate = null;
                                if (oldMetaData != null)
                                {
                                    var oldEntity = oldMetaData.AppEntities.FirstOrDefault(ent => ent.EntityID == entity.ID);
                                    if (oldEntity != null)
                                    {
                                        if (oldEntity.LastSyncTime != null)
                                        {
                                            previousDate = oldEntity.LastSyncTime;
                                            log.info(string.Format("LastSyncTime from older metadata to be used is {0}: {1}", entity.Name, previousDate.ToString()));
                                        }
                                    }
                                }

                                if (previousDate == null)
                                {
                                    if (status.StartTime != null)
                                    {
                                        previousDate = status.StartTime;
                                        log.info("Previous update time from server to be used is " + previousDate.ToString());
                                    }
                                    else
                                    {
                                        previousDate = DateTime.Now;
                                        log.info("Previous update time could not be retrieved from server. Using the current time of " + previousDate.ToString());
                                    }
                                }
                                metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].LastSyncTime = (DateTime)previousDate;

                                if (setEntitiesDownloadFlag)
                                {
                                    metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].Download = true;
                                }

                                log.info(string.Format("Initiating entity {0} data download from server, Success", entity.Name));
                            }
                        }
                        #endregion

                        #region Entity is to Uploaded
                        if (isPostLoginSync)
                        {
                            if (entity.RequiresLogin)
                            {
                                var status = await LoadAppEntityDataFromServer(entity, isPostLoginSync, progressUpdate);

                                if (status == null || !status.IsSuccessful)
                                {
                                    log.info(string.Format("Completed data entity {0} download & upload from server, Failed. Reason: {1}", entity.Name, status != null ? status.FailureReason : "reason unknown"));
                                }
                                else
                                {
                                    // Only save the download time if the entity's data has been saved properly.
                                    DateTime? previousDate = null;
                                    if (oldMetaData != null)
                                    {
                                        var oldEntity = oldMetaData.AppEntities.FirstOrDefault(ent => ent.EntityID == entity.ID);
                                        if (oldEntity != null)
                                        {
                                            if (oldEntity.LastSyncTime != null)
                                            {
                                                previousDate = oldEntity.LastSyncTime;
                                                log.info(string.Format("LastSyncTime from older metadata to be used is {0}: {1}", entity.Name, previousDate.ToString()));
                                            }
                                        }
                                    }

                                    if (previousDate == null)
                                    {
                                        if (status.StartTime != null)
                                        {
                                            previousDate = status.StartTime;
                                            log.info("Previous update time from server to be used is " + previousDate.ToString());
                                        }
                                        else
                                        {
                                            previousDate = DateTime.Now;
                                            log.info("Previous update time could not be retrieved from server. Using the current time of " + previousDate.ToString());
                                        }
                                    }
                                    metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].LastSyncTime = (DateTime)previousDate;

                                    if (setEntitiesDownloadFlag)
                                    {
                                        metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].Download = true;
                                    }

                                    if (loginUserReady)
                                    {
                                        entity.LastSyncTime = DateTime.MinValue;
                                    }

                                    log.info(string.Format("Initiating entity {0} data download from server, Success", entity.Name));
                                }
                            }
                        }
                        #endregion

                        i += step;
                    }
                }
            }
            #endregion
        }
    }
}
