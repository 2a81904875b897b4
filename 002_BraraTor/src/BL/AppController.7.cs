using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using BraraTor.Data;
using BraraTor.Data.Models.Configurations.Enums;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.UI.Pages;
using BraraTor.UI;
using BraraTor.UI.Views;
using BraraTor.UI.Pages.Enums;
using BraraTor.MMPServiceClient;
using BraraTor.Logging;
using BraraTor.Helpers;
using XLabs.Ioc;
using BraraTor.Platform;
using Xamarin.Forms;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Bindings;
using BraraTor.Transport;
using BraraTor.Data.Models;
using System.Collections.ObjectModel;
using BraraTor.UI.Pages.Models;
using BraraTor.Collections;
using BraraTor.Data.Models.Collections;
using BraraTor.Data.DO.Extensions;

namespace BraraTor.BL
{
    #region AppController

    public partial class AppController
    {

        #region Constructor








        #endregion

        #region Initializer



        #endregion
                
        #region Background Service
        #endregion
        #region Intitial methods

        private async Task LoadUserSessionFromDB(int appID)
        {
            try
            {
                loggedInUser = await DataContext.GetInstance().GetLastAppLoginAsync(appID);
                if (loggedInUser == null)
                {
                    loggedInUser = new LoginUserDO();
                }
            }
            catch (Exception e)
            {
                log.error("AppController.LoadUserSessionFromDB", e);
                loggedInUser = new LoginUserDO();
                loggedInUser.IsLoggedIn = false;
            }
        }


        #endregion

        #region Navigation Routines


        #endregion

        #region Application State Recovery



        #endregion

        #region APP Initializer/MainPage Launcher

        /// <summary>
        /// Loads the required metadata structures required to drive the application engine.
        /// </summary>
        /// <param name="reLogin">
        /// If the user is requesting to login - valid when the app is relaunched when the log out button is tapped
        /// </param>
        /// <returns>
        /// Returns the root application page, that will drive the rest of the application
        /// </returns>
        async Task<Page> LaunchApp(bool reLogin = true, bool reloadData = false,bool forceShowCategory = false,int navigationPageID=-1)
        {
            Page appPage = null;

            try
            {
                log.info("AppController.LaunchApp version - " + Constants.APP_VERSION);

                if ((metaData == null || (reLogin && !loggedInUser.IsLoggedIn)) && appPage == null)
                {
                    if (!loggedInUser.IsLoggedIn)
                    {
                        appPage = await LoadBundledApp();
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("Didnt find: "+appID);
                        appPage = GetAppIDInputPage();
                    }
                    return appPage;
                }

                if (!reLogin)
                {
                    appPage = await GetLandingPage(metaData, loggedInUser, reloadData,forceShowCategory,navigationPageID);
                }

                if (appPage == null)
                {
                    appPage = GetModulePage(metaData.AuthenticationPage);
                }
            }
            catch (Exception ex)
            {
                log.error("AppController.LaunchApp", ex);
                throw new ApplicationException("Unable to initialize application.", ex);
            }

            return appPage;
        }

        #endregion

        #region Metadata Update/Fetch



        public void ClearPageCache(int pageID)
        {
            if (this.pageCache.ContainsKey(pageID))
                this.pageCache.Remove(pageID);
        }


        #endregion

        #region Security


        #endregion

        #region Data Sync - New Data

