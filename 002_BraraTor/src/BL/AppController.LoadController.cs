using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Net.NetworkInformation;

using Xamarin.Forms;

using System.Diagnostics.Contracts;

using BraraTor.BL;
using BraraTor.Config;
using BraraTor.UI.Pages;
using BraraTor.Error;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Utils;
using BraraTor.UI.Controls;

using BraraTor.Transport;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using BraraTor.Logging;
using BraraTor.UI;
using BraraTor.UI.Pages.Models;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using BraraTor.Platform;
using XLabs.Ioc;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Page = Xamarin.Forms.Page;
using Action = System.Action;

namespace BraraTor.BL
{
	/// <summary>
	/// This is the partial Load part of the AppController
	/// </summary>
	public partial class AppController
    {
		/// <summary>
		/// Restores the stored user for this app. The AppCenter identify call only runs when that
		/// user counts as logged in.
		/// </summary>
		protected async Task LoadUserSessionFromDB(int appID)
        {
            using (var track = InsightsFacade.TrackTime("LoadUserSessionFromDB")) {
				loggedInUser = await db.GetCurrentUser(appID);
				if (IsLoggedIn()) {
					// The ID is written as "appID_loginID", for example "12_jdoe", so the app ID
					// and login ID can be split apart again.
					InsightsFacade.Identify (string.Concat (appID, "_", loggedInUser.LoginID), //retain login id in string format and delimit the app id to ensure proper parsing on AppCenter
											 loggedInUser.ToXamarinDictionary ()); //attach unique login info to the AppCenter identify event
				}
			}
        }

        public async Task ClearPendingSubmissions()
        {
            await db.ClearPendingSubmissionDO();
        }

		/// <summary>
		/// Starts the app control
		/// </summary>
		/// <returns>async Task, caller has to awaited</returns>
		public async Task StartApp(bool isNavigationReset=false, bool restoreFromBG=false)
        {
            // Picks the first page: app ID input, bundled or server load, update, or normal
            // launch. It then makes that page the main page.
            using (var _ = InsightsFacade.TrackTime("StartApp")) {
                Page page = null;

                if (isNavigationReset)
                {
                    // Dropping the navigation reference skips the teardown below, so the old
                    // stacks are not destroyed.
                    navigation = null;
                }

                // The pages are destroyed before they are popped. Returning from the background
                // keeps the current stacks as they are.
                if (!restoreFromBG && navigation != null)
                {
                    // this might help clear up some RAM....
                    foreach (var p in navigation.NavigationStack)
                    {
                        p.Destroy();
                    }
                    foreach (var p in navigation.ModalStack)
                    {
                        p.Destroy();
                    }

                    await navigation.PopToRootAsync(false);
                    await navigation.PopAsync(false);
                }

                try
                {
                    if (page == null)
                    {
                        // The ID input page only appears when there is no app ID and no usable app
                        // code. The whitespace check also covers the empty case.
                        if (appID == 0 && (string.IsNullOrEmpty(appCode) || string.IsNullOrWhiteSpace(appCode)))
                        {
                            page = GetAppIDInputPage();
                        }
                        else
                        {
                            bool isNewUpdate = false;


                            // if there is network, always get one from the server.. 
                            // if there is no network, we wont jump out of the app until meta data is not locally available
                            // if there is network, but the update cannot be retrieved, we will show the old app only if there is meta data locally. 
                            

                            // no data present or App Upgraded Message received
                            if ((metaData == null) || (isNewUpdate = LocalConfig.Current.FormUpgradeTimestamp > metaData.LastUpdated) || !(metaData.AssetsDownloaded) || !(metaData.NotificationsDownloaded))
                            {
                                // Bundled App Scenario                            
                                if (AppShellConfig.Settings.MetaDataBundled)
                                {
                                    page = await LoadBundledApp();
                                }
                                else
                                {
                                    page = LoadAppFromServer(isNewUpdate);// now loading for any type of update.
                                }
                            }
                            else
                            {
                                bool hasNewUpdate = false;
                                if (Reachability.IsServerReachable())
                                {
                                    try
                                    {
                                        hasNewUpdate = await GetAppUpdateTimestampsFromServer();
                                    }
                                    catch (Exception updateException)
                                    {
                                        if (BraraTor.Data.DO.Utils.DOUtils.CheckErrorForceUpdate(updateException.Message))
                                        {
                                            // A force-update error ends startup without setting a
                                            // main page. Any other error is logged, and the app
                                            // launches with the local metadata.
                                            return;
                                        }
                                        else
                                        {
                                            log.error("Error while getting app update time stamp from server", updateException);
                                        }
                                    }
                                }
                                
                                var autoUpdateEnabled = LocalConfig.Current.AutoUpdateEnabled;

                                if (hasNewUpdate && autoUpdateEnabled)
                                {
                                    if (LocalConfig.Current.PagesUpdated)
                                    {
                                        // Sets a timestamp for forcing page updates when pages
                                        // have changed. The update page is still only shown when
                                        // auto update is turned on.
                                        LocalConfig.Current.ForcePageUpdateTimestamp = DateTime.Now;
                                    }
                                    page = UpdateApp();
                                }
                                else
                                {
                                    page = await LaunchApp(true);
                                }
                            }
                        }
                    }

                    if (page != null) SetMainPage(page);
                }
                catch (Exception)
                {
                    // Rethrows unchanged, so the caller sees the same exception as if there were
                    // no catch.
                    throw;
                }
            }
        }

