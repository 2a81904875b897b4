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
using BraraTor.Data.DO.Enums;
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
		public async Task InitMainPage(bool restoreFromBG = false, bool isNavigationReset = false)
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
                                        hasNewUpdate = await CheckAppUpdateOnServer();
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
                // Its page becomes the main page, so it is built as one, not for the stack shown
                // now (a navigation page's root comes wrapped in its navigation page).
                navigation = null;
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
		public async Task<PageDO> LoadNAVPage(PageDO page, Action ShowLoader, bool forceUpdate)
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
                var appLoad = PageFactory.GetAppLoadingPage();
                LoadAppBusinessData(appLoad, allowReLogin, forceShowCategory, navigationPageID);
                return appLoad;
            }
        }

        public Page LoadAppFromServer(bool forceUpdate = false)
        {
            using (InsightsFacade.TrackTime("LoadAppFromServer"))
            {
                var appIntro = PageFactory.GetAppIntroPage();
                LoadAppFromServer(appIntro, forceUpdate);
                return appIntro;
            }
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
            uiProcessor.LoadPage += LoadNAVPage;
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
                // The destroyed page's controls let go of their definitions' data (ControlDO.OnDestroy),
                // so its next visit loads the definition again rather than taking it from pageCache.
                if (e.Context.PageDO != null)
                    pageCache.Remove(e.Context.PageDO.PageID);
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
            if (result)
                await PerformBackgroundWork();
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
            SetMainPage(GetAppIDInputPage());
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

        /// <summary>
        /// The app code typed in is loaded from the server behind the intro page.
        /// </summary>
        public Page GetAppIDInputPage(IntroPage loadAppPage = null)
        {
            var appIDPage = PageFactory.GetAppIDInputPage();
            appIDPage.GotAppID += (data, actionType) =>
            {
                if (actionType != GetAppIDPage.actionTypes.UPDATE)
                    return;
                appCode = LocalConfig.Current.appCode = data;
                loadAppPage = loadAppPage ?? PageFactory.GetAppIntroPage();
                SetMainPage(loadAppPage);
                LoadAppFromServer(loadAppPage, true);
            };
            return appIDPage;
        }

        /// <summary>
        /// Puts the stored data of every entity into the data context; false while the entity
        /// data has not been downloaded yet, or, for a logged-in user, while an entity that needs
        /// a login holds no rows or an entity syncs at each login.
        /// </summary>
        private async Task<bool> LoadEntitiesFromDB()
        {
            if (metaData == null || metaData.AppEntities == null)
                return false;
            foreach (var entity in metaData.AppEntities)
            {
                entity.Data = await db.LoadEntityData(loggedInUser, entity);
                await LoadEntityToContext(entity);
            }
            return metaData.EntitiesDownloaded && !(IsLoggedIn(false) && metaData.AppEntities.Any(e => e.SyncAtLogin || e.RequiresLogin && (e.Data == null || e.Data.Count == 0)));
        }

        public async Task SetPushNotificationToken(String token)
        {
            await UpdatePushToken(token);
            await UpdateServerToken(false);
        }

        /// <summary>
        /// The app's notifications (getAppNotifications), kept for TriggerAppNotificationsIfAny, and
        /// the push messages.
        /// </summary>
        public async Task GetPushNotificationsFromServer()
        {
            try
            {
                var notifications = await GetServiceClient().GetAppNotificationsAsync(loggedInUser, new getAppNotificationsRequest(appID, loggedInUser != null ? loggedInUser.Token : "", DateTime.MinValue));
                foreach (var notification in notifications ?? new List<Notification>())
                    await db.SaveAppNotification(new AppNotificationDataDO(notification));
            }
            catch (Exception ex)
            {
                log.warn("Error occured while getting app notifications", ex);
            }
            await GetPushNotificationQueue(appID);
        }

        /// <summary>
        /// A tapped row of the notification list: push notifications open as pushed, the app's own
        /// run their action.
        /// </summary>
        private async void HandleNotificationClick(AppNotificationInstanceDO notification, Page page)
        {
            if (notification.IsPushNotification)
                await HandlePushNotificationClick(await db.LoadPushNotification(appID, notification.NotificationID), page);
            else
                await HandeLocalNotification(notification);
        }

        private bool IsLoggedIn(bool allowRetained = false)
        {
            return loggedInUser != null && ((loggedInUser.IsLoggedIn && !loggedInUser.IsAnonymous) || (allowRetained && loggedInUser.IsRetained));
        }

        private string SerializeLoginDetails(ConnectorSubmitDataSource loginDetails)
        {
            return DOUtils.SerializeXML<ConnectorSubmitDataSource>(loginDetails);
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
		private AppDatabase db;
		private MiracleFileDatabase filedb;
		private AppMetaDataDO metaData;
		private AppMetaDataDO bkpMeta;
		private LoginUserDO loggedInUser;

		private TaskScheduler uiTaskScheduler;

		private Logger log;

		private bool initialized = false;

		private int appID;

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

        private async Task PerformPostLoginTasks(ConnectorSubmitDataSource connectorSubmitDataSource, LoginUserInfo loginInfo)
        {
            loggedInUser = new LoginUserDO();
            loggedInUser.FirstName = loginInfo.FirstName;
            loggedInUser.LastName = loginInfo.LastName;
            loggedInUser.AppID = appID.ToString();
            loggedInUser.LastLoginTime = DateTime.Now;
            loggedInUser.Username = loginInfo.UserName;
            loggedInUser.LoginID = loginInfo.UserName;
            loggedInUser.LoginName = connectorSubmitDataSource.LoginName;
            loggedInUser.Password = connectorSubmitDataSource.Password;
            loggedInUser.LoginClientID = connectorSubmitDataSource.ClientID;
            loggedInUser.Token = loginInfo.LoginToken;
            loggedInUser.LoginSrc = SerializeLoginDetails(connectorSubmitDataSource);
            loggedInUser.IsLoggedIn = true;
            loggedInUser.IsRetained = connectorSubmitDataSource.IsPersistent;
            loggedInUser.IsAnonymous = false;
            loggedInUser.LoginTokenExpireTime = loginInfo.LoginTokenExpireTime.Value;
            loggedInUser.Roles = loginInfo.roles?.Select(role => new UserRoleDO(role, loggedInUser.AppID, loggedInUser.LoginID)).ToList();

            await db.SaveUser(loggedInUser);
        }
	}
}