        /// <param name="isForceUpdating">If true, syncing even though it is already syncing. Happens when user tries to sync manually</param>
        public async Task<SyncEntityStatus> SubmitPendingDOs(ObservableCollection<PendingSubmissionDO> inPendingSubmissions = null, int entityID = -1, bool isBackground = true, Action<float, string> progressUpdate = null, bool isForceUpdating = false)
        {
            var Syncstatus = new SyncEntityStatus();
            Syncstatus.EntityID = entityID;

            using (var insights = InsightsFacade.TrackTime("SubmitPendingDOsAction"))
            {
                int successfullySubmittedCount = 0;
                try
                {
                    var device = this.manager.Device;

                    if (inPendingSubmissions == null)
                        await LoadPendingSubmissions();
                    else if (inPendingSubmissions.Count == 0)
                        await LoadPendingSubmissions();
                    else
                    {
                        var count = 1;
                        foreach (var item in inPendingSubmissions)
                        {
                            await item.GetAppEntityAsync(true);
                            if (item.appEntity == null)
                            {
                                try
                                {
                                    log.warn("SubmitPendingDOsAction:: AppEntity mandatory param is null for PendingSubmission ID - " + item.ID + ", Adding it to PendingSubmissions");
                                    DataContext.GetInstance().PendingSubmissions.Remove(item);
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                    //Sometimes the item is getting removed from another thread
                                }
                            }

                            DataContext.GetInstance().PendingSubmissions.Add(item);
                            count++;
                        }

                        inPendingSubmissions.Clear();
                    }
                    //Task Entity ID for status
                    Syncstatus.EntityID = entityID;
                    bool canSubmit = device.Connected && (metaData != null || (isBackground && device.CheckInternetAccess()));
                    if (canSubmit)
                    {
                        if (progressUpdate != null)
                            progressUpdate(0.1f, "Syncing activities");
                        var updated = false;

                        var submissionsByEntity = new Dictionary<int, int>();

                        foreach (PendingSubmissionDO pendingDO in DataContext.GetInstance().PendingSubmissions)
                        {
                            if (entityID > 0)
                            {
                                if (pendingDO.appEntity.ID != entityID)
                                {
                                    Syncstatus.TotalEntityPending += 1;
                                    Syncstatus.NotExecuted = true;
                                    continue;
                                }
                            }
                            IncrementCount(pendingDO.EntityID, submissionsByEntity);

                            //Execute only one submission for an entity at a time
                            if (submissionsByEntity.ContainsKey(pendingDO.EntityID) && submissionsByEntity[pendingDO.EntityID] > 1)
                            {
                                log.debug("Skip processing submission. Another submission is in progress for the entity with ID: " + pendingDO.EntityID);
                                continue;
                            }

                            log.debug("Total pending submissions: " + DataContext.GetInstance().PendingSubmissions.Count);
                            if (pendingDO.LastUpdated.HasValue)
                            {
                                var lastUpdated = new DateTime(pendingDO.LastUpdated.Value.Ticks);
                                // what is the timespan
                                var ts = DateTime.Now.Subtract(lastUpdated);
                                if (!pendingDO.DynamicUIDataID.HasValue && pendingDO.DOStatus == SubmissionStatuses.Transmitting.ToString())
                                {
                                    if (ts > FATAL_WAIT_TIME)
                                    {
                                        log.debug("Fatal time is greater thann twice alloted time");
                                        pendingDO.DOStatus = pendingDO.PrevDOStatus;
                                    }
                                    else
                                    {
                                        log.debug("Still transmitting -  We wont submit again. ticks diff - " + ts.Seconds + ", DO ID - " + pendingDO.ID);
                                        continue;
                                    }
                                }
                                else if (pendingDO.DOStatus == SubmissionStatuses.Error.ToString())
                                {
                                    if (pendingDO.EditableTill.HasValue)
                                    {
                                        if (DateTime.Now.Ticks > pendingDO.EditableTill.Value.Ticks)
                                        {
                                            log.debug("Data Error - Not Editable");
                                            continue;
                                        }
                                        else
                                        {
                                            log.debug("Data Error - Editable");
                                        }
                                    }
                                    else
                                    {
                                        log.debug("Data or Server Error - Not Editable");
                                        continue;
                                    }
                                }
                            }

                            if (pendingDO.DynamicUIDataID.HasValue && pendingDO.DynamicUIDataID.Value > 0)
                            {
                                if (SubmissionStatus == SubmissionStatuses.Ready.ToString())
                                {
                                    SubmissionStatus = SubmissionStatuses.Transmitting.ToString();
                                }
                                else
                                {
                                    log.debug("DynamicUIData submission is Transmitting - Cant pass it again");
                                    return Syncstatus;
                                }
                            }

                            var prevEditable = pendingDO.EditableTill;
                            var oldStatus = pendingDO.DOStatus;

                            var submitted = await pendingDO.PerformInterfaceAssistedSubmit(entityID);
                            if (submitted)
                            {
                                if (pendingDO.IsRemovedFromCollection == false)
                                {
                                    Syncstatus.RemovedFromCollection = false;
                                    Task.Factory.StartNew(() =>
                                    {
                                        var entityMeta = pendingDO.GetAppEntity();
                                        if ((((pendingDO.Message != null && pendingDO.Message != "Submission is in progress..") || pendingDO.ValidationState == 1) && !entityMeta.ShowRejectionMessage)
                                             || UpdatePendingDO.IgnorThese.Contains(pendingDO.TransportConfirmationNo))
                                        {
                                            log.debug("pendingDO report entity:" + entityMeta.DisplayName + " cannot not be removed because there is Message - Ticket NO:" + pendingDO.TransportConfirmationNo);

                                        }
                                        else
                                        {
                                            log.debug("pendingDO report entity:" + entityMeta.DisplayName + " is going to be removed after Completed - Ticket NO:" + pendingDO.TransportConfirmationNo);
                                            RemovePendingSubmissionById(pendingDO.ID);
                                        }
                                    });
                                }
                                else
                                    Syncstatus.RemovedFromCollection = true;

                                updated = true;
                                successfullySubmittedCount++;

                            }
                            else
                            {
                                if (prevEditable.HasValue)
                                {

                                    if (!pendingDO.EditableTill.HasValue)
                                        pendingDO.DOStatus = oldStatus;
                                }
                                if (pendingDO.DynamicUIDataID.HasValue && pendingDO.DynamicUIDataID.Value > 0)
                                {
                                    SubmissionStatus = SubmissionStatuses.Ready.ToString();

                                    log.info("Submission process is stopped - " + SubmissionStatus);
                                }
                            }
                        }

                        if (updated)
                        {
                            if (progressUpdate != null)
                                progressUpdate(0.1f, "Synced activities");
                            return Syncstatus;
                        }
                        else
                        {
                            if (progressUpdate != null)
                                progressUpdate(0.1f, "Nothings to Sync");
                        }
                    }
                    else
                    {
                        if (progressUpdate != null)
                            progressUpdate(0.1f, "Network Error");
                    }
                }
                catch (Exception ex)
                {
                    log.error("AppController.SubmitPendingDOs", ex);
                    Syncstatus.Error = true;

                }

                return Syncstatus;
            }
        }