        /// <summary>
        /// This method returns the Category Page of the Landing Page of the App.
        /// </summary>
        /// <param name="reLogin">if the user needs to relogin</param>
        /// <param name="reloadData">if data should be reloaded</param>
        /// <param name="forceShowCategory">if user wants to show the Category Page without going to the landing page</param>
        /// <returns>awaitable task containing the required page</returns>
        public async Task<Page> LaunchApp(bool reLogin, bool reloadData = false, bool forceShowCategory = false, int navigationPageID = -1)
        {
            using (var _ = InsightsFacade.TrackTime("LaunchApp")) {
                try
                {
                    // try to load last session...
                    if ((!IsLoggedIn(true) && metaData.LoginPage != null) && reLogin)
                    {
                        return await PrepareAndGetPage(metaData.LoginPage.AppPageID, null, null, false, false);
                    }
                    else if (!IsLoggedIn(true))
                    {
                        await LoadUserSessionFromDB(appID);
                    }

                    // The data context gets the metadata and the user before any page is prepared,
                    // so pages built below can read them.
                    dataContext.SetApp(metaData);
                    dataContext.SetLogin(loggedInUser);

                    // WE CAN ONLY CALL THIS WHEN USER IS LOGGED IN, OTHERWISE, WE CAN DUPLICATE LOGIN PAGE.
                    if (reloadData)
                    {
                        return LoadAppBusinessData(true, false, -1);
                    }
                    else
                    {
                        Page page = null;
                        // Landing page comes first, then the given navigation page, then the
                        // category page. A page that resolves to null also falls back to the
                        // category page.
                        if (!forceShowCategory && metaData.App.LandingPageID > 0)
                        {
                            page = await PrepareAndGetPage(metaData.App.LandingPageID, null, null, false, false);
                        }
                        else if (!forceShowCategory && navigationPageID > 0)
                        {
                            page = await PrepareAndGetPage(navigationPageID, null, null, false, false);


                        }
                        return page ?? GetCategoryPage();
                    }

                }
                catch (Exception e)
                {
                    // Any launch failure shows the no-data page instead of throwing. Its events
                    // can reload the current app or load a new one.
                    log.error("Could not launch app", e);

                    NoAppDataPage newPage = new NoAppDataPage();
                    newPage.OnReloadApp += ReloadAppFromServer;
                    newPage.OnNewApp += LoadNewAppFromServer;

                    return newPage;

                }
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

        // **** PAGE APIS **** (THIS ARE REALLY PAGE LOGIC API) ********* //
        public async Task ForceLogout()
        {
            using (var _ = InsightsFacade.TrackTime("SavePendingDOs"))
            {
                try
                {
                    if (Reachability.IsServerReachable())
                    {
                        // Only logs out when the server is reachable, with reset set to false.
                        // Errors are logged as warnings and not passed on.
                        await Logout(reset: false);
                    }
                    else
                    {
                        InsightsFacade.Track("ServerNotReachable");
                    }

                }
                catch (Exception e)
                {
                    log.warn("Error occured while check for Force Logout", e);
                }
            }
        }

			/// <summary>
			/// loads a single page. 
			/// server call will be made if the page is not locally available (in the file db) or if forceUpdate is true
			/// </summary>
			/// <param name="page">Page definition to load</param>
			/// <param name="forceUpdate">Force a call to the server, ignoring the local file cache</param>
			/// <param name="ShowLoader">An delegate function to notify when the server call is made</param>
			/// <returns>BraraTor.Data.DO.PageDO</returns>
		public async Task<PageDO> LoadNAVPage(PageDO page, bool forceUpdate, Action ShowLoader)
        {
				PageDO rPage;

				rPage = null;
				// A page still held by the weak reference is always returned when no force update
				// is asked for, so open pages keep their state.
				if (!forceUpdate && this.pageCache.ContainsKey(page.PageID) && this.pageCache[page.PageID].TryGetTarget(out rPage))
				{
					//12.28.17 - due to the nature of how we handle state, 
					//if we have a page in cache, we MUST return it regardless of update status. 
					//Otherwise, current state is thrown into an inoperable state and the UI will reset as the new page definition replaced
					//variable pointers in the new page object and the old handles are effectively dangling
					return rPage;
				}

				//Cached page was released because StrongReference could not retrieve the page anymore. So, remove from cache.
				if (this.pageCache.ContainsKey(page.PageID))
				{
					// Reached when the weak target was collected or a forced update is asked for.
					// The entry is dropped so a fresh reference can take its place.
					this.pageCache.Remove(page.PageID);
				}

				if (ShowLoader != null) { ShowLoader(); }



				// The local file is only used when it is newer than the broadcast upgrade time.
				// Otherwise, or when forced, the page comes from the server.
				if (!forceUpdate && (page.LocallyAvailable || filedb.PageExists(page)) && page.LastUpdated > BraraTor.Config.LocalConfig.Current.FormUpgradeTimestamp)
				{
					//case 1 : no force update, page is either marked as 'locally available' or file exists in local cache
					//     AND the page in local cache is a newer version than what is known to be broadcasted

					rPage = await filedb.LoadPage(page.AppID, page.PageID);

					// File db is loaded slow for big files. 
					page.LocallyAvailable = true;


					if (page.LastUpdated != rPage.LastUpdated)
					{
						page.LastUpdated = rPage.LastUpdated;
						page.Version = rPage.Version;
						// This second assignment overwrites the one above it, so Version ends up
						// as ServerVersion.
						page.Version = rPage.ServerVersion;

						// Metadata is saved again only when the loaded page's timestamp differs
						// from the metadata entry.
						await filedb.SaveApp(metaData);
					}
					this.pageCache[page.PageID] = new System.WeakReference<PageDO>(rPage);

				}
				else
				{
					if (Reachability.IsConnected())
					{
						try
						{
							rPage = await LoadPageFromServer(page.AppID, page.PageID, (progress, message) => { }, null);
							page.LocallyAvailable = true;

							if (page.LastUpdated != rPage.LastUpdated)
							{
								page.UpdatePropertiesFrom(rPage, true);

								await filedb.SaveApp(metaData);
							}

							this.pageCache[page.PageID] = new System.WeakReference<PageDO>(rPage);
						}
						catch (Exception e)
						{
							log.warn("Error downloading page metadata", e);
							// "throw e" resets the stack trace of the download failure before it
							// reaches the caller.
							throw e;
						}
					}
					else
					{
						// Offline with no usable local copy, the load fails with the page title,
						// stripped of quote marks, in the message.
						throw new BraraTor.Error.NotConnectedException(string.Format(Strings.no_connection_pageload, page.PageTitle.Trim(new char[] { '\'' })));
					}
				}

				return rPage;
		}


        public Page LoadAppBusinessData(bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
        {
            using (InsightsFacade.TrackTime("LoadAppBusinessData"))
            {
                return LoadAppBusinessData(null, allowReLogin, forceShowCategory, navigationPageID);
            }
        }

        public Page LoadAppFromServer(bool forceUpdate = false)
        {
            using (InsightsFacade.TrackTime("LoadAppFromServer"))
            {
                return LoadAppFromServer(null, forceUpdate);
            }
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

        public bool NotificationClicked { get; set; }

        public MiracleApplication App
        {
            get
            {
                if (Xamarin.Forms.Application.Current == null)
                {
                    return new MiracleApplication();
                }
                else
                {
                    return Xamarin.Forms.Application.Current as MiracleApplication;
                }
            }
        }


        public static void InitiazlizeAppCenter()
        {
            AppCenter.Start(AppShellConfig.Settings.AppCenterIOSKey + AppShellConfig.Settings.AppCenterAndroidKey + AppShellConfig.Settings.AppCenterWindowsKey, typeof(Analytics), typeof(Crashes));
        }


        public string GetExternalKey()
        {
            return EKey;
        }

        public string GetInternalKey(bool isSalt)
        {
            if (isSalt == false)
            {
                return IKey;
            }
            else
            {
                return Salt;
            }
        }

        public BraraTor.Data.DO.LoginUserDO LoggedInUser
        {
            get
            {
                return this.loggedInUser;
            }
        }

        public IAppManager AppManager
        {
            get
            {
                return this.manager;
            }
        }

        public int AppID
        {
            get
            {
                return this.appID;
            }
        }

        public bool EntityMetaDataExecuted { get; internal set; }

        private DataContext dataContext = DataContext.GetInstance(false);

        private List<View> handleQueue = new List<View>(20);

        private int ValidationMessageLength = 25;

        private string appCode = "";

        private readonly TimeSpan FATAL_WAIT_TIME = TimeSpan.FromMinutes(10); //10 minutes

        private string SubmissionStatus = SubmissionStatuses.Ready.ToString();

        private TimeSpan MinSyncFrequency = TimeSpan.FromSeconds(10);

        private bool IsFirstTimeLoadingSubmissions = true; //Decide whether it is first time or not

        private Dictionary<int, WeakReference<PageDO>> pageCache = new Dictionary<int, WeakReference<PageDO>>();

        public Queue<String> NotificationsClicked = new Queue<string>();

        private Queue<Func<Task>> handlerQueue = new Queue<Func<Task>>();

        private AppController(IAppManager manager, TaskScheduler uiTaskScheduler)
        {
            this.uiTaskScheduler = uiTaskScheduler;
            this.manager = manager;
            log = Logger.GetInstance(typeof(AppController).ToString());

            uiProcessor = new UIProcessor(uiTaskScheduler);
            uiProcessor.SaveDraftButton += uiProcessor_SaveDraftButton;
            uiProcessor.OnUIAction += HandleControlAction;
            uiProcessor.LoadPage += LoadPageFromFileIfNeeded;
            uiProcessor.PageClosed += uiProcessor_PageClosed;
            uiProcessor.PageDestroyed += uiProcessor_PageDestroyed;
            
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            var platformHelper = Resolver.Resolve<IDeviceInfo>();
            if (platformHelper != null && platformHelper.FormsInitialized)
            {
                Device.BeginInvokeOnMainThread(action);
            }
            else
                action.Invoke();
        }

        async void uiProcessor_SaveDraftButton(object sender, PageEventArgs e)
        {
            var success = await SubmitPendingDOs(null, e.Context.SubmissionDO.EntityID);
        }

        void uiProcessor_PageDestroyed(object sender, PageEventArgs e)
        {
            try
            {
                if (e.Context.SubmissionDO != null && e.Context.SubmissionDO.Editing)
                {
                    e.Context.SubmissionDO.Editing = false;
                }
            }
            catch (Exception ex)
            {
                log.error("Error occured while handling page close event", ex);
            }
        }

        void uiProcessor_PageClosed(object sender, PageEventArgs e)
        {
        }

        public static AppController GetInstance(IAppManager manager, TaskScheduler uiTaskScheduler)
        {
            if (instance == null)
                instance = new AppController(manager, uiTaskScheduler);
            else
            {
                instance.manager = manager;
                instance.uiTaskScheduler = uiTaskScheduler;
            }

            return instance;
        }

        public static AppController GetInstance()
        {
            if (instance == null)
            {
                instance = new AppController(null, null);
            }

            return instance;
        }

        /// <summary>
        /// Perform application initialization. Loads all the stored changes
        /// </summary>
        /// <returns></returns>
        public async Task Initialize(Action<float, string> progressUpdate = null,bool isBackground=false)
        {
            try
            {
                var device = this.manager.Device;

                //Handle dev code->
                string code = device.ConfigFileCode;
                if (!string.IsNullOrWhiteSpace(code))
                {
                    DataContext dbContext = DataContext.GetInstance();
                    dbContext.AppConfigCode = code;
                }

                filedb = manager.FileDatabase;
                metaData = await filedb.GetAppDetailsAsync();

                UpdatePagesStatus(metaData);
                if (metaData != null)
                {
                    HandleMetaDataUpdate();
                    new NotificationsClient(metaData.AppInfo.AppID).SaveUsage();
                }


                appID = metaData != null ? metaData.AppInfo.AppID : -1;

                //Fetch registered user info
                if (appID > 0)
                {
                    await LoadUserSessionFromDB(appID);
                    await ClearPendingSubmission();
                }
                else
                    return;


                if (IsLoggedIn())
                {
                    try
                    {
                        await RegisterDeviceForPush();

                        //Load the metadata for entities
                        if (metaData == null)
                        {
                            metaData = await filedb.ReloadAppMetaDataAsync();
                        }
                        else
                        {
                            await metaData.RefreshAppMetaDataAsync(); //metaData will already be populated in MVC case, so not reloading it (it will execute one call which is an overhead when page fails to load)
                        }

                        //Load all the posted and drafted submissions from mobile db
                        await LoadEntitiesFromDB();

                        if (progressUpdate != null)
                            progressUpdate(0.3f, "Syncing Files");
                        //This will get any new file updates
                        //If there is some error, ignore it, as user might not have internet
                        await filedb.VerifyAndSynchBundledFilesAsync();

                        //Update page statuses
                        UpdatePagesStatus(metaData);

                        await LoadPendingSubmissions();

                        HandleMetaDataUpdate();

                        //Trigger notifications
                        await TriggerAppNotificationsIfAny(appID);
                    }
                    catch(DeviceNotAuthorizedException exception)
                    {

                        await uiProcessor.DisplayAlert(exception.Message, "", 2);
                        return;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        log.error("Authentication failed", e);
                        Logout();
                        var page = GetAppIDInputPage();
                        await uiProcessor.DisplayAlert("Authentication failed. Please login again", "", 2);
                        return;
                    }
                    catch (Exception ex)
                    {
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

        private void UpdatePagesStatus(AppMetaDataDO metaData)
        {
            if (metaData != null && metaData.AppPages != null)
            {
                foreach (AppPageDO appPag in metaData.AppPages)
                {
                    if (appPag.Children != null)
                    {
                        foreach (PageDO pg in appPag.Children)
                        {

                            pg.LocallyAvailable = filedb.PageExists(pg);
                        }
                    }
                }
            }
        }

        public async Task BackgroundServicePing()
        {
            var result = IsLoggedIn();
            log.debug("BackgroundServicePing()");
            log.debug("IsLoggedIn - " + (result?"true":"false"));
        }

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

        public async Task InitMainPage(bool restoreFromBG = false, bool isNavigationReset = false)
        {
            try
            {
                log.debug("InitMainPage: restoreFromBG - " + restoreFromBG + ", isNavigationReset - " + isNavigationReset);
                using (var performance = InsightsFacade.TrackTime("InitMainPage"))
                {
                    var device = this.manager.Device;
                    var platform = Resolver.Resolve<IDeviceInfo>();
                    var navigationPageID = GetIDFromPageItem(NavigationPageItem);
                    
                    if (metaData == null || (restoreFromBG) || isNavigationReset)
                    {
                        string code = device.ConfigFileCode;
                        if (!string.IsNullOrWhiteSpace(code))
                        {
                            DataContext dbContext = DataContext.GetInstance();
                            dbContext.AppConfigCode = code;
                        }
                        var updated = await LaunchApp(IsLoggedIn(), isNavigationReset, navigationPageID: navigationPageID);
                        await uiProcessor.NavigateTo(updated);
                    }
                    else
                    {
                        if (IsLoggedIn(true))
                        {
                            await LaunchApp(false, isNavigationReset, navigationPageID: navigationPageID);
                        }
                        else
                        {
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

        public void PreserveAppState(Object appStateTarget)
        {
            using (var trace = InsightsFacade.TrackTime("PreserveAppState"))
            {
                Dictionary<string, Object> dsc = new Dictionary<string, object>();
                this.manager.PreserveState(appStateTarget, dsc);
            }
        }

        public void RestoreAppState(Object appStateSource)
        {
            using (var trace = InsightsFacade.TrackTime("RestoreAppState"))
            {
                Dictionary<string, Object> dsc = new Dictionary<string, object>();
                this.manager.RestoreState(appStateSource, dsc);
            }
        }

        public void ReloadAppFromServer()
        {
            metaData = null;
            SetMainPage(LoadAppFromServer());
        }

        public async void LoadNewAppFromServer()
        {
            SetMainPage(LoadAppWithAppIDFromServer());
        }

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

        private async Task CheckForceLogout()
        {
            var serviceProcessor = ServiceProcessor.GetInstance();
            var forceLogoutMode = await serviceProcessor.GetForceLogoutModeAsync(loggedInUser);
            if (forceLogoutMode == 2)//2- Force logout
                Logout();
        }

        private void IncrementCount(int entityID, Dictionary<int, int> submissionsByEntity)
        {
            if (submissionsByEntity.ContainsKey(entityID))
            {
                submissionsByEntity[entityID] = submissionsByEntity[entityID] + 1;
            }
            else
            {
                submissionsByEntity.Add(entityID, 1);
            }
        }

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

        private async Task<Page> LoadBundledApp()
        {
            Page launchPage = null;

            try
            {
                var device = this.manager.Device;
                if (metaData == null)
                {
                    launchPage = PageFactory.GetLogoutPage();
                }
            }
            catch (Exception ex)
            {
                log.error("AppController.LoadBundledApp", ex);
            }

            return launchPage;
        }

        private bool IsLoggedIn(bool allowRetained = false)
        {
            return loggedInUser != null && ((loggedInUser.IsLoggedIn && !loggedInUser.IsAnonymous) || (allowRetained && loggedInUser.IsRetained));
        }

        public Page GetAppIDInputPage(IntroPage loadAppPage = null)
        {
            using (var performance = InsightsFacade.TrackTime("GetAppID"))
            {

                var appIDPage = PageFactory.GetAppIDInputPage();
                appIDPage.GotAppID += delegate(string data, GetAppIDPage.actionTypes actionType)
                {
                    var appID = app.Navigation.NavigationStack.LastOrDefault() as GetAppIDPage;
                    if (actionType == GetAppIDPage.actionTypes.UPDATE)
                    { 

                     if (Device.OS == TargetPlatform.Android)
                      { 
                        loadAppPage.ChangeLoaderPage(true);

                       if (loadAppPage.Navigation.NavigationStack.Any(n => n is GetAppIDPage))
                        {
                           loadAppPage.Navigation.PopAsync(false);
                        }
                      }
                        var appProcessor = AppController.GetInstance();

                        appProcessor.appID = int.Parse(data);

                        appProcessor.DevGetAppFromAppIDAsync(appProcessor.appID, false).Forget();
                    }
                    else
                    {

                     loadAppPage.Navigation.PushAsync(loadAppPage);

                                    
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

        private async Task PerformPostLoginTasks(ConnectorSubmitDataSource connectorSubmitDataSource, LoginUserInfo loginInfo)
        {
            loggedInUser = new LoginUserDO();
            loggedInUser.FirstName = loginInfo.FirstName;
            loggedInUser.LastName = loginInfo.LastName;
            loggedInUser.AppID = appID;
            loggedInUser.LastLoginTime = DateTime.Now;
            loggedInUser.Username = loginInfo.UserName;
            loggedInUser.LoginName = connectorSubmitDataSource.LoginName;
            loggedInUser.Password = connectorSubmitDataSource.Password;
            loggedInUser.LoginClientID = connectorSubmitDataSource.ClientID;
            loggedInUser.Token = loginInfo.LoginToken;
            loggedInUser.LoginSrc = SerializeLoginDetails(connectorSubmitDataSource);
            loggedInUser.IsLoggedIn = true;
            loggedInUser.IsRetained = connectorSubmitDataSource.IsPersistent;
            loggedInUser.IsAnonymous = false;
            loggedInUser.LoginTokenExpireTime = loginInfo.LoginTokenExpireTime.Value;

            await PerformPostLoginTasksForSavedUser(new WebViewCredentialsDO());
        }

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

        private string SerializeLoginDetails(ConnectorSubmitDataSource loginDetails)
        {
            return DOUtils.SerializeXML<ConnectorSubmitDataSource>(loginDetails);
        }

        public async Task SetPushNotificationToken(String token)
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
                await dbContext.SetPushNotificationToken(token);
        }

        public async Task RegisterDeviceForPush(bool forceUpdate=false)
        {
            DataContext dbContext = Resolver.Resolve<DataContext>();
            if (dbContext != null)
                    await dbContext.RegisterForPush(forceUpdate||IsLoggedIn(), loggedInUser.AppID, loggedInUser.Username);
        }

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
                await Task.Delay(0);
                return true;
            }
        }

        public async Task CreateSupportTicket(PendingSubmissionDO pendingDO, string loginToken)
        {
            //During upload, set handle sync status


            await pendingDO.CreateSupportTicket(loginToken);
        }

        public async Task NotificationsClickHandler(Dictionary<string, Object> obj, PushDataDO pushData)
        {
            //Execute clicked notifications based after the nav happens, else navigation exception occurs
            if (obj.ContainsKey("notification"))
            {
                //Device comes to foreground
                if (obj.ContainsKey("app_ignored"))
                {
                    if (NotificationsClicked.Count > 0)
                    {
                        //Set the last notification
                        obj["notification"] = NotificationsClicked.Last();
                        //Clear the rest
                        NotificationsClicked.Clear();
                    }
                }

                var option = obj["notification"];
                if(NotificationsClicked.Contains(option.ToString()))
                    NotificationsClicked.Dequeue();//Clear it from the queue to prcoess multiple times

                try
                {
                    var device = this.manager.Device;

                    if (((string)option).Contains("id"))
                    {
                        //if we have id, it is a push notification
                        var pushNotification = new PushNotificationDO((String)option);
                        if (pushNotification.IsSynchronized || metaData != null)
                        {
                            while (!await pushNotification.LoadMetadataFromDevice())
                            {
                                await GetPushNotificationsFromServer();

                                var optionNew = obj["notification"];
                                pushNotification = new PushNotificationDO((String)option);
                            }
                            
                            //Need to be enclosed in try/catch so that, notifications goes through in case of exception
                            try
                            {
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
                        if (!pushData.IsSharePointFileURL)
                            return;

                        AppNotificationInstanceDO notify;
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

                        if (notify == null)
                        {
                            log.info("Sync required. Syncing notifications from serrver");
                            await this.SyncNotifications();
                        }

                        HandeLocalNotification(notify);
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
                            }

                            HandeLocalNotification(notify);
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

        private async void SyncEntities(String syncingEntities)
        {
            string entityToSyncAgainst = syncingEntities.Replace(",", "|");
            var pushNotification = new AppNotificationInstanceDO();

            List<SearchCriterion> criteriaList = new List<SearchCriterion>();
            criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.ENTITY_ID), LowValue = entityToSyncAgainst, FilterOperator = (int)FilterStatementTypes.PIPED_OR });
            criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.TYPE_ID), LowValue = (int)NotificationTypes.Private });

            List<SortCriterion> sortCriterionList = new List<SortCriterion>();
            sortCriterionList.Add(new SortCriterion() { SortField = (int)(AppNotificationInstanceDO.SortFields.TIME_OPTION), SortOrder = (int)SortTypes.ASC });

            var notifications = await pushNotification.QueryCollectionAsync(criteriaList, sortCriterionList) as ObservableCollection<AppNotificationInstanceDO>;
            foreach (AppNotificationInstanceDO notification in notifications)
            {
                await HandeLocalNotification(notification);
            }
        }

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

                if (notificationData == null)
                {
                    continue;
                }
                else
                {
                    futureNotificationInstance.AppNotificationData = notificationData;
                }
                
                //Raise notifications if end time is greated than current date
                if (futureNotificationInstance.Schedule.EndTime.Ticks > DateTime.UtcNow.Ticks)
                    Resolver.Resolve<IPushNotification>().Schedule(futureNotificationInstance);

            }
        }

        public async Task SyncNotifications()
        {
            var device = this.manager.Device;
            //First time in the background it hangs, Sharepoint call hangs
            if (device.CheckInternetAccess())
            {
                var pushNotification = new AppNotificationInstanceDO();

                //Next fetch incremental notifications
                var lastNotification = pushNotification.GetLastNotificationTime(this.appID);

                List<SearchCriterion> criteriaList = new List<SearchCriterion>();

                //Search criterian has been change its template to MVC controller tastes
                if (lastNotification.Ticks > 0)
                    criteriaList.Add(new SearchCriterion() { FilterField = (int)(AppNotificationInstanceDO.FilterFields.MODIFIED), LowValue = lastNotification.ToString("s")});

                List<SortCriterion> sortCriterionList = new List<SortCriterion>();
                sortCriterionList.Add(new SortCriterion() { SortField = (int)(AppNotificationInstanceDO.SortFields.TIME_OPTION), SortOrder = (int)SortTypes.ASC });

                //dont know why but QueryCollectionAsync results in executing two seprate requests and query criteria was not been set
                var notifications = await filedb.getAppNotifications(device.CurrentLoggedInUser(), criteriaList, sortCriterionList);

                var idsToDownload = new List<int>();
                var isChanged = false;
                foreach (AppNotificationInstanceDO notification in notifications)
                {
                    //id = MessageID in the current context and MessageText = MessageText in the current context. MessageText is binary data
                    var messageID = notification.MessageID;
                    var addToDB = false;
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
                        DataContext.GetInstance().AddNotification(notification);
                        isChanged = true;
                    }
                }

                if (idsToDownload.Count > 0)
                {
                    try
                    {
                        var criteria = new List<SearchCriterion>();
                        criteria.Add(new SearchCriterion() { FilterField = (int)(AppNotificationDataDO.FilterFields.CLIENT_ID), FilterOperator = (int)FilterOperators.EQUAL, LowValue = pushNotification.GenerateExpressionByPipe((int)AppNotificationDataDO.FilterFields.APP_NOTIFICATION_DATA_ID, idsToDownload, new List<string>() { "=" }, (int)LogicalOperators.OR) });
                        var ntfDataCollection = (ObservableCollection<AppNotificationDataDO>)await new AppNotificationDataDO().QueryCollectionAsync(criteria);
                        foreach (var ntfData in ntfDataCollection)
                        {
                            await ntfData.AddDOAsync();

                            //Set MessageID of Notifications
                            foreach (AppNotificationInstanceDO notification in notifications)
                            {
                                if (notification.AppNotificationDataID == null)
                                {
                                    log.error("SyncNotifications Error $=> -> -> ->", new Exception(notification.NotificationID + " => does not have notification data"));
                                    continue;
                                }
                                if (ntfData.ID == notification.AppNotificationDataID)
                                {
                                    notification.MessageID = ntfData.ID;
                                    DataContext.GetInstance().AddNotification(notification);

                                    if (notification.MessageTypeID == (int)NotificationMessageTypes.Message && ntfData.AttachmentID != null)
                                    {
                                        PushDataDO messageData = new PushDataDO(ntfData.AttachmentBinary);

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
                        log.error("Error pulling notification data", ex);
                    }
                    
                }

                if(isChanged)
                    new NotificationsClient(this.appID).SaveUsage();

            }

            await RaiseLocalNotifications();
        }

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

		static bool initializing = false;
		static bool backgroundServiceRunning = false;
		static object backgroundServiceRunningObject = backgroundServiceRunning;

		#region private fields

		private bool navigating;
		private bool isExceptionRaiseForceLogout = false;
		private AppEntityDO saveEntityDO;
		private AppEntityDO deleteEntityDO;

		private UIProcessor uiProcessor;

		public INavigation navigation;

		public EventHandler OnProgressUpdate;
		public EventHandler InitializeProgressBar;
		const int MAX_PARALLEL_DOWNLOADS = 12;
		#endregion

		#region public properties
		public bool isForceUpdatePageOpen = false;

		private static AppController instance;
		private IAppManager manager;
		private ObneTix db;
		private MiracleFileDatabase filedb;
		private AppMetaDataDO metaData;
		private AppMetaDataDO bkpMeta;
		private LoginUserDO loggedInUser;

		private TaskScheduler uiTaskScheduler;

		private Logger log;

		private bool initialized = false;

		private int appID = -1;

		private const string DOCUMENT_NAME = "Document_{0}_{1}.{2}";
		public const int MAX_FATAL_RETRIES = 3;

		#endregion

		bool submittingData = false;

		private const string EKey = "\u0019.\u0012W*04/k\u000E6d ŷ\u0005';}e#.>/#s\0(\u0003;a#62n=:$#\u0008;\u0011Qq,[\u001E*c([\u0006\u0010*-Ŭ\u0014UV\u0006B(0&AE)9)W<++\u001B!\u0001W\u0019>P!\u000E7Vz\0F⁉Ť\u000CxH;\u000B*\u0012(U08<cW#:U\u0011\u0016\u0011\u001E<,&\u000CQL#RG8& \u0019,/&qIU";
		private const string Salt = "";
		private const string IKey = "";

        bool notificationClicked = false;

		public const bool TEST_MODE = false;

		public WebViewCredentialsDO GetHTTPAuthCredentials(string url = null)
		{
			if (this.loggedInUser != null) {
				return Task.Run<WebViewCredentialsDO> (async () => {        
					return await WebViewCredentialsDO.GetHttpAuthCredential (url);
				}).Result;
			} else {
				return null;
			}
		}
	}
}
