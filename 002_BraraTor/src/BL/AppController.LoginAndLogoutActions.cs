/*
 * Handles the login and logout actions that pages trigger. LogIn shows a loader and rebuilds
 * submit data from the page controls. If the server is reachable, it logs in through the service
 * client and refreshes the server token. If not, it checks the typed user name and password
 * against stored HTTP auth credentials and reloads the user from the local database. After either
 * path it loads metadata and shows the post-login page. On failure it hides the loader, can delete
 * the matching stored credentials, and rethrows. Logout relaunches the app through SetMainPage,
 * which stores the root's navigation and raises the progress bar event.
 */
using System;
using System.Threading.Tasks;

using Toasts.Forms.Plugin.Abstractions;

using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using NavigationPage = Xamarin.Forms.NavigationPage;
using BraraTor.UI.Pages;
using CategoryPage = BraraTor.UI.Pages.CategoryPage;

using BraraTor;
using BraraTor.Data;
using BraraTor.UI;
using BraraTor.Data.Bindings;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.Error;
using XLabs.Ioc;
using BraraTor.Localization;
using BraraTor.Data.DO;
using BraraTor.Logging;

namespace BraraTor.BL
{
	public partial class AppController
	{
        #region PRIVATE METHODS
        /// <summary>
        /// Shows a loader, calls SaveOrSubmitDataAction with true then false, and shows a success
        /// toast. The loader is hidden in finally, so a failed save still dismisses it.
        /// </summary>
        private async Task PrepareDefaultActionAsync(ActionArgs args,
                                                     TriggerDO trigger,
                                                     PageContext context)
        {
            try
            {
                var dialogs = Resolver.Resolve<IDialogs>();

                dialogs.ShowLoader("Please Wait", "Saving Draft", -1);

                await SaveOrSubmitDataAction(args, trigger, context, true, false);

                UIUtils.ShowToast("Saved", "Draft saved Successfully",
                                  ToastNotificationType.Success, 1500);

                // Reached only when the save and the toast did not throw, so a failed save leaves
                // the page marked as modified.
                context.PageModified = false;
            }
            finally
            {
                Resolver.Resolve<IDialogs>().HideLoader();
            }
        }
        #endregion PRIVATE METHODS

