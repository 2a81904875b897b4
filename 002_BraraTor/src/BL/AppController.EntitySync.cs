/*
 * Syncs one app entity and reports the outcome to the user. ProcessOneEntry shows a loader, awaits
 * SyncEntityAndSubmissions and turns the statuses it returns into a single toast.
 * SyncEntityAndSubmissions first pushes pending submissions through SubmitPendingDOs, then reloads
 * the entity's data with LoadAppEntityDataFromServer. Each phase contributes a SyncEntityStatus
 * tagged Download, Upload or Error. It reports progress on a 0–1 scale: 0.15 while submitting,
 * 0.15–0.75 during upload and 0.75 when fetching. It refuses to start while the shared
 * backgroundServiceRunning flag is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using XLabs.Ioc;


using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.DO.Utils;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.Error;
using BraraTor.UI.Pages;
using BraraTor.UI.Utils;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Logging;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Returns true whenever a status list comes back, even if that list only holds error
        /// statuses, so the result means the sync ran rather than that every item succeeded.
        /// </summary>
        public async Task<bool> ProcessOneEntry(View label, AppEntityDO entity)
        {
            var dialogs = Resolver.Resolve<IDialogs>();

            dialogs.ShowLoader("Sync", $"Syncing '{entity.DisplayName}'", 0.1f);

            var dots = new[] { ".", "..", "..." };
            var count = 0;
            var completed = false;

            // The timer callback runs every second and cycles count through 0, 1, 2. Returning
            // false once completed is set stops the timer, so both branches below must set
            // completed or it keeps firing.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                count = count == dots.Length - 1 ? 0 : count + 1;
                if (completed)
                {
                    return false;
                }
                return true;
            });

            completed = false;

            bool showToast = true;
            bool isSuccess = false;
            var statusList = new List<SyncEntityStatus>();
            // An empty progress callback is passed, so the loader keeps its initial 0.1 value for
            // the whole sync.
            statusList = await SyncEntityAndSubmissions(entity, (progress, message) =>
            {
            });
            showToast = true;
            if (statusList != null)
            {
                completed = true;
                isSuccess = true;
                dialogs.HideLoader();
                // FirstOrDefault keeps only the first status of each type; any later Error status
                // in the list does not reach the message.
                var download = statusList.FirstOrDefault(item => item.SyncType == SyncType.Download);
                var upload = statusList.FirstOrDefault(item => item.SyncType == SyncType.Upload);
                var error = statusList.FirstOrDefault(item => item.SyncType == SyncType.Error);

                var downloadMessage = string.Empty;
                var uploadMessage = string.Empty;
                var errorMessage = string.Empty;
                var notificationType = ToastNotificationType.Success;

                if (download != null)
                {
                    // Success needs a non-zero total fully matched by successes. For example,
                    // Total 3 with Success 3 reads "Synced successfully", while Total 3 with
                    // Success 2 gives a failure. Total 0 adds no text at all.
                    if (download.TotalCount <= download.SuccessCount && download.TotalCount > 0)
                    {
                        downloadMessage = "Synced successfully\n";
                    }
                    else if (download.TotalCount > 0)
                    {
                        downloadMessage = $"Sync failure.\n{download.SyncMessage}";
                        // Only a failed download can suppress the toast, using the flag carried on
                        // that status.
                        showToast = download.isShowToastMessage;
                        notificationType = ToastNotificationType.Error;
                    }
                }
                if (upload != null)
                {
                    if (upload.TotalCount <= upload.SuccessCount && upload.TotalCount > 0)
                    {
                        uploadMessage = "Uploaded successfully";
                    }
                    else if (upload.TotalCount > 0)
                    {
                        uploadMessage = $"Upload Failure. ";
                        // The "Already Submitting" text replaces the generic failure text when
                        // every item was already in flight. For example, Total 4 with Submitting 4
                        // gives that text.
                        if (upload.TotalCount == upload.SubmittingCount)
                        {
                            uploadMessage = $"Already Submitting. ";
                        }
                        else if (upload.TotalCount > 1 && upload.FailedCount > 0)
                        {
                            // The counts are appended only for multi-item uploads. For example,
                            // Total 5 with Failed 2 gives "Upload Failure. 2 out of 5 have
                            // failed."
                            uploadMessage = $"{uploadMessage}{upload.FailedCount} out of {upload.TotalCount} have failed.";
                        }
                        //update notification type
                        if (notificationType == ToastNotificationType.Error)
                        {
                            notificationType = ToastNotificationType.Warning;
                        }
                        else
                        {
                            notificationType = ToastNotificationType.Error;
                        }
                    }
                }
                if (error != null)
                {
                    errorMessage = error.SyncMessage;
                    // Any error status forces Warning, overriding whatever the download and upload
                    // checks chose.
                    notificationType = ToastNotificationType.Warning;
                }

                var message = $"{downloadMessage}{uploadMessage}{errorMessage}";
                // An empty message arises when neither phase had items and no error was reported,
                // which is treated as nothing left to sync.
                if (string.IsNullOrEmpty(message))
                {
                    message = $"Already synced";
                }
                if (showToast)
                {
                    UIUtils.ShowToast(entity.DisplayName, message, notificationType, 2000);
                }
            }
            else
            {
                completed = true;
                isSuccess = false;
                dialogs.HideLoader();
                if (showToast)
                {
                    await UIUtils.ShowToastAsync("Error", $"Failed to sync {entity.DisplayName}", ToastNotificationType.Error, 3000);
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// Uploads queued submissions first, then downloads entity data, collecting one status per
        /// phase. Returns a non-null list on every path shown; an exception escaping both phases is
        /// logged and adds an error status to whatever statuses were gathered so far.
        /// </summary>
        public async Task<List<SyncEntityStatus>> SyncEntityAndSubmissions(AppEntityDO entity, Action<float, string> progressUpdate, Dictionary<string, string> filters = null)
        {
            // The timing trace covers the whole method and is closed by the using block on every
            // return path.
            using (var trace = InsightsFacade.TrackTime("SyncEntityAndSubmissions", null, true))
            {
                var statusList = new List<SyncEntityStatus>();

                if (!Reachability.IsServerReachable())
                {
                    statusList.Add(new SyncEntityStatus
                    {
                        SyncType = SyncType.Error,
                        SyncMessage = "You must be connected to the internet in order to sync entity data."
                    });
                    return statusList;
                }

                // Refuses to run alongside the background submitter instead of competing with it
                // for the same queue.
                if (backgroundServiceRunning)
                {
                    statusList.Add(new SyncEntityStatus
                    {
                        SyncType = SyncType.Error,
                        SyncMessage = "The background job is submitting data. Please wait for a while and then try again."
                    });
                    return statusList;
                }

                try
                {
                    if (progressUpdate != null)
                    {
                        progressUpdate(0.15f, "Submitting Data");
                    }
                    InsightsFacade.Track("ProcessEntitySubmissionQueue");

                    // Set in the finally block so that progress callbacks arriving after the
                    // upload phase ends cannot move the bar backwards past 0.75.
                    var completed = false;
                    Boolean showAlreadySubmittingMessage = false;
                    try
                    {
                        var statusItem = await SubmitPendingDOs(
                            null,
                            -1,
                            progressUpdate: (progress, message) =>
                            {
                                if (progressUpdate != null && !completed)
                                {
                                    // Maps upload progress into the 0.15–0.75 band. For example,
                                    // progress 0.5 reports 0.15 + 0.3 = 0.45.
                                    progressUpdate(0.15f + 0.6f * progress, message);
                                }
                            });

                        if (statusItem != null)
                        {
                            statusList.Add(statusItem);
                        }
                    }
                    catch (AlreadySubmittingException)
                    {
                        // The already-submitting case is only recorded here. The message is added
                        // after the download, so entity data is still fetched.
                        showAlreadySubmittingMessage = true;
                    }
                    catch (Exception ex)
                    {
                        statusList.Add(new SyncEntityStatus
                        {
                            SyncType = SyncType.Error,
                            SyncMessage = ex.Message,
                            isShowToastMessage = !DOUtils.CheckErrorForceUpdate(ex.Message)
                        });
                    }
                    finally
                    {
                        completed = true;
                    }

                    // A download happens only for an entity with a positive ID; otherwise the list
                    // holds just the upload outcome.
                    if (entity.ID > 0)
                    {
                        InsightsFacade.Track("DownloadEntityData");
                        if (progressUpdate != null)
                        {
                            progressUpdate(0.75f, "Fetching Data");
                        }
                        // The existing data is cleared before reloading. Alerts and progress are
                        // turned off here because the caller reports the result itself.
                        var status = await LoadAppEntityDataFromServer(
                            entity,
                            filters,
                            progressUpdate: null,
                            clearDataBeforeSync: true,
                            showProgress: false,
                            showAlerts: false
                        );
                        statusList.Add(status);
                    }
                    if (showAlreadySubmittingMessage)
                    {
                        statusList.Add(new SyncEntityStatus
                        {
                            SyncType = SyncType.Error,
                            SyncMessage = "The background job is submitting data. Please wait for a while and then try again."
                        });
                    }
                    if (progressUpdate != null)
                    {
                        progressUpdate(1, "Done");
                    }
                }
                catch (Exception ex)
                {

                    // Treats the error as a connectivity failure when the innermost-but-one
                    // message contains "connectfailure" or "network" in any case, or when it is a
                    // NotConnectedException.
                    if ((ex.InnerException != null && ex.InnerException.InnerException != null &&
                        (ex.InnerException.InnerException.Message.ToLower().Contains("connectfailure") || ex.InnerException.InnerException.Message.ToLower().Contains("network"))) || ex is NotConnectedException)
                    {
                        Device.BeginInvokeOnMainThread(
                            delegate
                            {
                            });
                    }
                    log.error($"Error occured while syncing entity, {entity.Name}", ex);
                    // Only the top-level exception message reaches the user, not the inner
                    // connectivity message checked above.
                    statusList.Add(new SyncEntityStatus
                    {
                        SyncType = SyncType.Error,
                        SyncMessage = ex.Message
                    });
                }

                return statusList;
            }

        }
    }
}
