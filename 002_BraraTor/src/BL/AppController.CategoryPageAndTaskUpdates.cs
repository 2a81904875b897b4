/*
 * Merges incremental server updates into the cached app metadata and sends task approve and reject
 * decisions to the server. The two public Load methods ask the service client for changes since a
 * stored per-key timestamp. They then run the private Remove and Update helpers in a fixed order,
 * save metaData through filedb and only then record the server's new timestamp. Each helper edits
 * the shared metaData collections in place: it replaces matched items at their existing index and
 * appends unmatched ones. Helper failures are logged and swallowed, so one bad section does not
 * stop the rest of a sync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using XLabs.Ioc;
using AppMetaData = BraraTor.MMPServiceClient.AppMetaData;
using System.Net.NetworkInformation;
using System.Net.Http;

namespace BraraTor.BL
{
  public partial class AppController
  {
        /// <summary>
        /// Applies server app pages to metaData.AppPages, matched on AppPageID. A null list does
        /// nothing.
        /// </summary>
        private void UpdateAppPages(List<MMPServiceClient.AppPage> appPages)
        {
            try
            {
                if (appPages != null)
                {
                    foreach (var appPage in appPages)
                    {
                        var appPageDO = metaData.AppPages.FirstOrDefault(x => x.AppPageID == appPage.appPageID);
                        Data.DO.AppPageDO p = null;

                        // Picks the data-object type from the runtime type of the server page. The
                        // false argument marks the page as not the login page.
                        if (appPage is MMPServiceClient.NavigationPage)
                        {
                            p = new NavigationPageDO(appPage as MMPServiceClient.NavigationPage, false);
                        }
                        else if (appPage is MMPServiceClient.MasterDetailPage)
                        {
                            p = new MasterDetailPageDO(appPage as MMPServiceClient.MasterDetailPage, false);
                        }
                        else if (appPage is MMPServiceClient.CarouselPage)
                        {
                            p = new CarouselPageDO(appPage as MMPServiceClient.CarouselPage, false);
                        }
                        else if (appPage is MMPServiceClient.TabbedPage)
                        {
                            p = new TabbedPageDO(appPage as MMPServiceClient.TabbedPage, false);
                        }
                        else if (appPage is MMPServiceClient.ContentPage)
                        {
                            // A content page is flagged as the login page only when its ID equals
                            // the current login page's ID.
                            if (metaData.LoginPage != null && appPage.appPageID == metaData.LoginPage.AppPageID)
                            {
                                p = new ContentPageDO(appPage as MMPServiceClient.ContentPage, true);
                            }
                            else
                            {
                                p = new ContentPageDO(appPage as MMPServiceClient.ContentPage, false);
                            }
                        }

                        if (appPageDO != null)
                        {
                            // A content page that already exists is rebuilt from server data but
                            // keeps its local LocallyAvailable flag and Version. The rebuilt page
                            // goes into the same list slot, so list order and positions do not
                            // change.
                            if (appPageDO is ContentPageDO && p is ContentPageDO)
                            {
                                var cPageDO = appPageDO as ContentPageDO;
                                var ccPageDO = p as ContentPageDO;

                                ccPageDO.Page.LocallyAvailable = cPageDO.Page.LocallyAvailable;
                                ccPageDO.Page.Version = cPageDO.Page.Version;

                                var indexAppPage = metaData.AppPages.IndexOf(appPageDO);
                                metaData.AppPages[indexAppPage] = ccPageDO;
                            }
                            else
                            {
                                // Any other existing page keeps its object. Only these three
                                // fields are taken from the server copy.
                                appPageDO.AppID = p.AppID;
                                appPageDO.AppPageID = p.AppPageID;
                                appPageDO.IsLogin = p.IsLogin;
                            }

                        }
                        else
                        {
                            metaData.AppPages.Add(p);
                        }



                    }
                }
            }
            catch (Exception ex)
            {
                log.warn("Error occured while updating app pages from server", ex);
            }
        }

        /// <summary>
        /// Applies server pages to the Children of their parent app page, matched first on
        /// appPageID and then on pageID. A page whose parent app page is not in metaData is
        /// skipped. Running UpdateAppPages first lets new parents exist before their children
        /// arrive.
        /// </summary>
        private void UpdatePages(List<MMPServiceClient.Page> pages)
        {

            try
            {
                if (pages != null)
                {
                    foreach (var page in pages)
                    {
                        var appPageDO = metaData.AppPages.FirstOrDefault(x => x.AppPageID == page.appPageID);

                        if (appPageDO != null)
                        {
                            var pageDO = appPageDO.Children.FirstOrDefault(x => x.PageID == page.pageID);

                            if (pageDO != null)
                            {
                                var indexOfPage = appPageDO.Children.IndexOf(pageDO);
                                var indexOfAppPage = metaData.AppPages.IndexOf(appPageDO);

                                // Reads the local availability and version before the replacement
                                // below discards the old object. They are copied onto the new
                                // PageDO so a server update does not reset them.
                                bool isLocallyAvailable = metaData.AppPages[indexOfAppPage].Children[indexOfPage].LocallyAvailable;
                                int version = metaData.AppPages[indexOfAppPage].Children[indexOfPage].Version;


                                metaData.AppPages[indexOfAppPage].Children[indexOfPage] = new PageDO(page);
                                metaData.AppPages[indexOfAppPage].Children[indexOfPage].LocallyAvailable = isLocallyAvailable;
                                metaData.AppPages[indexOfAppPage].Children[indexOfPage].Version = version;
                            }
                            else
                            {
                                appPageDO.Children.Add(new PageDO(page));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.warn("Error occured while updating existing pages from server", ex);
            }
        }

    /// <summary>
    /// Returns the server's outcome for approving a task. A missing login or any exception becomes
    /// a "Failed" result that carries the task's own IDs and current status. Callers therefore
    /// check statusResult rather than catching.
    /// </summary>
    public async Task<MMPTaskResult> ApproveTaskOnServer(TaskDO taskDO)
    {
      try
      {
        // Without a valid login, no server call is made and the error is an "Authentication error"
        // exception.
        if (!IsLoggedIn(false)) return new MMPTaskResult { appID = taskDO.AppID.Value, error = new Exception("Authentication error"), statusResult = "Failed", taskID = taskDO.ID, taskStatus = taskDO.Status };
        var serverResult = await GetServiceClient().ApproveTaskAsync(loggedInUser, new ApproveTaskRequest(this.AppID, taskDO.ID, loggedInUser.LoginID, loggedInUser != null ? loggedInUser.Token : ""));
        // The service result is copied field by field into an MMPTaskResult so callers get the
        // same type on success and on failure.
        var result = new MMPTaskResult { appID = serverResult.appID, error = serverResult.error, statusResult = serverResult.statusResult, taskID = serverResult.taskID, taskStatus = serverResult.taskStatus };
        return result;
      }
      catch (Exception ex)
      {
        log.warn("Error occured in ApproveTaskOnServer", ex);
        return new MMPTaskResult { appID = taskDO.AppID.Value, error = ex, statusResult = "Failed", taskID = taskDO.ID, taskStatus = taskDO.Status };
      }
    }

    /// <summary>
    /// Same flow as ApproveTaskOnServer, but sends a RejectTaskRequest.
    /// </summary>
    public async Task<MMPTaskResult> RejectTaskOnServer(TaskDO taskDO)
    {
      try
      {
        if (!IsLoggedIn(false)) return new MMPTaskResult { appID = taskDO.AppID.Value, error = new Exception("Authentication error"), statusResult = "Failed", taskID = taskDO.ID, taskStatus = taskDO.Status };
        var serverResult = await GetServiceClient().RejectTaskAsync(loggedInUser, new RejectTaskRequest(this.AppID, taskDO.ID, loggedInUser.LoginID, loggedInUser != null ? loggedInUser.Token : ""));
        var result = new MMPTaskResult { appID = serverResult.appID, error = serverResult.error, statusResult = serverResult.statusResult, taskID = serverResult.taskID, taskStatus = serverResult.taskStatus };
        return result;
      }
      catch (Exception ex)
      {
        log.warn("Error occured in RejectTaskOnServer", ex);
        return new MMPTaskResult { appID = taskDO.AppID.Value, error = ex, statusResult = "Failed", taskID = taskDO.ID, taskStatus = taskDO.Status };
      }
    }

    /// <summary>
    /// Syncs categories, their pages and assets changed since the time stored under key. Returns
    /// true only when the whole sequence, including the save, completes. A null or empty key
    /// returns false without calling the server.
    /// </summary>
    public async Task<bool> LoadCategoriesFromServer(string key = null, bool added = true, bool updated = true)
    {
      try
      {
        if (!string.IsNullOrEmpty(key))
        {
          // If GetLastUpdatedTime gives DateTime.MinValue for this key, the sync starts from
          // metaData.LastUpdated instead. For example, a key that has never synced falls back to
          // the app's overall last-update time.
          var result = await GetServiceClient().GetUpdatedCategoriesAsync(loggedInUser, new GetUpdatedCategoriesRequest(appID, (loggedInUser != null ? loggedInUser.Token : ""), ((GetLastUpdatedTime(key) == DateTime.MinValue) ? metaData.LastUpdated : GetLastUpdatedTime(key)), added, updated));
          // Deletions run first, against the full ID list. Categories are updated before category
          // pages because UpdateCategoryPages drops pages whose category is not yet in metaData.
          RemoveCategories(result.AllCategoryIDs);
          this.UpdateCategories(result.CategoryAdded);
          this.UpdateCategories(result.CategoryUpdated);
          this.UpdateCategoryPages(result.CategoryPagesAdded);
          this.UpdateCategoryPages(result.CategoryPagesUpdated);
          await this.UpdateAssets(result.AssetsAdded);
          await this.UpdateAssets(result.AssetsUpdated);
          // The timestamp is stored only after the save succeeds. If the save throws, the next
          // call asks for the same changes again.
          await filedb.SaveApp(metaData);
          await SetLastUpdatedTime(key, result.Timestamp);
          return true;
        }
        return false;
      }
      catch (Exception ex)
      {
        log.warn("Error occured in LoadCategoriesFromServer", ex);
        return false;
      }
    }

    /// <summary>
    /// Syncs one category's pages, the app pages and pages they use, and assets. Unlike
    /// LoadCategoriesFromServer, it uses the appID and loginToken passed in rather than the
    /// controller's own values.
    /// </summary>
    public async Task<bool> LoadCategoryPagesFromServer(int appID, string loginToken, int categoryID, string key = null, bool added = true, bool updated = true)
    {
      try
      {
        if (!string.IsNullOrEmpty(key))
        {
          var result = await GetServiceClient().GetUpdatedPagesAsync(loggedInUser, new GetUpdatedPagesRequest(appID, loginToken, ((GetLastUpdatedTime(key) == DateTime.MinValue) ? metaData.LastUpdated : GetLastUpdatedTime(key)), categoryID, added, updated));
          // Removal is limited to categoryID, so pages of other categories are left alone.
          RemoveCategoryPages(result.AllCategoryPageIDs, categoryID);
          this.UpdateCategoryPages(result.CategoryPagesAdded);
          this.UpdateCategoryPages(result.CategoryPagesUpdated);
          // App pages are applied before pages because UpdatePages skips any page whose parent app
          // page is not yet in metaData.
          this.UpdateAppPages(result.AppPagesAdded);
          this.UpdateAppPages(result.AppPagesUpdated);
          this.UpdatePages(result.PagesAdded);
          this.UpdatePages(result.PagesUpdated);
          await this.UpdateAssets(result.AssetsAdded);
          await this.UpdateAssets(result.AssetsUpdated);
          await filedb.SaveApp(metaData);
          await SetLastUpdatedTime(key, result.Timestamp);
          return true;
        }
        return false;
      }
      catch (Exception ex)
      {
        log.warn("Error occured in LoadCategoryPagesFromServer", ex);
        return false;
      }
    }

    /// <summary>
    /// Asks the server which parts of the app changed since the five timestamps kept in
    /// LocalConfig. Returns true if any of the five updated flags is set. Unlike the other server
    /// calls here, failures are not turned into a result: an exception from int.Parse or from the
    /// call reaches the caller.
    /// </summary>
    public async Task<bool> CheckAppUpdateOnServer()
    {
      var serviceClient = GetServiceClient();
      var request = new CheckAppUpdatesRequest(int.Parse(LocalConfig.Current.appId), loggedInUser != null ? loggedInUser.Token : "", LocalConfig.Current.MetadataUpdateTimestamp, LocalConfig.Current.EntitiesUpdateTimestamp, LocalConfig.Current.PagesUpdateTimestamp, LocalConfig.Current.AssetsUpdateTimestamp, LocalConfig.Current.NotificationsUpdateTimestamp);
      try
      {
        var result = await serviceClient.CheckAppUpdateAsync(loggedInUser, request);
        // AutoUpdateEnabled is overwritten on every successful check, including when it turns
        // false.
        LocalConfig.Current.AutoUpdateEnabled = result.AllowAutoUpdates;
        // New timestamps and updated flags are stored only while auto-update is allowed. When it
        // is off, the old timestamps stay, so the next check reports the same changes again.
        if (LocalConfig.Current.AutoUpdateEnabled)
        {
          LocalConfig.Current.MetadataUpdateTimestamp = result.metaDataLastUpdatedOn;
          LocalConfig.Current.EntitiesUpdateTimestamp = result.connectorsLastUpdatedOn;
          LocalConfig.Current.PagesUpdateTimestamp = result.pagesLastUpdatedOn;
          LocalConfig.Current.AssetsUpdateTimestamp = result.assetsLastUpdatedOn;
          LocalConfig.Current.NotificationsUpdateTimestamp = result.notificationsLastUpdatedOn;
          LocalConfig.Current.MetadataUpdated = result.metaDataUpdated;
          LocalConfig.Current.EntitiesUpdated = result.connectorsUpdated;
          LocalConfig.Current.PagesUpdated = result.pagesUpdated;
          LocalConfig.Current.AssetsUpdated = result.assetsUpdated;
          LocalConfig.Current.NotificationsUpdated = result.notificationsUpdated;
        }
        // The return value ignores AutoUpdateEnabled, so it can be true even when the timestamps
        // above were not stored.
        return result.metaDataUpdated || result.notificationsUpdated || result.pagesUpdated || result.assetsUpdated || result.connectorsUpdated;
      }
      catch (Exception)
      {
        throw;
      }
    }

        /// <summary>
        /// Removes every cached category whose ID is not in the server's full ID list. A null list
        /// removes nothing, while an empty list removes all categories.
        /// </summary>
        private void RemoveCategories(List<int> allCategoriesIds)
        {
            try
            {
                if (allCategoriesIds != null)
                {
                    // Items are collected first and removed in a second loop. Removing inside the
                    // first loop would change the collection while it is being enumerated.
                    // Contains is a linear search, so the cost grows with categories times IDs.
                    List<AppCategoryDO> removeItems = new List<AppCategoryDO>();
                    foreach (AppCategoryDO category in metaData.AppCategories)
                    {
                        if (!allCategoriesIds.Contains(category.ID))
                            removeItems.Add(category);
                    }

                    foreach (AppCategoryDO delCategory in removeItems)
                    {
                        metaData.AppCategories.Remove(delCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                log.warn("Error occured while deleting categories from server", ex);
            }
        }

        /// <summary>
        /// Inserts new categories and replaces existing ones, matched on ID, at the same index.
        /// </summary>
        private void UpdateCategories(List<AppCategory> categories)
        {
            try
            {
                if (categories != null)
                {
                    foreach (AppCategory category in categories)
                    {
                        AppCategoryDO existingCategory = metaData.AppCategories.FirstOrDefault(x => x.ID == category.ID);
                        if (existingCategory != null)
                        {
                            int index = metaData.AppCategories.IndexOf(existingCategory);
                            // The existing Pages collection is kept aside and reattached to the
                            // new object. This keeps category pages loaded earlier, and the same
                            // collection instance, across a category update.
                            ObservableCollection<AppCategoryPageDO> pages = metaData.AppCategories[index].Pages;
                            metaData.AppCategories[index] = new AppCategoryDO(category);
                            metaData.AppCategories[index].Pages = pages;
                        }
                        else
                        {
                            metaData.AppCategories.Add(new AppCategoryDO(category));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.warn("Error occured while updating categories from server", ex);
            }
        }

        /// <summary>
        /// Within one category, removes pages whose PageID is not in the server list. A null list
        /// or an unknown categoryId changes nothing.
        /// </summary>
        private void RemoveCategoryPages(List<int> allCategoryPageIDs, int categoryId)
        {
            try
            {

                if (allCategoryPageIDs != null)
                {
                    var category = metaData.AppCategories.FirstOrDefault(x => x.ID == categoryId);

                    if (category != null)
                    {
                        // A missing Pages collection is replaced with an empty one, so later
                        // updates can add to it without a null check.
                        if (category.Pages == null)
                        {
                            category.Pages = new ObservableCollection<AppCategoryPageDO>();
                        }

                        // Removal is split into collect and remove passes so the collection is not
                        // changed during enumeration.
                        var pagesToRemove = new List<AppCategoryPageDO>();

                        foreach (var page in category.Pages)
                        {
                            if (!allCategoryPageIDs.Contains(page.PageID))
                            {
                                pagesToRemove.Add(page);
                            }
                        }

                        foreach (var page in pagesToRemove)
                        {
                            category.Pages.Remove(page);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                log.warn("Error occured while deleting category pages from server", ex);
            }
        }

        /// <summary>
        /// Despite the parameter name, each item is a category page. It is placed into the category
        /// named by its categoryID, and pages for categories not in metaData are dropped.
        /// </summary>
        private void UpdateCategoryPages(List<CategoryPage> categories)
        {
            try
            {
                if (categories != null)
                {
                    foreach (var category in categories)
                    {
                        var catDO = metaData.AppCategories.FirstOrDefault(x => x.ID == category.categoryID);

                        if (catDO != null)
                        {
                            if (catDO.Pages == null)
                            {
                                catDO.Pages = new ObservableCollection<AppCategoryPageDO>();
                            }

                            // Existing pages are matched on ID here, while RemoveCategoryPages
                            // compares PageID.
                            var pageDO = catDO.Pages.FirstOrDefault(x => x.ID == category.ID);

                            if (pageDO != null)
                            {
                                var indexOfCatg = metaData.AppCategories.IndexOf(catDO);
                                var indexOfPage = catDO.Pages.IndexOf(pageDO);

                                // The matched page is replaced at the same index, so the page
                                // order inside the category does not change.
                                metaData.AppCategories[indexOfCatg].Pages[indexOfPage] = new AppCategoryPageDO(category);

                            }
                            else
                            {
                                catDO.Pages.Add(new AppCategoryPageDO(category));
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                log.warn("Error occured while updating category pages from server", ex);
            }
        }
  }
}