        #endregion

        #region App Initial Loading Routines



        #endregion

        #region App ID Page Functionality

        #endregion
        
        #region Entity Metadata


        private async Task LoadEntityToContext(AppEntityDO entity)
        {
            var device = this.manager.Device;
            if (!device.Connected)
            {
                log.debug("Data connection is not available");
                return;
            }

            try
            {
                Task.Factory.StartNew(async () =>
                {
                    log.debug("LoadEntityToContext Loading entity details for Name: " + entity.DisplayName + ", ID: " + entity.ID);

                    if (entity.AttachmentConfigs != null)
                    {
                        await entity.AttachmentConfigs.RefreshCollectionAsync();
                        log.debug("LoadEntityToContext Loaded AttachmentConfigs for Name: " + entity.DisplayName + ", ID: " + entity.ID);
                    }

                    if (entity.Attachments != null)
                    {
                        await entity.Attachments.RefreshCollectionAsync();
                        log.debug("LoadEntityToContext Loaded Attachments for Name: " + entity.DisplayName + ", ID: " + entity.ID + ", Count: " + entity.Attachments.Count());
                    }

                    log.debug("LoadEntityToContext Loaded entity - "+entity.DisplayName+", ID: "+entity.ID);
                }).Forget();
            }
            catch (Exception e)
            {
                log.error("AppController.LoadEntityToContext", e);
                throw new ApplicationException("Unable to load entity metadata details", e);
            }
        }

        #endregion

        #region Services-Login/Logout

