using System;
using BraraTor.UI.Pages;
using BraraTor.Data.DO;
using BraraTor.Transport;
using Xamarin.Forms;
using Plugin.Geolocator;
using XLabs.Ioc;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraraTor.UI.Utils;
using BraraTor.UI;
using BraraTor.Error;
using System.Runtime.CompilerServices;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Logging;

namespace BraraTor.BL
{
	public partial class AppController
	{
		/// <summary>
		/// Fills each setting's Data before handing the metadata to the page. As async void,
		/// callers cannot await it and exceptions are not returned to them.
		/// </summary>
		async public void LoadSettings(AppMetaDataDO newMetaData, SettingsPage settingsPage)
		{
			if (newMetaData != null && newMetaData.AppSettings != null)
			{
				foreach (var setting in newMetaData.AppSettings)
				{
					setting.Data = await db.LoadAppSettingsData(loggedInUser, setting, dataContext.AppSettingsData, dataContext.Settings);
				}
			}
			settingsPage.MetaData = newMetaData;
			settingsPage.UpdateLogoutButton();
		}

		async public Task<AppMetaDataDO> ReloadApp(Action<float, string> progressUpdate)
		{
			if (Reachability.IsServerReachable())
			{
				var pages = GetLocallyAvailablePages(metaData);

				float appMetaDataProgress = 0;
				if (progressUpdate != null)
					progressUpdate(appMetaDataProgress, "Initializing");
				Exception exception = null;

				try
				{
					// The flag stops late metadata progress callbacks from reporting after the
					// page phase has started.
					bool isMetaDataCompleted = false;
					var newMetadata = await ReloadAppFromServer((progress, message) => {
						appMetaDataProgress = progress / 2.0f;
						if (!isMetaDataCompleted && progressUpdate != null)
							progressUpdate(appMetaDataProgress, message); });
					isMetaDataCompleted = true;

					string pageName = null;

					Exception updateException = null;

					try
					{
						// update pages
						var pageShare = 0.5f / pages.Count; // pages update share of total progress
						int updatedPage = 0;
						for (int i = 0; i < pages.Count; i++)
						{
							var page = pages[i];
							// Once the page's await returns, this flag drops progress callbacks
							// that were queued to the main thread late, so they cannot overwrite
							// later progress.
							bool isPageSyncCompleted = false;
							pageName = page.Page.PageName;
							await UpdatePageFromServer(page.Page, newMetadata, (progress, message) =>
							{
								// The second half of the bar is split evenly across pages.
								// Example: with 4 pages, pageShare is 0.125, so page i=2 at 40%
								// reports 0.5 + 0.25 + 0.05 = 0.8.
								float prg = 0.5f + (i * pageShare + pageShare * progress);
								Device.BeginInvokeOnMainThread(() =>
								{
									if (!isPageSyncCompleted && progressUpdate != null)
										progressUpdate(prg, $"{message} [{page.Title}]");
								});
							});
							isPageSyncCompleted = true;
							updatedPage++;

						}

						if (progressUpdate != null)
							progressUpdate(1, "Application updated successfully");

					}
					catch (Exception ex)
					{
						// Matches on exact message text. Only these two messages become a
						// FormRemoveException naming the page that failed.
						if (ex.Message.Equals("Page not found") || ex.Message.Equals("Page is inactive"))
						{
							updateException = new FormRemoveException($"The form {pageName} does not exist on the server.[Contact IT department for more details.]");
						}
						else
						{
							updateException = ex;
						}

					}

					// save the meta data. Note, it will be saved even if one or more pages failed to download
					metaData = newMetadata;
					// The new metadata is saved and made current before any page error is
					// rethrown. Pages updated earlier in the loop therefore stay consistent with
					// it.
					await filedb.SaveApp(newMetadata);
					if (updateException != null)
						throw updateException;
				}
				catch (Exception ex)
				{
					exception = ex;
				}

				if (exception != null)
				{
					// Only an exact FormRemoveException passes through unchanged. Every other
					// failure, including a subclass, is rewrapped as a metadata download failure.
					if (exception.GetType() == typeof(FormRemoveException))
					{
						throw exception;
					}
					else
					{
						throw new MetaDataDownloadFailureException(exception.Message);
					}
				}
				return metaData;
			}
			else
			{
				throw new NotConnectedException("You must be connected to the internet in order to update the application.");
			}
		}

		async public Task SwitchApp(int appID)
		{
			var dialogs = Resolver.Resolve<IDialogs>();
			dialogs.ShowLoader("Please Wait", "Cleaning up old application data");
			string error = null;
			try
			{
				await InActivateDeviceInstance();
				// Deinitialisation runs off the calling thread.
				await Task.Run(async () => await DeInitApp());
				await InitMainPage(false, false);
			}
			catch (Exception ex)
			{
				log.error("Failed to switch app", ex);
				error = ex.Message;
			}
			// The loader is hidden whether or not the switch failed. The error toast is shown only
			// afterwards.
			dialogs.HideLoader();

			if (error != null)
			{
				await UIUtils.ShowToastAsync("Error", $"Error occured: {error}", ToastNotificationType.Error, 2000);
			}
		}

		public async Task<PageDO> UpdatePageFromServer(PageDO page, Action<float, string> progressUpdate)
		{
			return await UpdatePageFromServer(page, null, progressUpdate);
		}

		public async Task<PageDO> UpdatePageFromServer(PageDO page, AppMetaDataDO newMetdata, Action<float, string> progressUpdate)
		{
			// A null metadata argument falls back to the current app metadata.
			if (newMetdata == null)
				newMetdata = metaData;

			var serverPage = await LoadPageFromServer(page.AppID, page.PageID, progressUpdate, page);
			var existingPage = newMetdata.FindPage(page.PageID);
			// Only a page already present in the metadata is updated. The downloaded page is saved
			// either way.
			if (existingPage != null)
				existingPage.UpdatePropertiesFrom(serverPage, true);

			await filedb.SavePage(serverPage);
			return serverPage;
		}

		async public void InitApp()
		{
			// The result of LaunchApp becomes the main page.
			var page = await LaunchApp(false, false, false, -1);
			SetMainPage(page);
		}

		public async Task<bool> ReloadCategories(string key)
		{
			return await LoadCategoriesFromServer(key, true, true);
		}

		public async Task<AppMetaDataDO> LoadCategory(int categoryID, string key)
		{
			var completion = new TaskCompletionSource<AppMetaDataDO>();
			// Without a logged-in user, an empty token is sent.
			if (await LoadCategoryPagesFromServer(appID, categoryID, loggedInUser != null ? loggedInUser.Token : "", key, true, true))
			{
				completion.SetResult(metaData);
				return await completion.Task;
			}
			return null;
		}

        public List<PageMetaDataView> GetLocallyAvailablePages(AppMetaDataDO appMetaDataDO)
        {
            List<PageMetaDataView> pageSelectionList = new List<PageMetaDataView>();
            foreach (AppPageDO appPage in appMetaDataDO.AppPages)
            {
                foreach (PageDO page in appPage.Children)
                {
                    if (page.LocallyAvailable)
                    {
                        PageMetaDataView view = new PageMetaDataView(page);
                        if (!pageSelectionList.Contains(view))
                        {
                            pageSelectionList.Add(view);
                        }
                    }
                }
            }
            return pageSelectionList;
        }
	}
}
