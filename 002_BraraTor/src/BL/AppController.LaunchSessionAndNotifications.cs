/*
 * Drives the application's startup, session restore, first-page choice, offline submission
 * syncing, logout, file upload and notification handling. Initialize reads app metadata from the
 * file database and derives appID from it. It then restores the last login from the local database
 * and, for a logged-in user, refreshes metadata, entities, bundled files and pending submissions
 * before it evaluates notification rules. InitMainPage asks LaunchApp for a page and navigates to
 * it, so it relies on the metaData and loggedInUser fields that Initialize fills. Pending
 * submissions live in the shared DataContext singleton, and the SubmissionStatus field lets only
 * one dynamic UI submission transmit at a time. Notification clicks come in through
 * NotificationsClickHandler, wait in a queue while the app isn't ready, and are routed either to
 * push-notification navigation or to HandeLocalNotification.
 */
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

        /// <summary>
        /// Restores the session for appID from the local database into loggedInUser. A missing
        /// record and a failed read both leave a fresh LoginUserDO rather than null, so later code
        /// such as LaunchApp and Logout can read loggedInUser.IsLoggedIn directly. Errors are
        /// logged and not rethrown, so Initialize carries on.
        /// </summary>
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
                // On failure IsLoggedIn is set to false explicitly, so a broken database read is
                // treated like a logged-out user and the app falls back to the login path.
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
            // Pages are chosen in this order. Missing metadata, or a re-login request from a
            // logged-out user, returns early with a bundled or app ID page. Otherwise a call
            // without re-login tries the landing page, and a call that still has no page gets the
            // authentication page from metadata.
            Page appPage = null;

            try
            {
                log.info("AppController.LaunchApp version - " + Constants.APP_VERSION);

                // Example: metaData present, reLogin true and the user logged out enters this
                // branch and loads the bundled app. With metaData present and reLogin false the
                // branch is skipped whatever the login state.
                if ((metaData == null || (reLogin && !loggedInUser.IsLoggedIn)) && appPage == null)
                {
                    if (!loggedInUser.IsLoggedIn)
                    {
                        appPage = await LoadBundledApp();
                    }
                    else
                    {
                        // Reached only when metaData is null while the stored session still says
                        // logged in, so the user is asked to enter an app ID again.
                        System.Diagnostics.Debug.WriteLine("Didnt find: "+appID);
                        appPage = GetAppIDInputPage();
                    }
                    return appPage;
                }

                // With reLogin true and a logged-in user this step is skipped, and the
                // authentication page below is returned instead.
                if (!reLogin)
                {
                    appPage = await GetLandingPage(metaData, loggedInUser, reloadData,forceShowCategory,navigationPageID);
                }

                // Also covers GetLandingPage returning null, so a failed landing lookup still ends
                // on the authentication page.
                if (appPage == null)
                {
                    appPage = GetModulePage(metaData.AuthenticationPage);
                }
            }
            catch (Exception ex)
            {
                log.error("AppController.LaunchApp", ex);
                // Every failure is wrapped in one ApplicationException type. InitMainPage catches
                // and logs it, which leaves the current page in place.
                throw new ApplicationException("Unable to initialize application.", ex);
            }

            return appPage;
        }

        #endregion

        #region Metadata Update/Fetch



        /// <summary>
        /// Drops the cached page for pageID so the next request rebuilds it; an ID that isn't in
        /// the cache is ignored.
        /// </summary>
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
            // The status object collects the outcome for the caller: pending counts for other
            // entities, whether the submission stayed in the collection, and an Error flag on
            // exceptions. EntityID mirrors the filter, where -1 means no filter.
            var Syncstatus = new SyncEntityStatus();
            Syncstatus.EntityID = entityID;

            // The timing scope spans the whole sync, including the early return when a dynamic UI
            // submission is already transmitting.
            using (var insights = InsightsFacade.TrackTime("SubmitPendingDOsAction"))
            {
                int successfullySubmittedCount = 0;
                try
                {
                    var device = this.manager.Device;

                    // A null or empty argument reloads the full pending list from the database. A
                    // non-empty collection is merged into the in-memory DataContext list instead,
                    // with no reload.
                    if (inPendingSubmissions == null)
                        await LoadPendingSubmissions();
                    else if (inPendingSubmissions.Count == 0)
                        await LoadPendingSubmissions();
                    else
                    {
                        var count = 1;
                        foreach (var item in inPendingSubmissions)
                        {
                            // Each supplied item resolves its app entity first. Items whose entity
                            // can't be resolved are taken out of the shared list and skipped,
                            // because the loop below reads pendingDO.appEntity.ID.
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

                        // The caller's collection is emptied after merging, so it no longer holds
                        // the items that the DataContext list now owns.
                        inPendingSubmissions.Clear();
                    }
                    //Task Entity ID for status
                    Syncstatus.EntityID = entityID;
                    // Submitting needs a connection plus either loaded metadata or, for a
                    // background run, a passed internet check. Example: connected, metaData null
                    // and a foreground call give false, and the method only reports "Network
                    // Error".
                    bool canSubmit = device.Connected && (metaData != null || (isBackground && device.CheckInternetAccess()));
                    if (canSubmit)
                    {
                        if (progressUpdate != null)
                            progressUpdate(0.1f, "Syncing activities");
                        var updated = false;

                        // Maps an entity ID to the number of its submissions met so far in this
                        // pass. Example: three pending items for entity 7 give counts 1, 2 and 3,
                        // so only the first is sent now and the other two wait for a later sync.
                        var submissionsByEntity = new Dictionary<int, int>();

                        foreach (PendingSubmissionDO pendingDO in DataContext.GetInstance().PendingSubmissions)
                        {
                            // With an entity filter, items for other entities add to
                            // TotalEntityPending and set NotExecuted. They are skipped before
                            // counting, so they don't block submissions of the filtered entity.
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
                            // The status checks below run only for items that have a LastUpdated
                            // value; items without one go straight to submission.
                            if (pendingDO.LastUpdated.HasValue)
                            {
                                // The ticks are rebuilt into a DateTime and compared with local
                                // DateTime.Now, so the elapsed time treats LastUpdated as local
                                // time.
                                var lastUpdated = new DateTime(pendingDO.LastUpdated.Value.Ticks);
                                // what is the timespan
                                var ts = DateTime.Now.Subtract(lastUpdated);
                                // A non-dynamic-UI item marked Transmitting counts as in flight.
                                // Within FATAL_WAIT_TIME it is skipped so it isn't sent twice.
                                // Past that limit its previous status is restored and it is sent
                                // again in this pass.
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

                            // Dynamic UI submissions share one SubmissionStatus gate. The first
                            // one flips it from Ready to Transmitting. If it is already
                            // Transmitting, the whole sync stops here and the rest of the list
                            // waits for another call.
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

                            // EditableTill and the status are captured before the submit, so a
                            // failed attempt can undo status changes made during it.
                            var prevEditable = pendingDO.EditableTill;
                            var oldStatus = pendingDO.DOStatus;

                            var submitted = await pendingDO.PerformInterfaceAssistedSubmit(entityID);
                            if (submitted)
                            {
                                // When the item is still in the collection, its removal is decided
                                // on a background task that isn't awaited, so SubmitPendingDOs may
                                // return before the item leaves the list.
                                if (pendingDO.IsRemovedFromCollection == false)
                                {
                                    Syncstatus.RemovedFromCollection = false;
                                    Task.Factory.StartNew(() =>
                                    {
                                        var entityMeta = pendingDO.GetAppEntity();
                                        // The item stays pending if the entity hides rejection
                                        // messages and the item carries a message other than the
                                        // in-progress text or has ValidationState 1. It also stays
                                        // if its confirmation number is listed in
                                        // UpdatePendingDO.IgnorThese. In all other cases it is
                                        // removed by ID.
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
                                // If the item had an edit deadline before the failed attempt and
                                // lost it during the attempt, its old status is put back so it
                                // stays eligible on the next sync.
                                if (prevEditable.HasValue)
                                {

                                    if (!pendingDO.EditableTill.HasValue)
                                        pendingDO.DOStatus = oldStatus;
                                }
                                // A failed dynamic UI submission resets the gate to Ready; without
                                // this, every later sync would stop at the Transmitting check
                                // above.
                                if (pendingDO.DynamicUIDataID.HasValue && pendingDO.DynamicUIDataID.Value > 0)
                                {
                                    SubmissionStatus = SubmissionStatuses.Ready.ToString();

                                    log.info("Submission process is stopped - " + SubmissionStatus);
                                }
                            }
                        }

                        // Any successful submit returns straight away. The "Nothings to Sync"
                        // progress text is sent only when the device was connected and nothing was
                        // submitted.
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
                    // Errors are logged and reported through Error rather than rethrown, so
                    // background callers still get a status object back.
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


        /// <summary>
        /// Refreshes an entity's attachment configuration and attachment collections when a
        /// connection exists. The work starts on a background task that isn't waited for, so the
        /// method returns before the collections are refreshed. Offline it returns without doing
        /// anything.
        /// </summary>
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

                    // Each collection is refreshed only when present, and the two refreshes run
                    // one after the other inside the background task.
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
            // The session is marked logged out first, before any server call, so local state reads
            // as logged out even if the steps below fail. forceUpdate applies this even when
            // IsLoggedIn reports false.
            if(forceUpdate||IsLoggedIn())
                loggedInUser.IsLoggedIn = false;

            var device = this.manager.Device;
            // The server is told about the logout only when the device is connected; offline, the
            // logout stays local.
            if (device.Connected)
            {
                var serviceProcessor = ServiceProcessor.GetInstance();
                var serviceStatus = await serviceProcessor.LogoutAsync(this.loggedInUser);

                log.debug("Logged out successfully ok - " + serviceStatus);
            }

            // The comparison ignores case, so any casing of "anonymous" keeps the stored
            // last-login information, while other users have it cleared.
            if (loggedInUser.Username.ToLower() != "anonymous")
                await PerformPostLogoutTasks();

            // The device instance is marked inactive after the server logout. Web view cookies are
            // cleared last so that embedded pages start without the old session.
            await device.InActivateDeviceInstance();

            //Clear cookies and cache
            Resolver.Resolve<INativeCode>().ClearWebViewCookies();
        }
      





        /// <summary>
        /// Removes the saved last-login record for loggedInUser so the next start doesn't restore
        /// it. If no DataContext is registered with the resolver, nothing is cleared.
        /// </summary>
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


        /// <summary>
        /// Uploads a file in three steps. It fetches the data proxy's source and credentials for
        /// the user's app, uploads the file content to that source over HTTP with those
        /// credentials, then reports the upload to the service with null transaction and property
        /// arguments. The HTTP upload response is returned, and any failure is logged and rethrown.
        /// </summary>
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
                // The byte count of the file content is logged with the file ID and MIME type only
                // after both service calls have succeeded.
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
            // Runs queued handlers one at a time in FIFO order, awaiting each before taking the
            // next. Count is checked again on every pass, so handlers added while the queue drains
            // also run in this loop.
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
            
            // The queued handler calls HandleNotificationClick, which is async void and so can't
            // be awaited. The handler's returned task covers only the loader step, and
            // HandleNotificationClick continues on its own after its first await.
            handlerQueue.Enqueue(() =>
            {
                HandleNotificationClick(pushNotification.AppNotificationInstance,page);
                return UITaskHelper.RunNow(()=>
                {
                    //Show Loader if any
                    return true;
                }, "Show Loader");
            });
            // The queue is drained right after enqueuing, so this click's handler and any
            // still-queued handlers are invoked before the method returns.
            await ExecuteQueueHandler();
        }

        /// <summary>
        /// Acts on a stored notification according to its MessageTypeID. Message only logs, File
        /// downloads and opens the attachment, and Definition opens the add-data page for an
        /// entity. Any other type value falls through the switch with no action.
        /// </summary>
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

                                    // File details come from the attachment binary in the
                                    // notification data. Only the base name of the file name is
                                    // used, so any directory part is dropped when the cache path
                                    // is built.
                                    fileData.LoadFileInfo(notification.AppNotificationData.AttachmentBinary);

                                    //Open File
                                    var filePath = Path.Combine(MiracleFileDatabase.CACHE_FOLDER_NAME, Path.GetFileName(fileData.FileName));
                                    // The file is downloaded to the cache path first and shown
                                    // only after the download completes. The viewer is resolved
                                    // through Xamarin.Forms DependencyService.
                                    var file = new InstalledFile { LocalPath = filePath, Type = fileData.FileMIMEType };

                                    //Download file
                                    await file.DownloadFromUri(fileData.SharePointURL);
                                    //Display file  
                                    DependencyService.Get<IFileService>().ShowFileToView(file);
                                    break;
                                }
                case (int)NotificationMessageTypes.Definition: {
                        // MessageText holds the entity ID as text, and Convert.ToInt32 throws on
                        // non-numeric text such as "abc". Example: "42" finds entity 42, then the
                        // page whose ID equals that entity's ParentID, then that page's action
                        // whose EntityID is 42.
                        var reqEntityID = Convert.ToInt32(notification.MessageText);
                        var appEntity = metaData.AppEntities.Where(entity => entity.ID == reqEntityID).FirstOrDefault();
                        var appPage = metaData.AppPages.Where(page => page.ID == appEntity.ParentID).FirstOrDefault();

                        var appEntityAction = appPage.AppActions.Where(entity => entity.EntityID == reqEntityID).FirstOrDefault();

                        var appAction = new AppActionDO();
                        appAction.Cleanup();
                        // The action config is copied into a new dictionary before loading, so
                        // LoadFromURLParams doesn't change the page action's own config.
                        appAction.LoadFromURLParams(new Dictionary<string, string>(appEntityAction.ActionConfig));
                        appAction.PageID = appPage.ID;
                        appAction.SwitchBoardID = appPage.SwitchboardID;
                        appAction.AppID = metaData.AppInfo.AppID;
                        // Opens the entity page in add-data mode, with the page, switchboard and
                        // app IDs taken from the metadata found above.
                        appAction.PageState = ctlActionListViewCommand.CMD_ADD_DATA;
                        appAction.UpdateProgress = false;//Hide loader for notifications - as it is not required in case of re-login
                        appAction.EntityID = reqEntityID;
                        
                        // The submit page is rebuilt with the context of the page on top of the
                        // navigation stack. If that page doesn't implement IHasContext, the as
                        // cast yields null.
                        await this.uiProcessor.NavigateTo(app.AirForm.Page.ReloadContextAndSubmitPageForEntity(appEntity, appEntityAction, appAction, app.AirForm.Page.Navigation.NavigationStack.Last() as IHasContext));
                        break;
                    }
            }
        }
        /// <summary>
        /// Queries notification instances filtered on TYPE_ID with low value Private. Each one is
        /// deleted from the DataContext store by NotificationID and then acted on through
        /// HandeLocalNotification, in query order. The returned collection still holds the handled
        /// instances after their deletion.
        /// </summary>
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

        /// <summary>
        /// Evaluates the stored notification definitions for appID. For each definition whose
        /// schedule window contains the current time, the server evaluates its Condition as the
        /// logged-in user. When the condition is true, the ampersand-separated options decide what
        /// runs. History is saved for every in-window definition, and locally stored notifications
        /// are raised at the end.
        /// </summary>
        private async Task<Boolean> TriggerAppNotificationsIfAny(int appID)
        {
            bool hasNotifications = false;
            try
            {
                // Offline or on a DOException this yields an empty collection, so the loop is
                // skipped and only local notifications are raised.
                var ifRequired = await this.LoadAppNotificationFromDB(appID);
                if (ifRequired.Count > 0)
                {
                    var client = new NotificationsClient(appID);
                    var device = this.manager.Device;
                    foreach (var appNotification in ifRequired)
                    {
                        // Both ends of the schedule are exclusive: a definition is evaluated only
                        // strictly after StartTime and strictly before EndTime, compared in local
                        // time ticks.
                        if (DateTime.Now.Ticks > appNotification.Schedule.StartTime.Ticks && DateTime.Now.Ticks < appNotification.Schedule.EndTime.Ticks)
                        {
                            //Execute server condition on the client
                            var loginClient = new AuthClient();
                            loginClient.Username = loggedInUser.LoginName;

                            Boolean ifTrue = await loginClient.RemoteProcedureCallAsync(appNotification.Condition, null);

                            if (ifTrue)
                            {
                                // Options look like "SYNCENTITIES=12&FILES=3". That example gives
                                // data "12,3," and sets isEntity, isFile and isSynchronized to
                                // true.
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
                                    // An option without '=' throws when param[1] is read. The
                                    // outer catch then ends the whole pass, skipping the remaining
                                    // definitions and RaiseLocalNotifications.
                                    var param = option.Split('=');
                                    // Keys are matched without regard to case through ToUpper, and
                                    // unrecognised keys are ignored. Values from several keys are
                                    // joined, each followed by a comma.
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
                                        // SCHEDULE only sets interval. A non-numeric value throws
                                        // in Convert.ToInt32 and is caught by the outer handler.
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
                                    switch (data.TrimEnd(','))
                                    {
                                        // The whole joined data, with trailing commas trimmed,
                                        // must equal "C" or "P". For example, "SYNCENTITIES=C"
                                        // gives "C," and then "C", which clears the transaction
                                        // database for this app and user; "12,P" matches neither
                                        // case.
                                        case "C":
                                            DataContext.GetInstance().ClearTransactionDB(appID, loggedInUser.Username);
                                            break;
                                        case "P":
                                            // "P" syncs all pending submissions with the default
                                            // arguments, which means a background run with no
                                            // entity filter.
                                            await this.SubmitPendingDOs();
                                            break;
                                    }
                                    if (isEntity)
                                    {
                                        // SyncEntities is async void, so entity handling continues
                                        // in the background while this loop moves on.
                                        this.SyncEntities(data);
                                    }
                                    if (isFile)
                                    {
                                        // The file case wraps data in a new notification instance
                                        // and passes it to HandeLocalNotification. The returned
                                        // task isn't awaited, so the history save below can run
                                        // before the file is handled.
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

                // Locally stored notifications are raised even when no definition matched.
                await RaiseLocalNotifications();
                

            }
            catch (Exception exception)
            {
                // Failures are only logged, so Initialize and the post-login steps continue after
                // a broken notification rule.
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
            // Builds a window from now to now plus the device's local notification interval. With
            // an interval of 60 seconds, the notification is valid for one minute from the call.
            var device = this.manager.Device;
            DateTime start = DateTime.Now;
            DateTime end = DateTime.Now.AddSeconds(device.LocalNotificationIntervalInSeconds);

            return await TriggerPrivateAppNotification(notificationType, notificationTitle, notificationMessage, notificaitonMessageType, start, end, dataType, data);
        }

        private async Task<Boolean> TriggerPrivateAppNotification(NotificationTypes notificationType, String notificationTitle, String notificationMessage, NotificationMessageTypes notificaitonMessageType, DateTime notificationStart, DateTime notificationEnd, NotificationDataType dataType, String data = "", String notificationCondition = "true", Boolean loginRequired = true, int notificationDestination = 2, NotificationFrequency notificationFrequency = NotificationFrequency.Once)
        {
            // The notification is saved on the server and then pulled back through
            // SyncNotifications, so it reaches the local store and gets scheduled. The method
            // returns true once both calls finish; exceptions from either call propagate to the
            // caller.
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
            // Loads notification instances into DataContext only when the device reports internet
            // access. Failures are logged and the method returns normally.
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

        /// <summary>
        /// Returns null without internet access. Otherwise it fetches the push notification with
        /// data.ID from the server for the current user, using the file database's
        /// free-notification directory path.
        /// </summary>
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

        /// <summary>
        /// Perform application initialization. Loads all the stored changes
        /// </summary>
        /// <returns></returns>
        public async Task Initialize(Action<float, string> progressUpdate = null,bool isBackground=false)
        {
            try
            {
                // Failures in the login branch go to the inner catches first. The outer catches
                // rethrow MMException and DOException unchanged and wrap anything else, including
                // an ApplicationException rethrown from the inner block.
                var device = this.manager.Device;

                //Handle dev code->
                string code = device.ConfigFileCode;
                // A non-blank config code from the device is handed to the DataContext singleton
                // before any metadata is read.
                if (!string.IsNullOrWhiteSpace(code))
                {
                    DataContext dbContext = DataContext.GetInstance();
                    dbContext.AppConfigCode = code;
                }

                // filedb is kept in a field because notification syncing and the post-login steps
                // read it later.
                filedb = manager.FileDatabase;
                // metaData may be null when nothing has been stored yet, and UpdatePagesStatus is
                // called with it either way.
                metaData = await filedb.GetAppDetailsAsync();

                UpdatePagesStatus(metaData);
                if (metaData != null)
                {
                    // Usage is reported only when metadata exists, since the app ID comes from it.
                    HandleMetaDataUpdate();
                    new NotificationsClient(metaData.AppInfo.AppID).SaveUsage();
                }


                // Without metadata, appID becomes -1 and the method returns below without
                // restoring any session, leaving loggedInUser as it was.
                appID = metaData != null ? metaData.AppInfo.AppID : -1;

                //Fetch registered user info
                if (appID > 0)
                {
                    // The session must be restored before editing state is cleared and before the
                    // IsLoggedIn check below.
                    await LoadUserSessionFromDB(appID);
                    await ClearPendingSubmission();
                }
                else
                    return;


                // Only a logged-in user gets the full refresh; a logged-out user stops here with
                // metadata and session loaded.
                if (IsLoggedIn())
                {
                    try
                    {
                        await RegisterDeviceForPush();

                        //Load the metadata for entities
                        if (metaData == null)
                        {
                            // When the earlier read produced no metadata, it is reloaded from the
                            // file database; otherwise the loaded instance refreshes itself.
                            metaData = await filedb.ReloadAppMetaDataAsync();
                        }
                        else
                        {
                            await metaData.RefreshAppMetaDataAsync(); //metaData will already be populated in MVC case, so not reloading it (it will execute one call which is an overhead when page fails to load)
                        }

                        //Load all the posted and drafted submissions from mobile db
                        await LoadEntitiesFromDB();

                        // Progress is reported as 0.3 before the bundled files are checked.
                        if (progressUpdate != null)
                            progressUpdate(0.3f, "Syncing Files");
                        //This will get any new file updates
                        //If there is some error, ignore it, as user might not have internet
                        await filedb.VerifyAndSynchBundledFilesAsync();

                        //Update page statuses
                        UpdatePagesStatus(metaData);

                        // Pending submissions are reloaded only after metadata and page status are
                        // refreshed, and HandleMetaDataUpdate then runs a second time on the
                        // refreshed metadata.
                        await LoadPendingSubmissions();

                        HandleMetaDataUpdate();

                        //Trigger notifications
                        await TriggerAppNotificationsIfAny(appID);
                    }
                    catch(DeviceNotAuthorizedException exception)
                    {

                        // An unauthorized device only shows the exception message and returns, and
                        // the session stays as it is.
                        await uiProcessor.DisplayAlert(exception.Message, "", 2);
                        return;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        log.error("Authentication failed", e);
                        // Logout is started without being awaited, so the alert below can appear
                        // while the logout calls are still running.
                        Logout();
                        var page = GetAppIDInputPage();
                        await uiProcessor.DisplayAlert("Authentication failed. Please login again", "", 2);
                        return;
                    }
                    catch (Exception ex)
                    {
                        // The server is asked first whether a forced logout applies. Retained
                        // users rethrow only an exception whose exact type is
                        // ApplicationException, so subclasses and other types are swallowed. Users
                        // who aren't retained get a wrapped ApplicationException.
                        await CheckForceLogout();
                        if (loggedInUser.IsRetained)
                        {
                            //  Already formatted exception (maybe)
                            if (ex.GetType() == typeof(ApplicationException))
                                throw;
                        }
                        else
                        {
                            var page = GetAppIDInputPage();
                            throw new ApplicationException("Unable to update app.", ex);
                        }
                    }
                }
            }
            catch (MMException mmx)
            {
                // MMException and DOException pass through unchanged after logging; other failures
                // are wrapped.
                log.error("AppController.Initialize", mmx);
                throw;
            }
            catch (DOException dox)
            {
                log.error("AppController.Initialize", dox);
                throw;
            }
            catch (Exception ex)
            {
                log.error("AppController.Initialize", ex);
                throw new ApplicationException("Unable to initiate the controller", ex);
            }

        }

        /// <summary>
        /// Clears editing state in the SQLite host when one is registered and skips the step when
        /// none is. Failures are logged and rethrown, and Initialize then wraps them.
        /// </summary>
        private async Task ClearPendingSubmission()
        {
            try
            {
                var sqlite3Host = Resolver.Resolve<ISQLite3Host>();
                if (sqlite3Host != null)
                {
                    await sqlite3Host.ClearEditing();
                }
            }
            catch (Exception e)
            {
                log.error("AppController.ClearPendingSubmission", e);
                throw;
            }
        }

        /// <summary>
        /// Picks and shows the first page. A reset path applies the config code again and asks
        /// LaunchApp for a page. Otherwise a logged-in user gets the landing page and other users
        /// the authentication page. Errors are only logged, so a failure leaves the current page on
        /// screen.
        /// </summary>
        public async Task InitMainPage(bool restoreFromBG = false, bool isNavigationReset = false)
        {
            try
            {
                log.debug("InitMainPage: restoreFromBG - " + restoreFromBG + ", isNavigationReset - " + isNavigationReset);
                using (var performance = InsightsFacade.TrackTime("InitMainPage"))
                {
                    var device = this.manager.Device;
                    var platform = Resolver.Resolve<IDeviceInfo>();
                    // The navigation page ID comes from NavigationPageItem and is passed on to
                    // LaunchApp in both launch paths.
                    var navigationPageID = GetIDFromPageItem(NavigationPageItem);
                    
                    // Missing metadata, a return from the background and a navigation reset all go
                    // through LaunchApp with reLogin false. With missing metadata, LaunchApp
                    // returns a bundled or app ID page rather than the landing page.
                    if (metaData == null || (restoreFromBG) || isNavigationReset)
                    {
                        string code = device.ConfigFileCode;
                        if (!string.IsNullOrWhiteSpace(code))
                        {
                            DataContext dbContext = DataContext.GetInstance();
                            dbContext.AppConfigCode = code;
                        }
                        // isNavigationReset is passed as LaunchApp's reloadData argument, which
                        // reaches GetLandingPage.
                        var updated = await LaunchApp(false, isNavigationReset, navigationPageID: navigationPageID);
                        await uiProcessor.NavigateTo(updated);
                    }
                    else
                    {
                        if (IsLoggedIn(true))
                        {
                            var landingPage = await LaunchApp(false, isNavigationReset, navigationPageID: navigationPageID);
                            await uiProcessor.NavigateTo(landingPage);
                        }
                        else
                        {
                            // Logged-out users with metadata land on the module page named by
                            // metaData.AuthenticationPage.
                            Page authPage;
                            if (metaData != null)
                                authPage = GetModulePage(metaData.AuthenticationPage);
                            else
                                authPage = PageFactory.GetLogoutPage();
                            await uiProcessor.NavigateTo(authPage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.error("AppController.InitMainPage", e);
            }
        }

        /// <summary>
        /// Loads a page through the metadata object, passing on the loader callback and
        /// forceUpdate. A loaded page is enabled only while the app is active and connected. When
        /// connected, its script URL is added to the platform's visible resources if it isn't there
        /// yet. A null result is returned as is.
        /// </summary>
        private async Task<PageDO> LoadPageFromFileIfNeeded(PageDO page, Action ShowLoader, bool forceUpdate)
        {
            var device = this.manager.Device;
            var loadedPage = await metaData.LoadPageAsync(page.ID, ShowLoader, forceUpdate);
            var platform = Resolver.Resolve<IDeviceInfo>();
            if (loadedPage != null)
            {
                loadedPage.Enabled = platform.IsApplicationActive && device.Connected;//If app is in background, dont permit to access page url
                if (device.Connected && !platform.VisibleResources.ContainsKey(loadedPage.ScriptURL))
                    platform.VisibleResources.Add(loadedPage.ScriptURL);
            }
                

            return loadedPage;
        }

        /// <summary>
        /// Asks the server for the current user's force-logout mode, and any other mode leaves the
        /// session untouched. The logout below starts without being awaited, so this method can
        /// return before the logout finishes.
        /// </summary>
        private async Task CheckForceLogout()
        {
            var serviceProcessor = ServiceProcessor.GetInstance();
            var forceLogoutMode = await serviceProcessor.GetForceLogoutModeAsync(loggedInUser);
            if (forceLogoutMode == 2)//2- Force logout
                Logout();
        }

        /// <summary>
        /// Replaces the DataContext pending list with the database copy. On failure the list is set
        /// to null before an ApplicationException is thrown, so a caller that catches it finds no
        /// list rather than the old one.
        /// </summary>
        private async Task LoadPendingSubmissions()
        {
            try
            {
                DataContext.GetInstance().PendingSubmissions = await DataContext.GetInstance().GetPendingSubmissionsAsync();
            }
            catch (Exception e)
            {
                log.error("AppController.LoadPendingSubmissions", e);
                DataContext.GetInstance().PendingSubmissions = null;
                throw new ApplicationException("Unable to retrieve pending submissions", e);
            }
        }

        /// <summary>
        /// Creates the app ID page and subscribes to its GotAppID event. UPDATE parses the entered
        /// text as an app ID, stores it on the singleton controller and starts fetching that app
        /// without waiting. Any other action pushes loadAppPage and tidies the navigation stack.
        /// loadAppPage is optional and is used only when supplied.
        /// </summary>
        public Page GetAppIDInputPage(IntroPage loadAppPage = null)
        {
            using (var performance = InsightsFacade.TrackTime("GetAppID"))
            {

                var appIDPage = PageFactory.GetAppIDInputPage();
                appIDPage.GotAppID += delegate(string data, GetAppIDPage.actionTypes actionType)
                {
                    // The local appID holds the app ID page on top of the app's navigation stack,
                    // or null when the top page is of another type.
                    var appID = app.Navigation.NavigationStack.LastOrDefault() as GetAppIDPage;
                    if (actionType == GetAppIDPage.actionTypes.UPDATE)
                    { 

                     // On Android with an intro page supplied, the intro shows its loader, and any
                     // app ID page is popped from its stack without animation before the fetch
                     // starts.
                     if (Device.OS == TargetPlatform.Android && loadAppPage != null)
                      { 
                        loadAppPage.ChangeLoaderPage(true);

                       if (loadAppPage.Navigation.NavigationStack.Any(n => n is GetAppIDPage))
                        {
                           loadAppPage.Navigation.PopAsync(false);
                        }
                      }
                        var appProcessor = AppController.GetInstance();

                        // int.Parse throws inside the event handler on non-numeric input such as
                        // "12a".
                        appProcessor.appID = int.Parse(data);

                        // Forget drops the returned task, so the handler returns while the app is
                        // still being fetched.
                        appProcessor.DevGetAppFromAppIDAsync(appProcessor.appID, false).Forget();
                    }
                    else
                    {

                     // Without an intro page, the non-update action does nothing.
                     if (loadAppPage == null)
                         return;
                     loadAppPage.Navigation.PushAsync(loadAppPage);

                                    
                     // Reading the second-to-last entry needs at least two pages on the stack.
                     // When that page is an IntroPage, the app ID page found above is removed.
                     var previousPage = loadAppPage.Navigation.NavigationStack[loadAppPage.Navigation.NavigationStack.Count - 2];

                     if (appID != null && previousPage is IntroPage)
                     {

                       loadAppPage.Navigation.RemovePage(appID);
                      

                     }
                    }
                };

                return appIDPage;
            }
        }

        /// <summary>
        /// Returns false when offline, without touching DataContext. Otherwise it loads app
        /// entities into DataContext and refreshes each entity's attachment configs and attachments
        /// one entity at a time. A failure for one entity is logged and the loop moves on. The
        /// method returns true even when no user is present and nothing was loaded.
        /// </summary>
        private async Task<bool> LoadEntitiesFromDB()
        {
            var device = this.manager.Device;
            if (!device.Connected)
            {
                log.debug("Data connection is not available");
                return false;
            }

            try
            {
                if (loggedInUser != null)
                {
                    // The whole entity list is replaced before any refresh, so other code reading
                    // DataContext.AppEntities sees the new list while attachments are still
                    // loading.
                    DataContext.GetInstance().AppEntities = await DataContext.GetInstance().GetAppEntitiesAsync();

                    if (DataContext.GetInstance().AppEntities != null)
                    {
                        var counter = 1;
                        foreach (AppEntityDO entity in DataContext.GetInstance().AppEntities)
                        {
                            try
                            {

                                if (entity.AttachmentConfigs != null)
                                {
                                    await entity.AttachmentConfigs.RefreshCollectionAsync();
                                }

                                if (entity.Attachments != null)
                                {
                                    await entity.Attachments.RefreshCollectionAsync();
                                }
                                counter++;
                            }
                            catch (Exception ex)
                            {
                                log.error("LoadEntitiesFromDB", ex);
                                log.debug("Couldnt load AttatchmentConfigs/Attatchments for entity ID - " + entity.ID);
                            }
                        }
                    }
                }
                else
                {
                    log.warn("LoadEntitiesFromDB : logged in User is empty. Please login to get entity metadata");
                }
            }
            catch (Exception e)
            {
                log.error("AppController.LoadEntitiesFromDB", e);
                throw new ApplicationException("Unable to load entity metadata", e);
            }
            return true;
        }

        /// <summary>
        /// Returns the tasks for appID, or null when offline or when no user is set. A load failure
        /// is wrapped in ApplicationException.
        /// </summary>
        public async Task<ObservableCollection<TaskDO>> LoadTasksFromDB()
        {
            var device = this.manager.Device;
            if (!device.Connected)
            {
                log.debug("Data connection is not available");
                return null;
            }
            try
            {
                if (loggedInUser != null)
                {
                    return await DataContext.GetInstance().GetTasksAsync(appID);
                }
                else
                {
                    log.warn("LoadTasksFromDB : logged in User is empty. Please login to get task metadata");
                }
            }
            catch (Exception e)
            {
                log.error("AppController.LoadTasksFromDB", e);
                throw new ApplicationException("Unable to load entity metadata", e);
            }
            return null;
        }

        /// <summary>
        /// Applies a saved user's login in this order: save login info and credentials, set proxy
        /// credentials, register for push under the new username, reload metadata, then load
        /// pending submissions, entities, notification rules and tasks. Nothing runs when no
        /// DataContext is registered.
        /// </summary>
        private async Task PerformPostLoginTasksForSavedUser(WebViewCredentialsDO cred)
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
            {
                // Update login info to db
                await dbContext.SaveLastLoginInfoAsync(loggedInUser);
                await dbContext.SaveLastLoginInfoAsync(cred);

                SetProxyCredentials(cred);

                // Register device for push with the new username
                await RegisterDeviceForPush();

                // Reload metadata from person id from server
                await filedb.ReloadAppMetaDataAsync();

                // Load pending submissions from db
                await LoadPendingSubmissions();

                // Load entities from db			
                await LoadEntitiesFromDB();

                // Trigger notifications
                await TriggerAppNotificationsIfAny(appID);

                // Failures in task loading are swallowed; failures in the earlier steps propagate
                // to the caller.
                try
                {
                    var tasks = await LoadTasksFromDB();
                }
                catch(Exception)
                {
                    //Ignore as it fails when connection is unavailable
                }
            }
        }

        /// <summary>
        /// Hands the push token to the registered DataContext; nothing happens when none is
        /// registered.
        /// </summary>
        public async Task SetPushNotificationToken(String token)
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
                await dbContext.SetPushNotificationToken(token);
        }

        /// <summary>
        /// Registration is flagged active when forced or when the user is logged in, using the
        /// session's app ID and username, so loggedInUser must already be set.
        /// </summary>
        public async Task RegisterDeviceForPush(bool forceUpdate=false)
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
                    await dbContext.RegisterForPush(forceUpdate||IsLoggedIn(), loggedInUser.AppID, loggedInUser.Username);
        }

        /// <summary>
        /// On Android, the device instance ID is derived from the push token, app ID and username,
        /// and the service marks that instance inactive. The result is true only for an OK status.
        /// It is false when the ID can't be built or the call throws. Other platforms return true
        /// without calling the service.
        /// </summary>
        public async Task<bool> InActivateDeviceInstance()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                //deviceInstanceID can be generated from PushnotiID, AppID, Username
                String deviceInstanceID = Device.OS == TargetPlatform.Android ? new DevicesClient().GetDeviceID(loggedInUser.PushNotificationToken, loggedInUser.AppID, loggedInUser.Username) :  loggedInUser.PushNotificationToken;

                if (deviceInstanceID == null)
                {
                    log.error("DataContext.InActivateDeviceInstance", new Exception("GetDeviceID failed."));
                    return false;
                }

                ServiceResponse response = null;
                try
                {
                    response = await new DevicesClient().UpdateDeviceActiveStatusAsync(deviceInstanceID, "", false);
                }
                catch (Exception e)
                {
                    // Call failures are logged only when debug logging is enabled, but the method
                    // returns false either way.
                    if (log.isDebugEnabled())
                        log.error("DataContext.InActivateDeviceInstance", e);
                    return false;
                }

                if (log.isDebugEnabled())
                    log.debug("Device_Instance_ID as - " + deviceInstanceID + " inactivated with Status code as - " + response.Status);


                if (response.Status == ServiceResponse.StatusCodes.OK)
                    return true;
                else
                    return false;

            }
            else
            {//iOS active error workaround 
                // A completed zero delay keeps this path asynchronous without any real wait.
                await Task.Delay(0);
                return true;
            }
        }

        /// <summary>
        /// Delegates ticket creation to the pending submission, passing the given login token.
        /// </summary>
        public async Task CreateSupportTicket(PendingSubmissionDO pendingDO, string loginToken)
        {
            //During upload, set handle sync status


            await pendingDO.CreateSupportTicket(loginToken);
        }

        /// <summary>
        /// Routes a notification click. Payloads containing "id" are push notifications: they are
        /// handled now when synchronized or when metadata is loaded, and otherwise queued in
        /// NotificationsClicked until the app is ready. Other payloads are file notifications
        /// looked up in the local store, with one sync and retry when not found. Errors show an
        /// alert instead of propagating.
        /// </summary>
        public async Task NotificationsClickHandler(Dictionary<string, Object> obj, PushDataDO pushData)
        {
            //Execute clicked notifications based after the nav happens, else navigation exception occurs
            if (obj.ContainsKey("notification"))
            {
                //Device comes to foreground
                if (obj.ContainsKey("app_ignored"))
                {
                    // When the app comes to the foreground with queued clicks, only the most
                    // recent queued click is handled and the older ones are dropped.
                    if (NotificationsClicked.Count > 0)
                    {
                        //Set the last notification
                        obj["notification"] = NotificationsClicked.Last();
                        //Clear the rest
                        NotificationsClicked.Clear();
                    }
                }

                var option = obj["notification"];
                // Dequeue removes the oldest queued entry whenever this payload appears anywhere
                // in the queue.
                if(NotificationsClicked.Contains(option.ToString()))
                    NotificationsClicked.Dequeue();//Clear it from the queue to prcoess multiple times

                try
                {
                    var device = this.manager.Device;

                    // The payload is cast to string, so a non-string value throws
                    // InvalidCastException, which the catch below handles.
                    if (((string)option).Contains("id"))
                    {
                        //if we have id, it is a push notification
                        var pushNotification = new PushNotificationDO((String)option);
                        if (pushNotification.IsSynchronized || metaData != null)
                        {
                            // Metadata missing on the device triggers one server fetch and a
                            // second load. If that also fails, the click is dropped with a
                            // warning.
                            if (!await pushNotification.LoadMetadataFromDevice())
                            {
                                await GetPushNotificationsFromServer();

                                // The payload is read again from obj after the fetch, before the
                                // second attempt.
                                var optionNew = obj["notification"];
                                pushNotification = new PushNotificationDO((String)optionNew);
                                if (!await pushNotification.LoadMetadataFromDevice())
                                {
                                    log.warn("Notification metadata is not available on the device");
                                    return;
                                }
                            }
                            
                            //Need to be enclosed in try/catch so that, notifications goes through in case of exception
                            try
                            {
                                // The inner catch keeps a page-loading failure away from the
                                // generic handler and shows a page-loading alert on the main
                                // detail page instead.
                                await HandlePushNotificationClick(pushNotification, app.AirForm.Page);
                            }
                            catch (Exception e)
                            {
                                log.error("Notification Exception 1", e);
                                await app.MainDetail.DisplayAlert("Problem occurred while loading page.", null, "OK");
                            }
                        }
                        else
                        {
                            //Otherwise we will store it in the queue and open it up when
                            //notifications comes to the foreground and navigation stack is ready
                            NotificationsClicked.Enqueue((String)option);
                        }
                    }
                    else
                    {
                        // Only payloads pointing at a file URL are handled; all others return
                        // silently.
                        if (!pushData.IsSharePointFileURL)
                            return;

                        AppNotificationInstanceDO notify;
                        // Email attachments are looked up through the sync-based query and other
                        // files through the message-based query, both scoped to this.appID.
                        if (pushData.DataType == NotificationDataType.EMAIL_ATTACHMENT)
                        {
                            //Do nothing for e-mail type file
                            notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotBySyncAsync((String)option, this.appID);
                        }
                        else
                        {
                            //Only File identifier is passed in the notification (URL for the file is not available yet)
                            //So query the DB to get URL
                            notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotByMsgAsync((String)option, this.appID);
                        }

                        // A miss triggers one notification sync and a second lookup with the same
                        // query. If the notification is still missing, nothing happens.
                        if (notify == null)
                        {
                            log.info("Sync required. Syncing notifications from serrver");
                            await this.SyncNotifications();
                            if (pushData.DataType == NotificationDataType.EMAIL_ATTACHMENT)
                                notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotBySyncAsync((String)option, this.appID);
                            else
                                notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotByMsgAsync((String)option, this.appID);
                        }

                        if (notify != null)
                            await HandeLocalNotification(notify);
                    }

                }
                catch (Exception ex)
                {
                    log.error("Unable to fetch notification data for the option specified. Message from notification is as follows.\n" + option, ex);
                    await uiProcessor.DisplayAlert("Unable to process the notification. Please contact administration", "", 2);
                }
            }
        }

        /// <summary>
        /// This method handles the push notification click
        /// event 
        /// </summary>
        /// <returns></returns>
        private async void HandleNotificationClick(AppNotificationInstanceDO notification, Page page)
        {
            try
            {

                if (loggedInUser.IsLoggedIn)
                {
                    try
                    {
                        // MessageText carries the same payload format as the option string in
                        // NotificationsClickHandler.
                        var option = notification.MessageText;
                        var device = this.manager.Device;
                        if (((string)option).Contains("id"))
                        {
                            //if we have id, it is a push notification
                            var pushNotification = new PushNotificationDO((String)option);
                            NavigateToSubmitPage.HandlePushNotification(pushNotification,page);                         
                        }
                        else
                        {
                            AppNotificationInstanceDO notify;

                            //Only File identifier is passed in the notification (URL for the file is not available yet)
                            //So query the DB to get URL
                            notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotByMsgAsync((String)option, this.appID);
                            
                            if (notify == null)
                            {
                                log.info("Sync required. Syncing notifications from serrver");
                                await this.SyncNotifications();
                                notify = await DataContext.GetInstance().GetDeviceNotificationInstanceNotByMsgAsync((String)option, this.appID);
                            }

                            if (notify != null)
                                await HandeLocalNotification(notify);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.error("Unable to fetch notification data for the option specified. Message from notification is as follows.\n" + notification.MessageText, ex);
                        await uiProcessor.DisplayAlert("Unable to process the notification. Please contact administration", "", 2);
                    }
                }
                else
                {
                    log.info("pushNotification is ignored, gets executed when user is logged in agains");
                }
            }
            catch (Exception exceptionn)
            {
                log.error("Unable to process the notification. Loader", exceptionn);
                await page.DisplayAlert("Problem occurred while loading page.", null, "OK");
            }
        }

        /// <summary>
        /// Turns a comma list of entity IDs into a piped OR filter and handles every matching
        /// private notification, sorted by time option in ascending order. Example: "12,15,"
        /// becomes "12|15|". The method is async void, so callers continue before the notifications
        /// are handled.
        /// </summary>
        private async void SyncEntities(String syncingEntities)
        {
            string entityToSyncAgainst = syncingEntities.Replace(",", "|");
            var pushNotification = new AppNotificationInstanceDO();

            List<SearchCriterion> criteriaList = new List<SearchCriterion>();
            criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.ENTITY_ID), LowValue = entityToSyncAgainst, FilterOperator = (int)FilterStatementTypes.PIPED_OR });
            criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.TYPE_ID), LowValue = (int)NotificationTypes.Private });

            List<SortCriterion> sortCriterionList = new List<SortCriterion>();
            sortCriterionList.Add(new SortCriterion() { SortField = (int)(AppNotificationInstanceDO.SortFields.TIME_OPTION), SortOrder = (int)SortTypes.ASC });

            // The query result is cast with as, which gives null when the result isn't an
            // ObservableCollection of notification instances.
            var notifications = await pushNotification.QueryCollectionAsync(criteriaList, sortCriterionList) as ObservableCollection<AppNotificationInstanceDO>;
            foreach (AppNotificationInstanceDO notification in notifications)
            {
                await HandeLocalNotification(notification);
            }
        }

        /// <summary>
        /// Schedules stored notifications whose MessageID is 0 on the platform push service.
        /// Matching instances are copied to a separate list before any await, so the shared
        /// collection isn't enumerated across async calls.
        /// </summary>
        public async Task RaiseLocalNotifications()
        {
            //Push direct notifications with MessageID of zero
            List<AppNotificationInstanceDO> localNotificationQueue = new List<AppNotificationInstanceDO>();
            foreach (AppNotificationInstanceDO notificationInstance in DataContext.GetInstance().AppNotificationInstanceDOs)
            {
                if (notificationInstance.MessageID == 0)
                {
                    localNotificationQueue.Add(notificationInstance);
                }
            }

            foreach (AppNotificationInstanceDO futureNotificationInstance in localNotificationQueue)
            {
                //Need to cross-check with stored MessageData and push off the notifications
                //Push notification for all notifications held in the system    
                var notificationData = await DataContext.GetInstance().GetAppNotificationDataFromDBAsync(futureNotificationInstance.MessageID);

                // Instances with no stored data are skipped, and the others get their data
                // attached before scheduling.
                if (notificationData == null)
                {
                    continue;
                }
                else
                {
                    // Only instances whose end time is later than the current UTC time are
                    // scheduled; expired ones are left alone.
                    futureNotificationInstance.AppNotificationData = notificationData;
                }
                
                //Raise notifications if end time is greated than current date
                if (futureNotificationInstance.Schedule.EndTime.Ticks > DateTime.UtcNow.Ticks)
                    Resolver.Resolve<IPushNotification>().Schedule(futureNotificationInstance);

            }
        }

        /// <summary>
        /// Pulls notifications from the server when the device has internet access. It stores those
        /// that have a message ID, downloads their data rows, links each notification to its data
        /// and pushes message notifications. RaiseLocalNotifications runs at the end in every case,
        /// including offline.
        /// </summary>
        public async Task SyncNotifications()
        {
            var device = this.manager.Device;
            //First time in the background it hangs, Sharepoint call hangs
            if (device.CheckInternetAccess())
            {
                var pushNotification = new AppNotificationInstanceDO();

                //Next fetch incremental notifications
                var lastNotification = pushNotification.GetLastNotificationTime(this.appID);

                // On a first sync no time is stored, so Ticks is 0, no MODIFIED filter is added
                // and the full list is fetched. Later syncs ask only for rows modified since the
                // last notification, written in the sortable "s" date-time format.
                List<SearchCriterion> criteriaList = new List<SearchCriterion>();

                //Search criterian has been change its template to MVC controller tastes
                if (lastNotification.Ticks > 0)
                    criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.MODIFIED), LowValue = lastNotification.ToString("s")});

                List<SortCriterion> sortCriterionList = new List<SortCriterion>();
                sortCriterionList.Add(new SortCriterion() { SortField = (int)(AppNotificationInstanceDO.SortFields.TIME_OPTION), SortOrder = (int)SortTypes.ASC });

                //dont know why but QueryCollectionAsync results in executing two seprate requests and query criteria was not been set
                var notifications = await filedb.getAppNotifications(device.CurrentLoggedInUser(), criteriaList, sortCriterionList);

                // Holds the distinct data IDs to fetch; notifications with data IDs 5, 5 and 8
                // give a list of 5 and 8.
                var idsToDownload = new List<int>();
                var isChanged = false;
                foreach (AppNotificationInstanceDO notification in notifications)
                {
                    //id = MessageID in the current context and MessageText = MessageText in the current context. MessageText is binary data
                    var messageID = notification.MessageID;
                    var addToDB = false;
                    // Notifications that already have a message ID are stored here, Definition and
                    // File ones after being cleared and Message ones as fetched. Those with
                    // MessageID 0 are stored only if a data row matches them below.
                    if (messageID > 0)
                    {
                        addToDB = true;
                        switch (notification.MessageTypeID)
                        {
                            case (int)NotificationMessageTypes.Message:
                               
                                break;
                            case (int)NotificationMessageTypes.Definition:
                            case (int)NotificationMessageTypes.File:
                                notification.Clear();
                                
                                break;
                    

                        }
                    }

                    if(notification.AppNotificationDataID.HasValue && !idsToDownload.Contains(notification.AppNotificationDataID.Value))
                        idsToDownload.Add(notification.AppNotificationDataID.Value);
                    
                    if (addToDB)
                    {
                        // isChanged records that at least one notification was stored, which later
                        // triggers a usage report.
                        DataContext.GetInstance().AddNotification(notification);
                        isChanged = true;
                    }
                }

                if (idsToDownload.Count > 0)
                {
                    try
                    {
                        var criteria = new List<SearchCriterion>();
                        // One query fetches all needed data rows, using an OR expression of
                        // APP_NOTIFICATION_DATA_ID equality tests over idsToDownload, built by
                        // GenerateExpressionByPipe.
                        criteria.Add(new SearchCriterion() { FilterField = (int)(AppNotificationDataDO.FilterFields.CLIENT_ID), FilterOperator = (int)FilterOperators.EQUAL, LowValue = pushNotification.GenerateExpressionByPipe((int)AppNotificationDataDO.FilterFields.APP_NOTIFICATION_DATA_ID, idsToDownload, new List<string>() { "=" }, (int)LogicalOperators.OR) });
                        var ntfDataCollection = (ObservableCollection<AppNotificationDataDO>)await new AppNotificationDataDO().QueryCollectionAsync(criteria);
                        // For each data row, the inner loop walks all fetched notifications and
                        // calls RaiseLocalNotifications after every one, so scheduling can run
                        // many times in one sync.
                        foreach (var ntfData in ntfDataCollection)
                        {
                            // Each data row is stored locally before the fetched notifications are
                            // matched to it.
                            await ntfData.AddDOAsync();

                            //Set MessageID of Notifications
                            foreach (AppNotificationInstanceDO notification in notifications)
                            {
                                // Notifications without a data ID are logged as errors once per
                                // data row and skipped.
                                if (notification.AppNotificationDataID == null)
                                {
                                    log.error("SyncNotifications Error $=> -> -> ->", new Exception(notification.NotificationID + " => does not have notification data"));
                                    continue;
                                }
                                // A match sets the notification's MessageID to the data row ID and
                                // stores the notification again with that ID.
                                if (ntfData.ID == notification.AppNotificationDataID)
                                {
                                    notification.MessageID = ntfData.ID;
                                    DataContext.GetInstance().AddNotification(notification);

                                    if (notification.MessageTypeID == (int)NotificationMessageTypes.Message && ntfData.AttachmentID != null)
                                    {
                                        PushDataDO messageData = new PushDataDO(ntfData.AttachmentBinary);

                                        // A message notification is pushed directly when its data
                                        // has no local notification configs, or when the first
                                        // config's options contain the raise option. Otherwise
                                        // RunLocalNotificationTasks handles it. An empty message
                                        // text pushes nothing.
                                        if (messageData.LocalNotificationConfigs.Length == 0 || messageData.LocalNotificationConfigs[0].Options.Contains(GenerateRaiseLocalNotificationsOption()))
                                        {
                                            if (messageData.Message.Length > 0)
                                            {
                                                messageData.PushNotification(notification);
                                            }
                                        }
                                        else
                                        {
                                            RunLocalNotificationTasks(messageData);
                                        }
                                    }
                                }

                                //After setting MessageID for all notifications of type Message, run Local notifications
                                await RaiseLocalNotifications();
                            }

                        }

                        //Remove additional fields from the store, since we may have downloaded a bunch of notifications and we only need to display limited number of them
                        DataContext.GetInstance().ClearNotificationsBundleData();
                    }
                    catch (Exception ex)
                    {
                        // Failures in the data download are logged, and the sync still goes on to
                        // the usage report and the final RaiseLocalNotifications.
                        log.error("Error pulling notification data", ex);
                    }
                    
                }

                // Usage is reported only when the first loop stored a notification.
                if(isChanged)
                    new NotificationsClient(this.appID).SaveUsage();

            }

            await RaiseLocalNotifications();
        }

        /// <summary>
        /// MessageData.dat (Message notification) may contain the multiple messaging with different types. The command needs to be prepended to the message flag.
        /// These commands are defined by the NotificationMessageTypes Enum.
        /// Current commands include entitylist, pendingsubmissions, clearentities, file 
        /// </summary>
        /// <returns></returns>
        public async Task GetPushNotificationsFromServer()
        {
            //Get Push notifications from server only for free users
            var device = this.manager.Device;
            // Only devices on the Free feature with internet access fetch push notifications. The
            // fetch starts from the last stored notification time and writes into the
            // free-notification directory, and errors are only logged. NotificationsClickHandler
            // calls this when push metadata is missing on the device.
            var features = device.GetFeatures();
            if (features == Feature.Free && device.CheckInternetAccess()) //It has internet connection
            {
                try
                {
                    NotificationsClient nc = new NotificationsClient(this.appID);
                    PushNotificationDO newInstance = new PushNotificationDO();
                    var tmpNotify = await nc.GetPushNotificationsFromServerAsync(loggedInUser.AppID, newInstance.GetLastNotificationTime(this.appID), filedb.FreeNotificationDirectoryPath, loggedInUser.Username);
                }
                catch (Exception ex)
                {
                    log.error("Read Notification from Server.", ex);
                }
            }
        }

        /// <summary>
        /// Returns the stored notification definitions for appID when connected. Offline or on a
        /// DOException it returns an empty collection, so callers can check Count. Other exception
        /// types propagate.
        /// </summary>
        async Task<ObservableCollection<AppNotificationDataDO>> LoadAppNotificationFromDB(int appID)
        {
            var device = this.manager.Device;
            if (device.Connected)
            {
                try
                {
                    return await DataContext.GetInstance().LoadAppNotificationInstancesDBAsync(appID);
                }
                catch (DOException soe)
                {
                    log.error("LoadUserSessionFromDB()", soe);
                }
            }

            return new ObservableCollection<AppNotificationDataDO>();
        }
    }
    #endregion
}
