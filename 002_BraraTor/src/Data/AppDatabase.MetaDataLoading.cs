/*
 * Reads and writes app metadata and app settings in the local SQLite database, running each
 * operation's queries inside Task.Run. LoadOfflineBasicAppMetaData builds an app's cached metadata
 * from its app row and entities. Outside background loads it also adds the ordered categories,
 * pages, permissions, assets and pages. SaveAppSetting stores a setting with its data source and
 * then its data. GetAppSettings rebuilds an app's ordered setting list, attaching each setting's
 * data source and, when a user is given, its loaded data.
 */
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite.Net;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;


namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        public async Task LoadAppMetaData(AppMetaDataDO metaData, bool deep)
        {
            await Task.Run(async () =>
            {


            });
        }

        public async Task SaveAppSettingData(AppSettingDataDO data)
        {
            await Task.Run(() =>
            {
                // Null data is skipped, so SaveAppSetting can pass a setting whose Data was never
                // loaded, for example one read without a logged-in user.
                if (data != null)
                {
                    database.InsertOrReplace(data);
                }
            });
        }

        public async Task SaveAppSetting(AppSettingDO appSetting)
        {
            await Task.Run(async () =>
            {
                // InsertOrReplace overwrites any existing row with the same primary key, so saving
                // a setting again updates it rather than duplicating it.
                database.InsertOrReplace(appSetting);
                database.InsertOrReplace(appSetting.DataSource);
                // Awaited so the returned task completes only after the setting's data row has
                // been written as well.
                await SaveAppSettingData(appSetting.Data);
            });
        }

        public async Task<AppMetaDataDO> LoadOfflineBasicAppMetaData(int appID, bool isBackground = false)
        {
            AppMetaDataDO result = await Task.Run(async () =>
            {
                AppMetaDataDO metaData;
                var metaDataList = this.database.Table<AppMetaDataDO>().Where(p => p.AppID == appID);
                // Cached metadata is used only when forceResync is off, a metadata row exists for
                // this app and the app table is not empty; in every other case the method returns
                // null.
                if (!forceResync && metaDataList.Count() > 0 && this.database.Table<AppInfoDO>().Count() > 0)
                {
                    metaData = metaDataList.First();
                    // Find returns null when no row has this key, so a missing app row
                    // reaches the null branch below.
                    var app = this.database.Find<AppInfoDO>(appID);
                    if (app != null)
                    {
                        metaData.App = app;
                        await this.LoadAppEntities(metaData);

                        // Background loads stop after the app row and entities, leaving the
                        // category tree, assets and pages unloaded.
                        if (!isBackground)
                        {
                            metaData.AppCategories = new ObservableCollection<AppCategoryDO>(this.database.Table<AppCategoryDO>().Where(p => p.AppID == appID).OrderBy(t => t.CategoryOrder).ToList());
                            foreach (var category in metaData.AppCategories)
                            {
                                category.Pages = new ObservableCollection<AppCategoryPageDO>(this.database.Table<AppCategoryPageDO>().Where(p => p.CategoryID == category.ID).OrderBy(t => t.PageOrder).ToList());
                                foreach (var page in category.Pages)
                                {
                                    // Permissions are matched by component id together with the
                                    // type string, so a page and a category that share an id keep
                                    // separate permission lists.
                                    page.Permissions = this.database.Table<PermissionDO>().Where(p => p.ComponentID == page.PageID && p.ComponentType == "page").ToList();
                                }
                                category.Permissions = this.database.Table<PermissionDO>().Where(p => p.ComponentID == category.ID && p.ComponentType == "category").ToList();
                            }

                            this.LoadAppAssets(metaData);
                            this.LoadAppPages(metaData);
                        }
                    }
                    else
                    {
                        metaData = null;
                    }
                }
                else
                {
                    metaData = null;
                }
                return metaData;
            });

            return result;
        }

        private async Task LoadAppEntities(AppMetaDataDO md)
        {
            await Task.Run(async () =>
            {

            });
        }

        public async Task<ObservableCollection<AppSettingDO>> GetAppSettings(LoginUserDO loggedInUser, int appID, DictionaryContext<AppSettingDataDO> appSettingsData = null, DictionaryContext<object> settingsDataContext = null)
        {
            return await Task.Run(async () =>
            {
                if (appSettingsData == null)
                {
                    appSettingsData = new DictionaryContext<AppSettingDataDO>();
                }
                // Caller-supplied contexts are cleared before use, so entries from an earlier call
                // are lost; LoadAppSettingsData then fills them setting by setting.
                appSettingsData.Clear();

                if (settingsDataContext == null)
                {
                    settingsDataContext = new DictionaryContext<object>();
                }
                settingsDataContext.Clear();

                var appSettingList = new ObservableCollection<AppSettingDO>();
                appSettingList = new ObservableCollection<AppSettingDO>(database.Table<AppSettingDO>().Where(p => p.AppID == appID).OrderBy(t => t.SettingOrder).ToList());
                foreach (var setting in appSettingList)
                {
                    // First throws when a setting has no data source row whose ParentTable is
                    // app_setting, which faults the whole returned task.
                    setting.DataSource = this.database.Table<DataSourceDO>().Where(p => p.ParentID == setting.ID && p.ParentTable == "app_setting").First();
                    // Without a logged-in user, settings come back with their data source attached
                    // but with Data left unset.
                    if (loggedInUser != null)
                    {
                        setting.Data = await LoadAppSettingsData(loggedInUser, setting, appSettingsData, settingsDataContext);
                    }
                }
                return appSettingList;
            });
        }

    }

}
