/*
 * Handles account calls to the server (profile update, registration, password change, forgotten
 * password) and fills in app data after login. PopulateMetaData reads credentials from tagged page
 * controls and saves them for basic auth. It then loads app settings, pending submissions, stored
 * entities, notifications and, when the server can be reached, tasks, hiding the loader when it
 * finishes. Each REST_ method checks reachability, rebuilds a submit payload from the page through
 * a PendingSubmissionDO, and shows a loader whose text comes from trigger parameters. It calls the
 * service proxy and hides the loader on the main thread in a finally block, so the loader is
 * cleared on success and on error.
 */
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using SQLite.Net;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

using BraraTor.Data.DO.Utils;

using System.Net.Http;
using BraraTor.Error;

using XLabs.Ioc;
using XLabs.Serialization;
using Xamarin.Forms;
using System.Net.NetworkInformation;

using Miracle.Expressions;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// The credential and settings block runs only when metaData is set, but entity loading,
        /// notification instances and task loading run in every case.
        /// </summary>
        public async Task PopulateMetaData(TriggerDO trigger, PageContext context)
        {
            var dialogs = Resolver.Resolve<IDialogs>();

            if (metaData != null)
            {
                #region Check and save REST API Credentials in case first REST call needs it... basic auth
                // Credentials are saved only when both values are non-empty. If several controls
                // carry the same tag, the last one visited wins.
                string userId = string.Empty, password = string.Empty;
                foreach (ControlDO cdo in context.ControlDOs.Values)
                {
                    if (!string.IsNullOrEmpty(cdo.Tag))
                    {
                        if (cdo.Tag == "userid")
                        {
                            // Tagged controls that are not MiracleEntry instances are skipped, so
                            // their value never becomes a credential.
                            if (context.Controls[cdo.Identifier] is MiracleEntry)
                                userId = (context.Controls[cdo.Identifier] as MiracleEntry).Text;
                        }
                        else if (cdo.Tag == "password")
                        {
                            if (context.Controls[cdo.Identifier] is MiracleEntry)
                                password = (context.Controls[cdo.Identifier] as MiracleEntry).Text;

                        }
                    }
                }
                if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(password))
                {
                    // Awaited before any settings or server work, so the first REST call that
                    // needs basic auth can find the stored credentials.
                    await SaveHTTPAuthCredentials(userId, password);
                }
                #endregion

                if (metaData.AppSettings != null)
                {
                    foreach (AppSettingDO appSetting in metaData.AppSettings)
                    {
                        // Each setting's data is loaded for the logged-in user, using the settings
                        // data and settings already held in the data context. It is then mirrored
                        // into the shared AppSettingsData by Key, so a duplicate key overwrites
                        // the earlier entry.
                        appSetting.Data = await db.LoadAppSettingsData(this.loggedInUser, appSetting, dataContext.AppSettingsData, dataContext.Settings);
                        DataContext.Current.AppSettingsData[appSetting.Key] = appSetting.Data;
                    }
                }
                // With ConfigureAwait(false) the rest of this method may resume off the UI thread,
                // which is why the loader is later hidden through BeginInvokeOnMainThread.
                await LoadPendingSubmissions().ConfigureAwait(false);
            }


            var dataFetched = await LoadEntitiesFromDB();

            // A false result ends the method early, but the loader is still hidden first.
            if (!dataFetched)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    dialogs.HideLoader();
                });

                return;
            }

            // This reads metaData.AppID, so app notifications are triggered only when metaData is
            // set, like the guarded block above.
            if (metaData != null)
                await TriggerAppNotificationsIfAny(metaData.AppID);
            // Uses the appID field rather than metaData, so it runs even when metaData is null.
            await LoadAppNotificationInstances(appID, true);

            try
            {
                // Server tasks are fetched only when reachable. A failure is logged and not
                // rethrown, so the loader is still hidden below.
                if (Reachability.IsServerReachable())
                {                    
                    await LoadTasksFromServer("MyTasksPage");
                }
            }
            catch (Exception ex)
            {
                log.log(Logger.LogLevel.ERROR, "Unable to load tasks", ex);
                // When CheckErrorForceUpdate recognizes the error message, the method returns here
                // instead of reaching the HideLoader call below.
                if (BraraTor.Data.DO.Utils.DOUtils.CheckErrorForceUpdate(ex.Message))
                    return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                dialogs.HideLoader();
            });
        }

        /// <summary>
        /// Returns the server's LoginUserInfo after copying its first and last name into the
        /// logged-in user. Throws NotConnectedException when the server cannot be reached.
        /// </summary>
        public async Task<LoginUserInfo> REST_UpdateProfile(TriggerDO trigger, PageContext context, ActionArgs actionArgs)
        {
            if (Reachability.IsServerReachable())
            {
                var dialogs = Resolver.Resolve<IDialogs>();
                try
                {
                    // Trigger parameters override the loader text; the literals are the defaults.
                    string title = trigger.GetParam<string>("LoaderTitle", "Working...");
                    string subtitle = trigger.GetParam<string>("LoaderMessage", "Updating Profile");
                    dialogs.ShowLoader(title, subtitle);

                    // The submission object is used here to rebuild the submit payload from the
                    // current page's controls.
                    PendingSubmissionDO pending = new PendingSubmissionDO(null, null, context,
                     actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, null);
                    var cmdSubmitData = await pending.ReBuildSubmitDataSource();

                    var result = await GetServiceClient().UpdateProfileAsync(this.LoggedInUser, cmdSubmitData);
                    // The in-memory user is updated first, then saved to the database, then handed
                    // to the data context, so the context sees the persisted names.
                    loggedInUser.FirstName = result.FirstName;
                    loggedInUser.LastName = result.LastName;
                    await db.SaveUser(loggedInUser);
                    dataContext.SetLogin(loggedInUser);

                    return result;
                }
                catch (Exception)
                {
                    // Rethrows with the original stack; the finally block still hides the loader.
                    throw;
                }
                finally
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            else
            {
                throw new NotConnectedException("You must be connected to the internet in order to update your profile");
            }
        }
       

        /// <summary>
        /// Sends the page's registration data and returns the server result. Status 0 also leads to
        /// the login page.
        /// </summary>
        public async Task<ConnectorRegistrationResult> REST_Register(PageContext context, ActionArgs actionArgs, TriggerDO trigger)
        {
            if (Reachability.IsServerReachable())
            {
                var dialogs = Resolver.Resolve<IDialogs>();
                try
                {
                    PendingSubmissionDO pending = new PendingSubmissionDO(null, null, context,
                        actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, null);
                    var cmdSubmitData = await pending.ReBuildSubmitDataSource();

                    // The payload and proxy are prepared before the loader appears, so the loader
                    // covers only the network call.
                    Transport.ServiceClientProxy proxy = this.GetServiceClient();

                    string title = trigger.GetParam<string>("LoaderTitle", "Registering");
                    string subtitle = trigger.GetParam<string>("LoaderMessage", Strings.loader_register);
                    dialogs.ShowLoader(title, subtitle);

                    BraraTor.MMPServiceClient.ConnectorRegistrationResult result = await proxy.RegisterUserAsync(cmdSubmitData);


                    // Only status 0 counts as success. Any other status is returned to the caller
                    // without navigating.
                    if (result.status == 0)
                    {
                        // registration successful, log in and proceed to main page
                        await this.ShowAppLoginAfterLogoutAction(actionArgs, trigger, context);
                    }

                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            else
            {
                // internet connectivity issues
                throw new NotConnectedException("You must be connected to the internet in order to register");
            }
        }

        /// <summary>
        /// Returns the boolean the proxy reports for the password change.
        /// </summary>
        public async Task<bool> REST_ChangePassword(PageContext context, ActionArgs actionArgs, TriggerDO trigger)
        {
            if (Reachability.IsServerReachable())
            {
                var dialogs = Resolver.Resolve<IDialogs>();
                try
                {
                    PendingSubmissionDO pending = new PendingSubmissionDO(null, null, context,
                        actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, null);
                    var cmdSubmitData = await pending.ReBuildSubmitDataSource();

                    Transport.ServiceClientProxy proxy = this.GetServiceClient();

                    string title = trigger.GetParam<string>("LoaderTitle", "Working...");
                    string subtitle = trigger.GetParam<string>("LoaderMessage", Strings.loader_changepassword);
                    dialogs.ShowLoader(title, subtitle);

                    // Sends the logged-in user's token, or an empty string when no user is logged
                    // in.
                    var change = await proxy.ChangePasswordAsync(cmdSubmitData, loggedInUser != null ? loggedInUser.Token : "");
                    return change;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            else
            {
                // internet connectivity issues
                throw new NotConnectedException("You must be connected to the internet in order to change your password");
            }
        }

        /// <summary>
        /// Requests a password reset email and returns the server result. Status 0 goes back to the
        /// login page.
        /// </summary>
        public async Task<ConnectorForgotPasswordResult> REST_ForgotPassword(PageContext context, ActionArgs actionArgs, TriggerDO trigger)
        {
            ConnectorForgotPasswordResult result = null;

            if (Reachability.IsServerReachable())
            {
                var dialogs = Resolver.Resolve<IDialogs>();

                try
                {

                    // Unlike the other calls, the controls argument is null here rather than
                    // context.Controls.
                    PendingSubmissionDO pending = new PendingSubmissionDO(null, null, context,
                        actionArgs.Control, actionArgs.Action, trigger, null, null, null, null);
                    var cmdSubmitData = await pending.ReBuildSubmitDataSource();

                    Transport.ServiceClientProxy proxy = this.GetServiceClient();

                    string title = trigger.GetParam<string>("LoaderTitle", "Sending Password");
                    string subtitle = trigger.GetParam<string>("LoaderMessage", Strings.loader_forgotpassword);
                    dialogs.ShowLoader(title, subtitle);

                    result = await proxy.ForgotPasswordAsync(cmdSubmitData);


                    if (result.status == 0)
                    {
                        await this.ShowAppLoginAfterLogoutAction(actionArgs, trigger, context);
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            else
            {
                // internet connectivity issues
                throw new NotConnectedException("You must be connected to the internet in order to receive password change emails");
            }
        }


		/// <summary>
		/// Stores the credentials on a thread-pool task. Any exception is logged and swallowed, so
		/// callers never see a failure. The url is optional and passed through as null when
		/// omitted.
		/// </summary>
		public async Task SaveHTTPAuthCredentials(string username, string password, string url = null)
		{
			await Task.Run (async () => {
				// with this the login page will be created with old password
				try {
					// Awaited inside the task so that an error is caught by this handler.
					await WebViewCredentialsDO.AddHttpAuthCredentialInfo(username, password, url);
				} catch (Exception e) {
					log.error ("SaveHTTPAuthCredentials:" + e.Message);
				}
			});
		}
    }
}
