/*
 * Saves app settings from the settings page's controls, wipes the locally stored app, and opens
 * the drafts, sync and force-update pages. Settings are read from the edited controls, written one
 * at a time to the database and mirrored into two dictionary caches on the data context. Clearing
 * deletes page files and assets, resets entity data and the data context, and then resets the app
 * identity from the shell config. The sync page gets callbacks that reload pending submissions and
 * run an entity sync that shows its progress in a label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Config;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Pages;
using BraraTor.UI.Utils;
using BraraTor.Localization;
using BraraTor.Logging;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using XLabs.Ioc;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Geolocator;
using BraraTor.UI.Controls;
using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.MMPServiceClient;
using System.ServiceModel;

using Microsoft.AppCenter.Crashes;
using System.Net.Http;
namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Keys in controls must match AppSettingDO keys; First throws when none matches, the catch
        /// takes it, and the controls not yet handled are skipped.
        /// </summary>
        public async Task saveAppSettings(Dictionary<string, View> controls)
        {
            bool errorinSaveData = false;
            try
            {
                XLabs.Ioc.Resolver.Resolve<IDialogs>().ShowLoader("Save", "Saving Application Settings");
                if (this.dataContext.AppSettingsData == null)
                    this.dataContext.AppSettingsData = new DictionaryContext<AppSettingDataDO>();

                if (this.dataContext.Settings == null)
                    this.dataContext.Settings = new DictionaryContext<object>();


                // Both caches are emptied first, so afterwards they hold only the keys of the
                // editable controls passed in: with controls A and B, a setting C held before is
                // gone from memory.
                this.dataContext.AppSettingsData.Clear();
                this.dataContext.Settings.Clear();


                foreach (string controlKey in controls.Keys)
                {
                    // Controls that are not IMiracleEditableControl, such as labels, are skipped
                    // and have no setting written.
                    if (controls[controlKey] is IMiracleEditableControl)
                    {
                        object value = (controls[controlKey] as IMiracleEditableControl).GetValue();
                        AppSettingDO setting = this.metaData.AppSettings.Where(s => s.Key.Equals(controlKey)).First();
                        // A null control value is stored as an empty string, never as null.
                        AppSettingDataDO data = new AppSettingDataDO(setting, this.loggedInUser, (value == null) ? string.Empty : value.ToString());

                        setting.Data = data;

                        // Each record is awaited before the next; if one save fails, earlier
                        // records stay stored and the caches hold only the settings handled before
                        // the failure.
                        await this.db.SaveAppSettingData(data);

                        // AppSettingsData keeps the full record, while Settings below keeps only
                        // its string value.
                        if (!this.dataContext.AppSettingsData.Keys.Contains(controlKey))
                            this.dataContext.AppSettingsData.Add(controlKey, data);
                        else this.dataContext.AppSettingsData[controlKey] = data;

                        if (!this.dataContext.Settings.Keys.Contains(controlKey))
                            this.dataContext.Settings.Add(controlKey, data.Value);
                        else this.dataContext.Settings[controlKey] = data.Value;

                    }
                }
            }
            catch (Exception oException)
            {

                // Any exception sets errorinSaveData, so the success toast is not shown; only
                // connection failures, found as the inner-inner message text or as a
                // NotConnectedException, also run the connection error handling.
                errorinSaveData = true;
                if ((oException.InnerException != null
                    && oException.InnerException.InnerException != null
                    && (oException.InnerException.InnerException.Message.ToLower().Contains("connectfailure")
                        || oException.InnerException.InnerException.Message.ToLower().Contains("network")))
                    || oException is NotConnectedException
                    )
                {
                    errorinSaveData = true;
                    // The toast is posted to the main thread because the catch can run after an
                    // await, off the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                         UIUtils.ShowToast("Error", "Please check your internet connection and try again later.", ToastNotificationType.Error, 2000);
                    });
                }
                this.log.error("Error occured while saving application settings", oException);
            }

            // This runs after success and after a caught failure alike, so the loader is always
            // hidden.
            XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
            if (!errorinSaveData)
            {
                UIUtils.ShowToast("Saved", "Application settings have been saved successfully", ToastNotificationType.Success, 1500);
            }
            errorinSaveData = false;
        }

        /// <summary>
        /// Deletes the local files of the current app and resets the controller's app fields to the
        /// values from AppShellConfig.
        /// </summary>
        private void ClearLocals()
        {
            if (pageCache != null)
                pageCache.Clear();

            if (metaData != null)
            {
                if (metaData.AppPages != null)
                    foreach (AppPageDO appPage in metaData.AppPages)
                    {
                        if (appPage.Children != null)
                        {
                            foreach (PageDO page in appPage.Children)
                            {
                                // Only pages with LocallyAvailable set have files to delete; a
                                // failure is logged and the loop goes on to the next page.
                                if (page.LocallyAvailable == true)
                                {
                                    try
                                    {
                                        filedb.DeletePage(page);
                                    }
                                    catch (Exception e)
                                    {
                                        log.error(String.Format("Error occured while delete application page: {0}", page.PageName, e));
                                    }
                                }
                            }
                        }
                    }

                if (metaData.Assets != null)
                    foreach (AssetDO asset in metaData.Assets)
                    {
                        try
                        {
                            AssetManager.DeleteAsset(metaData, asset);
                        }
                        catch (Exception e)
                        {
                            log.error(String.Format("Error occured while delete asset: {0}", asset.AssetName, e));
                        }
                    }

                // AppEntities is not null-checked here, unlike AppPages and Assets.
                foreach (AppEntityDO entity in metaData.AppEntities)
                {
                    // Entities that need a login lose their Data, so no user's records stay in
                    // memory.
                    if (entity.RequiresLogin == true)
                    {
                        // clear
                        entity.Data = null;
                    }

                    dataContext.ClearEntityData(entity);

                }

                // The data context is fetched again from GetInstance with true and replaces the
                // field.
                dataContext = BraraTor.Data.Bindings.DataContext.GetInstance(true);
            }

            try
            {
                // Runs outside the metaData check, so it is tried even when metaData is null; any
                // failure is only logged.
                filedb.DeleteApp(metaData);
            }
            catch (Exception e)
            {
                log.error(String.Format("Error occured while delete application file: {0}", metaData.App.AppName, e));
            }


            metaData = null;
            bkpMeta = null;
            // An empty Id gives 0; an Id of "42" gives 42, and a non-numeric Id makes
            // Convert.ToInt32 throw.
            appID = !String.IsNullOrEmpty(AppShellConfig.Settings.Id) ? Convert.ToInt32(AppShellConfig.Settings.Id) : 0;
            appCode = AppShellConfig.Settings.Code;
            loggedInUser = null;
            navigation = null;

            // Local config is given the same id and code as the shell config.
            LocalConfig.Current.appId = AppShellConfig.Settings.Id;
            LocalConfig.Current.appCode = AppShellConfig.Settings.Code;
        }

        /// <summary>
        /// Forgets the app: its files, the stored data of every table and the local config, so the
        /// next start asks for the app code again.
        /// </summary>
        private async Task ClearApplication()
        {
            // ClearLocals runs first because it still reads metaData to find the files; the config
            // is cleared last.
            ClearLocals();

            // The drop runs on the thread pool so the calling thread is not blocked.
            await Task.Run(() => db.OnDropDatabase());

            LocalConfig.Clear();
        }

        public async Task ShowPendingSubmissionsPageAsync()
        {
            try
            {
                XLabs.Ioc.Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Loading Drafts Page");
                var draftsPage = new ManageDraftsPage(this.dataContext.DraftSubmissions, this.uiTaskScheduler);
                // Editing a draft passes false as the second argument to OnEditPendingSubmission.
                draftsPage.OnEditPendingDO += async (submissionDO) => await this.OnEditPendingSubmission(submissionDO, false);
                // Cancelling deletes the submission, then reloads pending submissions to keep the
                // cache in step.
                draftsPage.OnCancelPendingDO += async (obj) => { await this.db.DeletePendingSubmission(obj); await this.LoadPendingSubmissions(); };
                await this.ShowNavigationPage(draftsPage, false, false);
            }
            finally
            {
                // The finally hides the loader even when creating or showing the page throws.
                XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
            }
        }
        

        public async Task ShowSyncPage()
        {
            using (InsightsFacade.TrackTime("SyncOptionsClickHandler", null, true))
            {
                try
                {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Loading Sync Page");
                    // The session and pending submissions are loaded before the page is built,
                    // because its constructor takes loggedInUser and the pending submissions.
                    await LoadUserSessionFromDB(appID); // load last user session

                    await LoadPendingSubmissions();

                    var syncPage = new ManageSyncPage(this.metaData, this.loggedInUser, this.dataContext.PendingSubmissions, this.uiTaskScheduler, this);

                    // The page calls back through these handlers to reload submissions, sync one
                    // entity, or list one entity's submissions.
                    syncPage.GetPendingSubmissions += SyncPage_GetPendingSubmissions;
                    syncPage.OnSyncEntityNow += this.syncPage_OnSyncEntityNow;
                    syncPage.OnShowPendingSubmissions += this.syncPage_OnShowPendingSubmissions;

                    await this.ShowNavigationPage(syncPage, false, false);
                }
                finally
                {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
                }
            }
        }

        public async Task ShowForceUpdatePage(ForceUpdateFlags forceUpdateFlags)
        {
            using (InsightsFacade.TrackTime("SyncOptionsClickHandler", null, true))
            {
                try
                {
                    // The flag is set before navigating and not reset here, so later calls do
                    // nothing while it stays true.
                    if (!this.isForceUpdatePageOpen)
                    {
                        var forceUpdatePage = new ForceUpdatePage(forceUpdateFlags);
                        this.isForceUpdatePageOpen = true;
                        await this.ShowNavigationPage(forceUpdatePage, true, false);
                    }
                }
                finally
                {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
                }
            }
        }

        /// <summary>
        /// Reloads, then returns the whole cache of pending submissions, keyed by entity name.
        /// </summary>
        private async Task<Dictionary<string, ObservableCollection<PendingSubmissionDO>>> SyncPage_GetPendingSubmissions()
        {
            await this.LoadPendingSubmissions();
            return this.dataContext.PendingSubmissions;
        }

        private async Task<ObservableCollection<PendingSubmissionDO>> syncPage_OnShowPendingSubmissions(AppEntityDO entity)
        {
            await this.LoadPendingSubmissions();
            // The indexer throws when the cache has no entry for the entity's name.
            return this.dataContext.PendingSubmissions[entity.Name];
        }

        private async Task syncPage_OnShowPendingSubmissions(AppEntityDO entity, ObservableCollection<PendingSubmissionDO> pendingSubmissions)
        {
            await this.ShowPendingPage(entity, pendingSubmissions, false);
        }

        /// <summary>
        /// Expects at least three views: views[1] shows progress during the sync and views[2] is
        /// hidden until it ends.
        /// </summary>
        private async Task<bool> syncPage_OnSyncEntityNow(AppEntityDO entity, View[] views)
        {
            views[1].IsVisible = true;
            views[2].IsVisible = false;

            // wait for synchronization
            bool result = await this.UpdateEntity(entity, views[1]);
            
            views[1].IsVisible = false;
            views[2].IsVisible = true;

            // return a boolean indicating the result of the synchronization
            return result;
        }

        /// <summary>
        /// Returns true when at least one returned status has a SuccessCount above zero; with no
        /// statuses, or all zero, it returns false.
        /// </summary>
        private async Task<bool> UpdateEntity(AppEntityDO entity, View label = null)
        {

            var entities = new List<AppEntityDO>() { entity };

            return (await SyncEntityAndSubmissions(entity, (float progress, string status) =>
            {
                // Progress is pushed only when a view was given, and the update is marshalled to
                // the main thread.
                if (label != null)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        switch (label.GetType().Name)
                        {
                            case "Label":
                                (label as Label).Text = $"{(progress * 100).ToString("f1")}% - {status}";
                                break;
                            // An Image view gets no progress text.
                            case "Image":
                                break;
                        }
                    });

            })).Exists(status => status.SuccessCount > 0);
        }
    }
}
