/*
 * Loads settings data and refreshes pages and categories from the server for the app controller.
 * Settings data is filled into each setting before the metadata reaches the settings page. A page
 * refresh merges the server copy into the matching cached page and saves it to the file store. A
 * category load hands back the controller's metadata on success and null otherwise.
 */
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
		/// Settings load one after another; the page gets the metadata, even null, only after every
		/// load finishes.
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

		public async Task<PageDO> UpdatePageFromServer(PageDO page, Action<float, string> progressUpdate)
		{
			return await UpdatePageFromServer(page, null, progressUpdate);
		}

		public async Task<PageDO> UpdatePageFromServer(PageDO page, AppMetaDataDO newMetdata, Action<float, string> progressUpdate)
		{
			// With no metadata given, the controller's current metadata is searched for the page.
			if (newMetdata == null)
				newMetdata = metaData;

			var serverPage = await LoadPageFromServer(page.AppID, page.PageID, progressUpdate, page);
			var existingPage = newMetdata.FindPage(page.PageID);
			// The cached page is updated in place, while the server copy is the one saved and
			// returned.
			if (existingPage != null)
				existingPage.UpdatePropertiesFrom(serverPage, true);

			await filedb.SavePage(serverPage);
			return serverPage;
		}

		async public void InitApp()
		{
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
			// An empty token is sent when nobody is logged in; the completion source is set at
			// once, so awaiting it just yields metaData.
			if (await LoadCategoryPagesFromServer(appID, loggedInUser != null ? loggedInUser.Token : "", categoryID, key, true, true))
			{
				completion.SetResult(metaData);
				return await completion.Task;
			}
			return null;
		}
	}
}
