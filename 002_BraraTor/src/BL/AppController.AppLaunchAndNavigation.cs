/*
 * Loads an app's metadata from the server on a background task and passes the outcome to a failure
 * or a success handler. The IntroPage overload wires those handlers to a retry or change-app
 * prompt, or to a login screen that launches the app. The worker turns each known exception into a
 * localized message, and a continuation then picks failure or success from that message and from
 * the shared metaData field. The other parts push pages or replace the main page, log out after
 * deactivating the server token, and drain queued handlers.
 */
using Microsoft.AppCenter.Crashes;
using Miracle.Collections;
using Microsoft.AppCenter.Analytics;
using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using Action = System.Action;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PM = Plugin.Permissions;
using PMA = Plugin.Permissions.Abstractions;
using MC = Toasts.Forms.Plugin.Abstractions;


namespace BraraTor.BL
{
	// partial class having methods to launch specified app
	public partial class AppController
	{
		public Task LoadAppFromServer(IntroPage appIntro, bool forceLoad = true)
		{
			return LoadAppFromServer(appIntro.updateProgress, (errorMessage) =>
			{
				Action retry = null;
				Action changeApp = null;
				string shellAppId = AppShellConfig.Settings.Id;
				string shellAppCode = AppShellConfig.Settings.Code;

				// Retry is withheld only for an invalid app code when the shell config sets
				// neither id nor code. For example, invalid_app_code with both shell values empty
				// gives no retry, only change-app.
				if (errorMessage != Localization.Strings.invalid_app_code || !string.IsNullOrEmpty(shellAppId) || !string.IsNullOrEmpty(shellAppCode))
				{
					retry = () =>
					{
						// The reload is not forced, so cached metadata that is fully downloaded is
						// reused. With no local id or code, the action does nothing.
						if (LocalConfig.Current.appId != null || LocalConfig.Current.appCode != null)
							LoadAppFromServer(appIntro, false);
					};
				}

				// Change-app is offered only when the shell config fixes no app.
				if (string.IsNullOrEmpty(shellAppId) && string.IsNullOrEmpty(shellAppCode))
				{
					changeApp = () =>
					{
						// Clearing metaData makes the next load download it again, because of the
						// null check in the download condition.
						metaData = null;
						SetMainPage(GetAppIDInputPage(appIntro));
					};
				}

				appIntro.ShowRetry(errorMessage, retry, changeApp);
			}, (metadata, message) =>
			{
				appIntro.ShowLogin(metadata, message, async () =>
				{
					// The main page is replaced only when LaunchApp returns a page.
					var page = await LaunchApp(true, false, false, -1);
					if (page != null)
						SetMainPage(page);
				});
			}, null, forceLoad);
		}

        public Task LoadAppFromServer(Action<float, string> updateProgress, Action<string> FailHandler, Action<AppMetaDataDO, string> SuccessHandler, AppMetaDataDO oldMetaData = null, bool forceLoad = false)
		{
			string errorMessage = null;

			//running on a thread to provide progressUpdate
			return Task.Run(async () =>
			{
				try
				{
					updateProgress(0.2f, Localization.Strings.progress_init);


					// The download is skipped only when cached metadata exists, all three
					// downloaded flags are set and forceLoad is false.
					if (forceLoad || metaData == null || !metaData.AssetsDownloaded || !metaData.EntitiesDownloaded || !metaData.NotificationsDownloaded)
					{

						using (var track = InsightsFacade.TrackTime("CallMetadataService"))
						{
							metaData = await DownloadPageList(appCode, oldMetaData, forceLoad, updateProgress);

						}
					}
					// The session, page status and push token steps run even when the download was
					// skipped.
					await LoadUserSessionFromDB(appID);
					UpdatePagesStatus(metaData);
					await UpdateServerToken(false); //Register push again after app is being loaded

					// App settings data is reloaded only on a forced load.
					if (forceLoad && metaData != null && metaData.AppSettings != null)
					{
						foreach (var p in metaData.AppSettings)
						{
							p.Data = await db.LoadAppSettingsData(loggedInUser, p, dataContext.AppSettingsData, dataContext.Settings);
						}
					}
				}
				catch (NotificationsDownloadFailureException ex)
				{
					// The catches only record a message and do not rethrow, so the task always
					// completes normally and the continuation runs.
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.notification_download_fail;
				}
				catch (AssetsDownloadFailureException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.asset_download_fail;
				}
				catch (MetaDataDownloadFailureException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.metadata_download_fail;
				}
				catch (PageMetaDataDownloadFailureException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.page_metadata_download_fail;
				}
				catch (InvalidAppIDException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.invalid_app_code;
				}
				catch (InvalidDeviceIDException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.invalid_device_id;
				}
				catch (InvalidDeviceException ex)
				{
					log.warn("Error occured", ex);
					errorMessage = Localization.Strings.invalid_device;
				}
				catch (Exception ex)
				{
					log.warn("Error occured", ex);
					// Any exception type not matched above is reported as a network error.
					errorMessage = Localization.Strings.network_error_detail;
				}
			}).ContinueWith(t =>
			{
				try
				{
					// check of server returned null metadata
					if (metaData == null || !string.IsNullOrEmpty(errorMessage))
					{
						// Null metadata with no recorded error still counts as a failure and falls
						// back to the network error message.
						FailHandler(!string.IsNullOrEmpty(errorMessage) ? errorMessage : Localization.Strings.network_error_detail);
					}
					else
					{
						updateProgress(1f, Localization.Strings.progress_launching);
						SuccessHandler(metaData, Localization.Strings.app_loaded);
					}
				}
				catch (Exception ex)
				{
					// Exceptions from the handlers are logged here and are not passed on to the
					// returned task.
					log.error("Failed to launch app after loading app from server", ex);
				}
			});
		}
	}

	// partial class having methods to navigate user to various pages and go back
	public partial class AppController
	{
		public async Task ShowNavigationPage(Page page, bool AsMainPage = false, bool modal = false)
		{
			using (var scope = InsightsFacade.TrackTime("ShowNavigationPage", new Dictionary<string, string>
			{
				{ "Title", page.Title }
			}))
			{
				// if this is main page, set main page
				if (AsMainPage || navigation == null)
				{
					// When no navigation stack exists yet, the page becomes the main page even if
					// modal was requested.
					SetMainPage(page);
				}
				else
				{
					if (modal)
						await navigation.PushModalAsync(page);
					else
						await navigation.PushAsync(page);
				}
			}
		}

		// logout handler

		public async Task LogoutClickHandler()
		{
			using (var scope = InsightsFacade.TrackTime("LogoutClickHandler"))
			{
				// The server token is deactivated before the session is ended.
				await InActivateServerToken();

				await Logout(false);
			}
		}
	}

	public partial class AppController
	{
		/// <summary>
		/// Because this is async void, callers cannot await the queued handlers.
		/// </summary>
		async void ConsumeQueuedHandlers()
		{
			//consume queued handlers
			await ExecuteQueueHandler();
		}

	}
}
