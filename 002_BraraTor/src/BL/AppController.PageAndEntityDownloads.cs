using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using Newtonsoft.Json;
using XLabs.Ioc;
using XLabs.Serialization;
using BraraTor.UI;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;

using BraraTor.Config;
using BraraTor.Localization;
using System.Collections.ObjectModel;

#if __IOS__
using AudioToolbox;
using Foundation;
#endif

namespace BraraTor.BL
{
    public partial class AppController
    {
        async Task<AppMetaDataDO> DownloadPageList(string appCode, AppMetaDataDO oldMetaData, bool forceUpdate, Action<float, string> updateProgress)
        {
            if (!forceUpdate && this.metaData != null)
            {
                if (this.metaData.AssetsDownloaded == false)
                    await AsyncAssetDownload(this.metaData, updateProgress);
                if (this.metaData.NotificationsDownloaded == false)
                    await DownloadPushNotifications(this.metaData, updateProgress).ConfigureAwait(false);
                if (this.metaData.EntitiesDownloaded == false)
                    await DownloadEntities(oldMetaData, this.metaData, updateProgress).ConfigureAwait(false);
                return this.metaData;
            }

            //server url
            BraraTor.Transport.ServiceClientProxy client = GetServiceClient();

            updateProgress(0.3f, Strings.progress_loading_metadata);
            using (var track = InsightsFacade.TrackTime("ProcessingMetadata"))
            {
                AppMetaDataDO metaData;
                try
                {
                    DateTime lastRefresh = oldMetaData == null ? default(DateTime) : oldMetaData.LastUpdated;
                    string deviceId = "";
                    var responce = await client.GetAppMetaDataAsync(loggedInUser,
                        new getAppMetaDataRequest(appCode, deviceId, true, lastRefresh,
                            true,
                            true)); //get app metadata (including pagelist)
                    updateProgress(0.35f, Strings.progress_processing_metadata);
                    metaData = new AppMetaDataDO(responce);
                    metaData.LastUpdated = DateTime.Now;

                    await filedb.SaveApp(metaData);
                    this.metaData = metaData;
                }
                catch (Exception e)
                {
                    InvalidAppIDException.Validate(e, "The application code you provided is incorrect");
                    InvalidDeviceIDException.Validate(e, e.Message);
                    InvalidDeviceException.Validate(e, e.Message);
                    throw new MetaDataDownloadFailureException("Could not download application data", e);
                }
                await LoadPagesFromServer(metaData, updateProgress);

                if (oldMetaData != null)
                {
                    foreach (var oldAppPage in oldMetaData.AppPages)
                    {
                        var currentAppPage = metaData.AppPages.Find(t => t.AppPageID == oldAppPage.AppPageID);
                        if (currentAppPage != null)
                        {
                            foreach (var oldPage in oldAppPage.Children)
                            {
                                var currentPage = currentAppPage.Children.Find(t => t.PageID == oldPage.PageID);
                                if (currentPage != null)
                                {
                                    currentPage.LastUpdated = oldPage.LastUpdated;
                                    currentPage.Version = oldPage.Version;
                                }
                            }
                        }
                    }
                }

                LocalConfig.Current.appId = this.metaData.AppID+"" ?? string.Empty;
                appID = this.metaData.AppID;

                await filedb.SaveApp(metaData); //resave with new Last Updated time

                await AsyncAssetDownload(metaData, updateProgress);
                await DownloadPushNotifications(metaData, updateProgress);
                await DownloadEntities(oldMetaData, metaData, updateProgress);
                await DownloadTasks(updateProgress);
                updateProgress(1, Strings.progress_finishing);

                return metaData;
            }
        }

        async Task LoadPagesFromServer(AppMetaDataDO appMetaData, Action<float, string> updateProgress)
        {
            updateProgress(0.4f, Strings.progress_loading_pages);
            float chunk = 0.1f / appMetaData.AppPages.Count;
            for (int i = 0; i < appMetaData.AppPages.Count; i++)
            {
                var appPage = appMetaData.AppPages[i];
                float chunkInner = chunk / appPage.Children.Count;
                for (int j = 0; j < appPage.Children.Count; j++)
                {
                    var page = appPage.Children[j];
                    if (page.PreLoad == true)
                    {
                        var p = await LoadPageFromServer(page.AppID, page.PageID, (progress, message) => { });
                        page.UpdatePropertiesFrom(p, true);
                    }
                    updateProgress(0.45f + chunk * i + chunkInner*(j+1), Strings.progress_loading_pages);
                }
                updateProgress(0.45f + chunk * (i + 1),Strings.progress_loading_pages);
            }
            updateProgress(0.5f, Strings.progress_loading_pages);
        }