        #region PUBLIC METHODS
        /// <summary>
        /// Returns true on success. Every failure reaches the caller as a rethrown exception, so it
        /// never returns false.
        /// </summary>
        public async Task<bool> LogIn(ActionArgs actionArgs,
                                      TriggerDO trigger,
                                      PageContext context)
        {
            IDialogs dialogs = Resolver.Resolve<IDialogs>();
            // Set to false only on the offline branch. This makes the catch block skip credential
            // deletion for offline attempts. Failures before the reachability check or on the
            // online path leave it true.
            bool isPushTokenDeviceRegistered = true;

            try
            {
                // Trigger parameters override the loader title and message. The literal and
                // localized strings are the defaults.
                string dialogTitle = trigger.GetParam<string>("LoaderTitle",
                                                              "Log In");

                string dialogMessage = trigger.GetParam<string>("LoaderMessage",
                                                                Strings.loader_submitlogin);

                dialogs.ShowLoader(dialogTitle, dialogMessage, -1);

                // Built only to reuse its data-source rebuild over the page's controls, so most
                // constructor arguments are null.
                PendingSubmissionDO pending = new PendingSubmissionDO(null, 
                                                                      null, 
                                                                      context,
                                                                      actionArgs.Control,
                                                                      actionArgs.Action,
                                                                      trigger,
                                                                      null,
                                                                      null,
                                                                      context.Controls,
                                                                      null);

                var dataSource = await pending.ReBuildSubmitDataSource(false, true);

                if (Transport.Reachability.IsServerReachable())
                {
                    var userInfo = await GetServiceClient().LoginAsync(dataSource);

                    await UpdateServerToken(true);
                }
                else
                {
                    isPushTokenDeviceRegistered = false;

                    string savedUserName;
                    string savedPassword;

                    // Offline path: the typed values come from controls tagged "userid" and
                    // "password".
                    GetUserNameAndPasswordByTag(context, 
                                                out savedUserName, 
                                                out savedPassword);

                    if(!string.IsNullOrEmpty(savedUserName) && 
                       !string.IsNullOrEmpty(savedPassword))
                    {
                        WebViewCredentialsDO cred =
                            GetHTTPAuthCredentialsByUserName(savedUserName);

                        // The stored user name is compared with the lowercased typed name, and the
                        // password is compared exactly. For example, typing "Alice" matches a
                        // stored "alice". The lookup returns null when loggedInUser is null, so in
                        // that case offline login throws.
                        if(cred != null &&
                           cred.UserName == savedUserName.ToLower() &&
                           cred.Password == savedPassword)
                        {
                            // Reloads the stored user, marks it logged in with the current time,
                            // and saves it back, so later code sees an active session.
                            loggedInUser = await db.LoadExistingUser(appID, cred.UserID);
                            loggedInUser.IsLoggedIn = true;
                            loggedInUser.LastLoginTime = DateTime.Now;
                            await db.SaveUser(loggedInUser);
                        }
                        else
                        {
                            throw new NotConnectedException(
                                "You must be connected to the internet in order to log in");
                        }
                    }
                    else
                    {
                        throw new NotConnectedException(
                                "You must be connected to the internet in order to log in");
                    }
                }

                // Both the online and offline paths continue here once a user is in place.
                await PopulateMetaData(trigger, context);
                await ShowAppLoginAfterLogoutAction(actionArgs, trigger, context);
            }
            catch(Exception)
            {
                // HideLoader is queued to the UI thread because the catch may not be running on
                // it.
                Device.BeginInvokeOnMainThread(() =>
                                               { 
                                                   dialogs.HideLoader(); 
                                               });

                // Removes stored credentials that match what was typed, so a failed login does not
                // leave them usable for a later offline login.
                if(isPushTokenDeviceRegistered)
                {
                    string savedUserName;
                    string savedPassword;

                    GetUserNameAndPasswordByTag(context,
                                                out savedUserName,
                                                out savedPassword);

                    if(!string.IsNullOrEmpty(savedUserName) &&
                       !string.IsNullOrEmpty(savedPassword))
                    {
                        WebViewCredentialsDO cred = 
                            GetHTTPAuthCredentialsByUserName(savedUserName);

                        if(cred != null && 
                           cred.UserName == savedUserName.ToLower() &&
                           cred.Password == savedPassword)
                        {
                            // Runs the deletion on the thread pool and waits for it, so the
                            // credentials are gone before the exception propagates.
                            Task.Run(async () =>
                                 {
                                     await db.DeleteHTTPAuthCredentials(cred);
                                 }).Wait();
                        }
                    }
                }

                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Shows a loader and awaits Logout(false). It then hides the loader and launches the app
        /// at the trigger's target page on the UI thread. The async lambda is queued, not awaited,
        /// so this task completes before the new page is set.
        /// </summary>
        private async Task PerformLogoutAction(TriggerDO trigger,
                                               PageContext context)
        {
            IDialogs dialogs = Resolver.Resolve<IDialogs>();
            var dialogTitle = trigger.GetParam<string>("LoaderTitle",
                                                        Strings.loader_logoutwait_title);
            var dialogMessage = trigger.GetParam<string>("LoaderMessage", 
                                                        Strings.loader_logoutwait_msg);

            dialogs.ShowLoader(dialogTitle, dialogMessage, -1);

            await Logout(false);

            Device.BeginInvokeOnMainThread(async () =>
            {
                dialogs.HideLoader();

                SetMainPage(await LaunchApp(true, false, false, trigger.TargetPage));
            });
        }
        #endregion PUBLIC METHODS

        private void InitializeAppProgressBar()
        {
            // Raises InitializeProgressBar with this as sender and null args. The null check skips
            // the call when there are no subscribers.
            if (InitializeProgressBar != null)
            {
                InitializeProgressBar(this, null);
            }
        }

        /// <summary>
        /// Replaces the app's root page, timed under "ShowPage". The navigation field is kept only
        /// for a NavigationPage root and cleared for any other page type.
        /// </summary>
        private void SetMainPage(Page page)
        {
            using (InsightsFacade.TrackTime("ShowPage"))
            {
                if (page is NavigationPage)
                {
                    navigation = page.Navigation;
                }
                else
                {
                    navigation = null;
                }

                App.SetMainPage(page);

                // Raised after the new root is set, so subscribers see the new page.
                InitializeAppProgressBar();
            }
        }

        /// <summary>
        /// Gets the client
        /// </summary>
        private ServiceClientProxy GetServiceClient()
        {
            // The factory receives PerformPostLoginTasks as a callback.
            var client = ServiceClientFactory.getClient(this.PerformPostLoginTasks);

            return client;
        }

		/// <summary>
		/// Returns null without a lookup whenever loggedInUser is null. Otherwise it blocks on the
		/// async lookup via Task.Run(...).Result.
		/// </summary>
		public WebViewCredentialsDO GetHTTPAuthCredentialsByUserName(string userName = null)
		{
			if (this.loggedInUser != null) {
				return Task.Run<WebViewCredentialsDO> (async () => {        
					return await WebViewCredentialsDO.GetHttpAuthCredentialByUserName(userName);
				}).Result;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Scans every control definition. For each one tagged "userid" or "password" whose live
		/// control is a MiracleEntry, it takes the entry's Text. If no control matches, both values
		/// stay empty. If several match, the last one visited wins.
		/// </summary>
		static void GetUserNameAndPasswordByTag(PageContext context, out string username, out string password){
			username = string.Empty;
			password = string.Empty;

			foreach (ControlDO controlDO in context.ControlDOs.Values) {
				if(!string.IsNullOrEmpty(controlDO.Tag)){
					if (controlDO.Tag == "userid") {
						if (context.Controls [controlDO.Identifier] is MiracleEntry) {
							username = (context.Controls [controlDO.Identifier] as MiracleEntry).Text;
						}
					}
					if (controlDO.Tag == "password") {
						if (context.Controls [controlDO.Identifier] is MiracleEntry) {
							password = (context.Controls [controlDO.Identifier] as MiracleEntry).Text;
						}
					}
				}
			}
		}
    }
}
