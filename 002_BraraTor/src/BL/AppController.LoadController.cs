using System;
using System.Collections.Generic;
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
using BraraTor.Data.DBAccess;
using BraraTor.UI.Controls;

using BraraTor.Transport;
using BraraTor.Data.DTO;
using BraraTor.Localization;
using BraraTor.UI.Utils;
using StageConstants = BraraTor.Localization.Localization.LocalizationCode;
using FormConstants = BraraTor.Data.DO.PageDO.FormControlIDs;
using BraraTor.Data.DO.Expressions;

using BraraTor.Components.Security;
using BraraTor.Transport.Messages;
using BraraTor.Logging;
using Miracle_MS;

namespace BraraTor.BL
{
	/// <summary>
	/// This is the partial Load part of the AppController
	/// </summary>
	public partial class AppController : IDisposable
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

	}
}