        /// <summary>
        /// Provides logout functionality which in turn goes to the AppIDPage
        /// </summary>
        /// <param name="forceUpdate">To update even when user is logged out</param>
        /// <returns></returns>
        public async Task Logout(bool forceUpdate=false)
        {
            if(forceUpdate||IsLoggedIn())
                loggedInUser.IsLoggedIn = false;

            var device = this.manager.Device;
            if (device.Connected)
            {
                var serviceProcessor = ServiceProcessor.GetInstance();
                var serviceStatus = await serviceProcessor.LogoutAsync(this.loggedInUser);

                log.debug("Logged out successfully ok - " + serviceStatus);
            }

            if (loggedInUser.Username.ToLower() != "anonymous")
                await PerformPostLogoutTasks();

            await device.InActivateDeviceInstance();

            //Clear cookies and cache
            Resolver.Resolve<INativeCode>().ClearWebViewCookies();
        }
      





        private async Task PerformPostLogoutTasks()
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
            {
                await dbContext.ClearLastLoginInfoAsync(loggedInUser);
            }
        }

        #endregion

        #region Push Notification



        #endregion

        #region Uploads


        public async Task<UploadResponse> UploadFile(FileData fileData, string trackingId=null, bool forceSubmit = true)
        {
            try
            {
                var device = this.manager.Device;


                var sharepointInfo = await ServiceProcessor.GetInstance().GetDataProxyAsync(loggedInUser.AppID, 36);

                var httpHandler = new HttpProcessor();

                //Trigger start uploading op
                httpHandler.SetCredentials(sharepointInfo.Username, sharepointInfo.Password);

                var uploadResponse = await httpHandler.UploadFileAsync(sharepointInfo.Source, fileData);

                //We need to pass on the transaction ID. For now, we need to get the custom props
                //and pass it as null
                await ServiceProcessor.GetInstance().UploadSubmitAsync(fileData, null, loggedInUser.AppID, null);
                httpHandler.LogData(fileData.ID, fileData.FileMIMEType, fileData.FileData.GetByteCount(),"File uploaded successfully","");
                return uploadResponse;
            }
            catch (Exception e)
            {
                log.error("AppController.UploadFiles", e);
                throw;
            }
        }

        #endregion

        #region Notifications

        /// <summary>
        /// This function handles the Queue related to the Queue
        /// on which the functions is being executed
        /// </summary>
        ///
        private async Task ExecuteQueueHandler()
        {
            while(handlerQueue.Count != 0)
            {
                await handlerQueue.Dequeue().Invoke();
            }
        }

        /// <summary>
        /// This handles the loading of the notifications after 
        /// clicking on the notifications
        /// </summary>
        private async Task HandlePushNotificationClick(PushNotificationDO pushNotification, Page page)
        {
            
            handlerQueue.Enqueue(() =>
            {
                HandleNotificationClick(pushNotification.AppNotificationInstance,page);
                return UITaskHelper.RunNow(()=>
                {
                    //Show Loader if any
                    return true;
                }, "Show Loader");
            });
            await ExecuteQueueHandler();
        }

