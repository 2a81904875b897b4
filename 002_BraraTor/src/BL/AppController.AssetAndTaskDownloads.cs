/*
 * Downloads an app's assets, entities, push notifications and tasks, and reports progress through
 * a callback as a fraction and a localized label. The stages use fixed progress ranges: assets
 * move from 0.55 to 0.70, notifications sit at 0.75, entities move from 0.8 to 0.9, and tasks sit
 * at 0.85. Each public download method times itself and rewraps any failure in a download-failure
 * exception, and most save the app metadata through filedb only after they succeed. Task sync is
 * incremental: a timestamp stored per key on the logged-in user limits each request to changes
 * since the last sync.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using System;
using XLabs;
using XLabs.Serialization;
using System.Globalization;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using BraraTor.Localization;
using System.ServiceModel;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Data.Models;
using Miracle.Expressions;
using Miracle.Collections;
using System.Xml.Serialization;
using XLabs.Ioc;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using BraraTor.Error;

#pragma warning disable CS4014              // ignore sync to async
namespace BraraTor.BL
{
    public partial class AppController
    {

        /// <summary>
        /// Runs every asset download at once, up to MAX_PARALLEL_DOWNLOADS, and waits for all of
        /// them to finish before checking for failures, so one bad asset does not stop the others.
        /// AssetsDownloaded is set and saved only when no asset failed.
        /// </summary>
        public async Task AsyncAssetDownload(AppMetaDataDO appMetaData, Action <float, string> updateProgress)
        {
            using (var tracktime = InsightsFacade.TrackTime("DownloadingAssets"))
            {
                try
                {
                    updateProgress(0.55f, string.Format(Strings.progress_loading_assets, ""));
                    var progress = 0.55f;
                    var progressInt = 0;
                    var failCounter = 0;
                    var exceptions = new List<Exception>();

                    // Parallel.ForEach blocks the thread it runs on, so it is moved to a
                    // background task that can be awaited. Each body blocks on its own download
                    // task, so a worker slot stays busy until that asset finishes.
                    await Task.Factory.StartNew(() =>
                    {
                        return Parallel.ForEach(appMetaData.Assets, new ParallelOptions { MaxDegreeOfParallelism = MAX_PARALLEL_DOWNLOADS }, (asset, loopState) =>
                        {
                            AssetManager.DownloadAsset(appMetaData, asset, (status, ex) =>
                            {
                                // Download callbacks arrive from several threads at once, so the
                                // shared exception list and both counters are only changed under
                                // this lock.
                                lock (appMetaData)
                                {
                                    if (ex != null)
                                    {
                                        exceptions.Add(ex);
                                        failCounter++;
                                    }

                                    // The guard keeps the counter at or below the asset total, so
                                    // the label never shows more finished assets than exist.
                                    if (progressInt < appMetaData.Assets.Count)
                                        progressInt++;
                                }
                                // Maps completed assets onto the 0.55 to 0.70 range: with 4 of 10
                                // done, 0.55 + 0.4 × 0.15 gives 0.61 and the label "[4/10]".
                                progress = 0.55f + ((float)progressInt / (float)appMetaData.Assets.Count * 0.15f);
                                updateProgress(progress, string.Format(Strings.progress_loading_assets, "[" + progressInt + "/" + appMetaData.Assets.Count + "]"));
                            }).GetAwaiter().GetResult();
                        });
                    });

                    // The failure count is only read after every download has returned, so the
                    // exception holds every asset error, not just the first.
                    if (failCounter > 0)
                    {
                        throw new AggregateException("Asset Download Failed", exceptions);
                    }

                    appMetaData.AssetsDownloaded = true;
                    await filedb.SaveApp(appMetaData);
                }
                catch (Exception e)
                {
                    // Also catches the AggregateException thrown above and any save error, so
                    // callers see a single exception type for this stage.
                    throw new AssetsDownloadFailureException("Could not download application data", e);
                }
            }
        }
        /// <summary>
        /// Hands the old and new metadata to the overload, which does the work, and rescales its
        /// progress onto 0.8 to 0.9. For example, a sub-progress of 0.5 becomes 0.85. The metadata
        /// is saved only if that overload completes.
        /// </summary>
        public async Task DownloadEntities(AppMetaDataDO appMetaData, Action<float, string> updateProgress, AppMetaDataDO oldAppMetaData)
        {
            using (var tracktime = InsightsFacade.TrackTime("DownloadingEntities"))
            {
                try
                {
                    float progress = 0.8f;
                    await this.DownloadEntities(oldAppMetaData, appMetaData, 
                                                        (progressUpdate, name) =>
                                                        {
                                                            progress = 0.8f + (progressUpdate * 0.1f);
                                                            updateProgress(progress, String.Format(Strings.progress_loading_data_for, name));
                                                        },
                                                        this.IsLoggedIn(), true).ConfigureAwait(false);
                    await this.filedb.SaveApp(appMetaData).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    throw new EntitiesDownloadFailureException("Could not download application data", e);
                }
            }
        }
        /// <summary>
        /// Syncs tasks under the key "MyTasksPage", which is also where the last-sync timestamp is
        /// stored. If no user is logged in, nothing is fetched and no exception is raised.
        /// </summary>
        public async Task DownloadTasks(Action<float, string> updateProgress)
        {
            using (var tracktime = InsightsFacade.TrackTime("DownloadTasks"))
            {
                try
                {
                    updateProgress(0.85f, Strings.progress_loading_tasks);
                    await LoadTasksFromServer("MyTasksPage");
                }
                catch (Exception e)
                {
                    throw new NotificationsDownloadFailureException("Could not download application data", e);
                }
            }
        }
        public async Task DownloadPushNotifications(AppMetaDataDO appMetaData, Action<float, string> updateProgress)
        {
            using (var tracktime = InsightsFacade.TrackTime("DownloadNotificationsData"))
            {
                try
                {
                    updateProgress(0.75f, Strings.progress_loading_notifications);
                    // The NotificationsDownloaded flag is set and saved only after the fetch
                    // returns without throwing.
                    await GetPushNotificationsFromServer();
                    appMetaData.NotificationsDownloaded = true;
                    await this.filedb.SaveApp(appMetaData).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    throw new NotificationsDownloadFailureException("Could not download application data", e);
                }
            }
        }

        /// <summary>
        /// Merges server assets into this.metaData.Assets by ID: a match is replaced at the same
        /// index, anything new is appended, and each one is downloaded one after another. The flag
        /// stays false from the start of the merge and after any error. Errors are logged, not
        /// thrown, and a null list leaves everything unchanged.
        /// </summary>
        private async Task UpdateAssets(List<Asset> assets)
        {
            try
            {
                if (assets != null)
                {
                    this.metaData.AssetsDownloaded = false;
                    //Copy values
                    //Updated Assets
                    foreach (var asset in assets)
                    {
                        var existingAsset = this.metaData.Assets.FirstOrDefault(x => x.ID == asset.ID);
                        if (existingAsset != null)
                        {
                            var existingIndex = this.metaData.Assets.IndexOf(existingAsset);
                            // Replaces the list entry with a fresh copy rather than updating the
                            // old object. If the input has duplicate IDs, the last one wins.
                            existingAsset = new AssetDO(asset);
                            this.metaData.Assets[existingIndex] = existingAsset;
                        }
                        else
                        {
                            existingAsset = new AssetDO(asset);
                            this.metaData.Assets.Add(existingAsset);
                        }
                        await AssetManager.DownloadAsset(this.metaData, existingAsset).ConfigureAwait(false);
                    }
                    this.metaData.AssetsDownloaded = true;
                }
            }
            catch (Exception ex)
            {
                this.metaData.AssetsDownloaded = false;
                this.log.warn("Error occured while updating assets from server", ex);
            }
        }

        /// <summary>
        /// Returns false without contacting the server when no user is logged in. Any error is
        /// logged and passed on to the caller.
        /// </summary>
        public async Task<bool> LoadTasksFromServer(string key)
        {
            try
            {
                if (IsLoggedIn())
                {
                    // Falls back to DateTime.MinValue when nothing has been stored, which asks the
                    // server for tasks since the earliest possible time.
                    var lastUpdated = GetLastUpdatedTime(key);
                    AppTasks tasks = await GetServiceClient().GetAppTasksAsync(loggedInUser,  new GetAppTasksRequest(
                            AppID,
                            loggedInUser.LoginID,
                            loggedInUser?.Token ?? "",
                            lastUpdated));
                    foreach (var task in tasks.Tasks)
                    {
                        var t = new TaskDO(task);
                        await this.db.SaveTask(t);
                    }
                    // Stores the server's timestamp, not the local clock, and only after every
                    // task has been saved. If saving fails partway, the next call asks again from
                    // the previous timestamp.
                    await SetLastUpdatedTime(key, tasks.Timestamp);
                    return true;
                }
                else
                {
                    return false;
                }
            }
           

            catch (Exception e)
            {
                log.warn("Error occured in LoadTasksFromServer", e);
                throw e;
            }
        }

        /// <summary>
        /// Server and authentication failures do not throw; they come back as a result with
        /// statusResult "Failed", the error, and the task's unchanged local status.
        /// </summary>
        public async Task<MMPTaskResult> CompleteTaskOnServer(TaskDO taskDO)
        {
            try
            {
                if (IsLoggedIn())
                {
                   
                    MMPTaskModifiedResult result =  await GetServiceClient().CompleteTaskAsync(loggedInUser, new CompleteTaskRequest(
                        AppID,
                        taskDO.ID,
                        loggedInUser.LoginID,
                        loggedInUser?.Token ?? ""));
                    // Copies the service result field by field into the app's own result type.
                    return new MMPTaskResult()
                    {
                        appID = result.appID,
                        error = result.error,
                        statusResult = result.statusResult,
                        taskID = result.taskID,
                        taskStatus = result.taskStatus
                    };    
                }
                else
                {
                    return new MMPTaskResult()
                    {
                        appID = taskDO.AppID.Value,
                        error = new Exception("Authentication error"),
                        statusResult = "Failed",
                        taskID = taskDO.ID,
                        taskStatus = taskDO.Status
                    };
                }
            }
            catch (Exception e)
            {
                log.warn("Error occured in CompleteTaskOnServer", e);
                return new MMPTaskResult()
                {
                    appID = taskDO.AppID.Value,
                    error = e,
                    statusResult = "Failed",
                    taskID = taskDO.ID,
                    taskStatus = taskDO.Status
                };
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue for an empty key, no logged-in user, no stored variables, a
        /// missing entry, or a stored value that cannot be cast to DateTime, since any exception is
        /// swallowed.
        /// </summary>
        public DateTime GetLastUpdatedTime(string key)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && loggedInUser != null && loggedInUser.Variables != null && loggedInUser.Variables.ContainsKey("LastUpdatedTimes"))
                {
                    Dictionary<string, object> lastUpdatedTimes = loggedInUser.Variables["LastUpdatedTimes"];

                    if (lastUpdatedTimes.ContainsKey(key))
                    {
                        return (DateTime)lastUpdatedTimes[key];
                    }
                }

                return DateTime.MinValue;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
    }
}