        async Task<PageDO> LoadPageFromServer(int appID, int pageID, Action<float, string> updateProgress, PageDO oldPage = null)
        {
            var client = GetServiceClient();
            updateProgress(0.1f, "Downloading page");
            try
            {
                Page mmpPageData = await client.GetPageMetaDataAsync(loggedInUser, new getPageMetaDataRequest(appID + "", pageID, "", oldPage == null ? default(DateTime) : oldPage.LastUpdated, true, true));
                using (var track = InsightsFacade.TrackTime("ProcessingPageMetadata"))
                {
                    try
                    {
                        updateProgress(0.6f, "Processing page");
                        PageDO page = new PageDO(mmpPageData);
                        page.LastUpdated = DateTime.Now;
                        await filedb.SavePage(page);
                        if (this.pageCache.ContainsKey(page.PageID))
                        {
                            this.pageCache[page.PageID] = new WeakReference<PageDO>(page);
                        }
                        updateProgress(1.0f, "Page downloaded");
                        return page;
                    }
                    catch (Exception e)
                    {
                        throw new PageMetaDataDownloadFailureException("Could not download page", e);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        async Task DownloadEntities(AppMetaDataDO oldMetaData,AppMetaDataDO metaData, Action<float, string> progressUpdate, bool isPostLoginSync = false, bool setEntitiesDownloadFlag = true)
        {
            bool isEntityDownloadFailed = false;
            var entityName = string.Empty;

                List<Task<SyncEntityStatus>> tasks = new List<Task<SyncEntityStatus>>();
                for (int i = 0; i < metaData.AppEntities.Count; i++)
                {
                    progressUpdate(((float)i / (float)metaData.AppEntities.Count), metaData.AppEntities[i].DisplayName);
                    try
                    {
                        if (metaData.AppEntities[i].RequiresLogin == false || IsLoggedIn(false) == true)
                        {
                            //Data is updated already so need to reassing the data
                            if (oldMetaData != null)
                            {
                                if (metaData.AppEntities[i].Data == null)
                                    metaData.AppEntities[i].Data = new ObservableCollection<AppEntityDataDO>();

                                for (int j = 0; j < oldMetaData.AppEntities.Count; j++)
                                {
                                    if (oldMetaData.AppEntities[j].ID == metaData.AppEntities[i].ID)
                                    {
                                        if (oldMetaData.AppEntities[j].Data == null)
                                            break;
                                        foreach (var d in oldMetaData.AppEntities[j].Data)
                                            metaData.AppEntities[i].Data.Add(d);
                                        break;
                                    }
                                }
                            }

                            tasks.Add(LoadAppEntityDataFromServer(metaData.AppEntities[i], null, progressUpdate));
                        }
                    }
                    catch (Exception e)
                    {
                        log.warn("Error occured in LoadAppEntitiesFromServer on Entity:" + metaData.AppEntities[i].DisplayName , e);
                        entityName = metaData.AppEntities[i].DisplayName;
                    isEntityDownloadFailed = true;
                    }
                }

                //wait for the entity downloads to finish
                try
                {
                    await Task.WhenAll(tasks);
                }
                catch (Exception ex)
                {
                    log.warn("Error occured in LoadAppEntitiesFromServer while waiting for entity downloads", ex);
                    isEntityDownloadFailed = true;
                }

            //only set the entity download status to true on a foreground download
            try
            {
                if (isEntityDownloadFailed == true)
                {
                    var notificationMessageTitle = "Entities Download Failure";
                    var notificationMessage =
                        "All entities are not downloaded successfully. " +
                          "The entity " + entityName + " did not sync properly. " +
                        " Please go to Sync page from Category page's toolbar options and sync entities data.";

                    await TriggerPrivateAppNotification(NotificationTypes.Warning,
                        notificationMessageTitle,
                        notificationMessage,
                        NotificationMessageTypes.Literal,
                        NotificationDataType.AutoEntityDataSync, "");
                    
                    // Pull and cache the notificaton messages so that they can be filtered locally
                    await LoadAppNotificationInstances(appID, true);
                }
                if (setEntitiesDownloadFlag == true)
                    metaData.EntitiesDownloaded = !isEntityDownloadFailed;
            }
            catch (Exception e)
            {
                log.error("Failed to raise notification about entity data download failure", e);
            }
           
        }

        /// <summary>
        /// Entity data comes through getEntityData (SyncEntityDataAsync); clearDataBeforeSync also
        /// deletes the saved files of the rows it replaces.
        /// </summary>
        async Task<SyncEntityStatus> LoadAppEntityDataFromServer(AppEntityDO entity, Dictionary<string, string> filters, Action<float, string> progressUpdate = null, bool clearDataBeforeSync = false, bool showProgress = false, bool showAlerts = false)
        {
            if (showProgress)
                Resolver.Resolve<IDialogs>().ShowLoader("Sync", entity.DisplayName);
            try
            {
                var status = await SyncEntityDataAsync(entity, false, clearDataBeforeSync, filters, progressUpdate);
                if (showAlerts && status.FailedCount > 0)
                    UIUtils.ShowToast(entity.DisplayName, status.SyncMessage, ToastNotificationType.Error, 3000);
                return status;
            }
            finally
            {
                if (showProgress)
                    Resolver.Resolve<IDialogs>().HideLoader();
            }
        }

    }
}