        private async Task HandeLocalNotification(AppNotificationInstanceDO notification)
        {
            switch (notification.MessageTypeID)
            {
                case (int)NotificationMessageTypes.Message:
                    log.debug("Using old style interfaces. Book Navigation Stack");
                    break;
                case (int)NotificationMessageTypes.File: 
                                {
                                    var fileData = new FileData();

                                    fileData.LoadFileInfo(notification.AppNotificationData.AttachmentBinary);

                                    //Open File
                                    var filePath = Path.Combine(MiracleFileDatabase.CACHE_FOLDER_NAME, Path.GetFileName(fileData.FileName));
                                    var file = new InstalledFile { LocalPath = filePath, Type = fileData.FileMIMEType };

                                    //Download file
                                    await file.DownloadFromUri(fileData.SharePointURL);
                                    //Display file  
                                    DependencyService.Get<IFileService>().ShowFileToView(file);
                                    break;
                                }
                case (int)NotificationMessageTypes.Definition: {
                        var reqEntityID = Convert.ToInt32(notification.MessageText);
                        var appEntity = metaData.AppEntities.Where(entity => entity.ID == reqEntityID).FirstOrDefault();
                        var appPage = metaData.AppPages.Where(page => page.ID == appEntity.ParentID).FirstOrDefault();

                        var appEntityAction = appPage.AppActions.Where(entity => entity.EntityID == reqEntityID).FirstOrDefault();

                        var appAction = new AppActionDO();
                        appAction.Cleanup();
                        appAction.LoadFromURLParams(new Dictionary<string, string>(appEntityAction.ActionConfig));
                        appAction.PageID = appPage.ID;
                        appAction.SwitchBoardID = appPage.SwitchboardID;
                        appAction.AppID = metaData.AppInfo.AppID;
                        appAction.PageState = ctlActionListViewCommand.CMD_ADD_DATA;
                        appAction.UpdateProgress = false;//Hide loader for notifications - as it is not required in case of re-login
                        appAction.EntityID = reqEntityID;
                        
                        await this.uiProcessor.NavigateTo(app.AirForm.Page.ReloadContextAndSubmitPageForEntity(appEntity, appEntityAction, appAction, app.AirForm.Page.Navigation.NavigationStack.Last() as IHasContext));
                        break;
                    }
            }
        }
        private async Task<ObservableCollection<AppNotificationInstanceDO>> RemoveAllNotifications()
        {
            var dataSource = new AppNotificationInstanceDO();
            var nullCriteria = new SearchCriterion();
            nullCriteria.FilterField = (int)AppNotificationInstanceDO.FilterFields.TYPE_ID;
            nullCriteria.LowValue = (int)(NotificationTypes.Private);
            dataSource.SearchCriteria.Add(nullCriteria);

            var notifications = (ObservableCollection<AppNotificationInstanceDO>)await dataSource.QueryCollectionAsync();

            foreach (AppNotificationInstanceDO notification in notifications)
            {
                DataContext.GetInstance().DeleteNotification(notification.NotificationID);
                await HandeLocalNotification(notification);
            }

            return notifications;
        }

        private async Task<Boolean> TriggerAppNotificationsIfAny(int appID)
        {
            bool hasNotifications = false;
            try
            {
                var ifRequired = await this.LoadAppNotificationFromDB(appID);
                if (ifRequired.Count > 0)
                {
                    var client = new NotificationsClient(appID);
                    var device = this.manager.Device;
                    foreach (var appNotification in ifRequired)
                    {
                        if (DateTime.Now.Ticks > appNotification.Schedule.StartTime.Ticks && DateTime.Now.Ticks < appNotification.Schedule.EndTime.Ticks)
                        {
                            //Execute server condition on the client
                            var loginClient = new AuthClient();
                            loginClient.Username = loggedInUser.LoginName;

                            Boolean ifTrue = await loginClient.RemoteProcedureCallAsync(appNotification.Condition, null);

                            if (ifTrue)
                            {
                                var options = appNotification.NotificationOptions.Split(new char[] { '&' });

                                Boolean isSynchronized = false;
                                Boolean isFile = false;
                                Boolean isEmail = false;
                                Boolean isEntity = false;
                                var units = NotificationFrequency.Days;
                                var interval = 0;

                                String data = "";


                                foreach (string option in options)
                                {
                                    var param = option.Split('=');
                                    switch (param[0].ToUpper())
                                    {
                                        case "SYNCENTITIES":
                                            if (param[1].Length > 0)
                                            {
                                                data += param[1]+ ",";
                                                isSynchronized = true;
                                                isEntity = true;
                                            }
                                            break;
                                        case "FILES":
                                            if (param[1].Length > 0)
                                            {
                                                data += param[1] + ",";
                                                isFile = true;
                                                isSynchronized = true;
                                            }
                                            break;
                                        case "EMAILS":
                                            if (param[1].Length > 0)
                                            {
                                                data += param[1] + ",";
                                                isEmail = true;
                                                isSynchronized = true;
                                            }
                                            break;
                                        case "SCHEDULE":
                                            if (param[1].Length > 0)
                                            {
                                                //Units could be days weeks months currently it just accepts days
                                                //Can extend later if required
                                                interval = Convert.ToInt32(param[1]);
                                            }
                                            break;
                                    }
                                }

                                //Perform command now. Else, create a notification with the DevNotification framework to call it later
                                if (appNotification.NotificationMessageType == Convert.ToInt32(NotificationMessageTypes.Command) && isSynchronized)
                                {
                                    //If command is execution, dont notifiy, only process here
                                    switch (data)
                                    {
                                        case "C":
                                            DataContext.GetInstance().ClearTransactionDB(appID, loggedInUser.Username);
                                            break;
                                        case "P":
                                            await this.SubmitPendingDOs();
                                            break;
                                    }
                                    if (isEntity)
                                    {
                                        this.SyncEntities(data);
                                    }
                                    if (isFile)
                                    {
                                        var temp = new AppNotificationInstanceDO(0, 0, 0, 0, 0, data, 0);
                                        this.HandeLocalNotification(temp);
                                    }
                                }
                            }
                            
                            //Update history so that this notifier is not executed again
                            await client.SaveNotificationHistoryAsync(appNotification.ID, device.Id, device.Connected ? "Connected" : "Disconnected");
                        }
                    }
                }

                await RaiseLocalNotifications();
                

            }
            catch (Exception exception)
            {
                log.error("Notification Sync Calculation From Code.", exception);
            }
            return hasNotifications;
        }

        /// <summary>
        /// Triggers a specific notification - called from Trigger App Notification and Trigger Background notifications
        /// </summary>
        /// <returns></returns>
        private async Task<Boolean> TriggerPrivateAppNotification(NotificationTypes notificationType, String notificationTitle, String notificationMessage, NotificationMessageTypes notificaitonMessageType, NotificationDataType dataType, String data = "")
        {
            var device = this.manager.Device;
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now.AddSeconds(device.LocalNotificationIntervalInSeconds);

            return await TriggerPrivateAppNotification(notificationType, notificationTitle, notificationMessage, notificaitonMessageType, start, end, dataType, data);
        }

        private async Task<Boolean> TriggerPrivateAppNotification(NotificationTypes notificationType, String notificationTitle, String notificationMessage, NotificationMessageTypes notificaitonMessageType, DateTime notificationStart, DateTime notificationEnd, NotificationDataType dataType, String data = "", String notificationCondition = "true", Boolean loginRequired = true, int notificationDestination = 2, NotificationFrequency notificationFrequency = NotificationFrequency.Once)
        {
            var client = new NotificationsClient(this.appID);
            await client.SaveNotificationAsync(notificationType, notificationTitle, notificationMessage, notificaitonMessageType, notificationStart, notificationEnd, data, notificationCondition, loginRequired, notificationDestination, notificationFrequency);
            await this.SyncNotifications();

            return true;
        }






        /// <summary>
        /// Loads the online notifications and pushes new notification for all notifications that has MessageID of zero
        /// MessageID zero - notification that will be triggered on the device without any user action
        /// All other notifications are triggered on opening of the application
        /// </summary>
        async Task LoadAppNotificationInstances(int appID, bool raise=false)
        {
            var device = this.manager.Device;
            if (device.CheckInternetAccess())
            {
                NotificationsClient nc = new NotificationsClient(appID);
                try
                {
                    await DataContext.GetInstance().LoadAppNotificationInstancesAsync(appID);
                }
                catch (Exception e)
                {
                    log.error("AppController.LoadAppNotificationInstances", e);
                }
            }
        }

        public async Task<PushNotificationDO> GetPushNotificationWithIDFromServer(PushDataDO data)
        {
            PushNotificationDO pushNotificationCached = null;
            var device = this.manager.Device;
            if (device.CheckInternetAccess())
            {
                NotificationsClient nc = new NotificationsClient(this.appID);
                pushNotificationCached = await nc.GetPushNotificationWithIDFromServerAsync(data.ID, filedb.FreeNotificationDirectoryPath, loggedInUser.Username);
            }
            return pushNotificationCached;
        }
        #endregion
    }
    #endregion
}
