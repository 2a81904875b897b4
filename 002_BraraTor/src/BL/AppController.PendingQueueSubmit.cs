/*
 * Uploads queued pending submissions to the server in creation order and reports the outcome as a
 * SyncEntityStatus. The submissions come from the caller's collection or, when that is empty, from
 * the local database. Each item is routed by its DataType to SubmitData or UploadDocumentAction,
 * and progress is mapped into one overall 0–1 range. The shared submittingData flag blocks a
 * second run from starting while one is active, and isExceptionRaiseForceLogout can cut a run
 * short. Background runs also apply retry backoff to fatally failed items and post one
 * notification per entity.
 */
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.BL
{
    public partial class AppController
    {
        #region Sync

        #region Pending Submission Sync

        /// <summary>
        /// Returns null when a force-logout flag is seen during a non-forced run. Otherwise it
        /// returns the status with its counts filled in. In foreground mode, errors are thrown to
        /// the caller; in background mode they are logged and swallowed.
        /// </summary>
        public async Task<SyncEntityStatus> SubmitPendingDOs(ObservableCollection<PendingSubmissionDO> inPendingSubmissions, int entityID, bool isBackground = false, Action<float, string> progressUpdate = null, bool isForceUpdating = false)
        {
            using (var trackHandle = InsightsFacade.TrackTime("SubmitPendingDOs"))
            {
                // A forced update, or a run after a force-logout flag, may start even while
                // submittingData is still set.
                if (submittingData && !isForceUpdating && !isExceptionRaiseForceLogout)
                {
                    throw new AlreadySubmittingException("There is a submission process already in progress");
                }

                // The finally block below clears this flag on every exit path, including the early
                // null return inside the loop.
                submittingData = true;

                var status = new SyncEntityStatus();
                status.SyncType = SyncType.Upload;
                status.EntityName = "Forms";

                try
                {
                    if (Reachability.IsServerReachable())
                    {
                        // A null or empty collection makes the run load the queue from the
                        // database. In that case the caller's collection is left alone afterwards,
                        // and the stored queue is reloaded instead.
                        var fromDB = inPendingSubmissions == null || inPendingSubmissions.Count() == 0;
                        IEnumerable<PendingSubmissionDO> pendingSubmissions = inPendingSubmissions;

                        if (fromDB)
                            pendingSubmissions = await db.LoadPendingSubmissions(loggedInUser, -1, entityID, false);
                        
                        if (pendingSubmissions != null)
                        {
                            var successfulSubmissionInAppCount = new Dictionary<int, int>();
                            var successfulSubmissionInDBCount = new Dictionary<int, int>();
                            var failuredSubmissionCount = new Dictionary<int, int>();
                            // Sorts oldest first, then keeps only items that are not yet synced,
                            // not drafts and not being edited.
                            pendingSubmissions = pendingSubmissions.ToList().OrderBy(o => o.CreatedOn).ToList().Where(t => t.Synced == false && t.Draft == false && t.Editing == false).ToList();

                            // Each item's share of the overall progress. With 4 items this is
                            // 0.25. With zero items the division gives infinity, but the loop body
                            // then never runs, so the value is never used.
                            var perSubmission = 1.0f / pendingSubmissions.Count();

                            var processedCount = 0;
                            foreach (var pendingSubmission in pendingSubmissions)
                            {
                                if (pendingSubmission.Synced || pendingSubmission.Draft || pendingSubmission.Editing)
                                    continue;

                                // baseProgress is where this item's share starts. processedCount
                                // goes up before any skip below, so items skipped as Submitting or
                                // held back by retry backoff still count toward TotalCount.
                                var baseProgress = processedCount * perSubmission;
                                processedCount++;

                                // A forced run checks connectivity again before each item and
                                // aborts the whole run if the server has become unreachable.
                                if (isForceUpdating && !Reachability.IsServerReachable())
                                {
                                    throw new Exception("You must be connected to the internet in order to processes");
                                }

                                // Another part of the controller sets this flag to stop a normal
                                // run. Clearing it here lets the next run proceed, and returning
                                // null tells the caller the run was abandoned.
                                if (!isForceUpdating && isExceptionRaiseForceLogout)
                                {
                                    isExceptionRaiseForceLogout = false;
                                    return null;
                                }

                                // Items already marked as submitting are only counted, not resent,
                                // unless the run is forced.
                                if (!isForceUpdating && pendingSubmission.Submitting)
                                {
                                    status.SubmittingCount++;
                                    continue;
                                }

                                // This per-entity tally counts every item that gets past the skips
                                // above, whether it later succeeds or not. It becomes the "all
                                // forms" total in background notifications.
                                IncrementCount(pendingSubmission.EntityID, successfulSubmissionInAppCount);
                                try
                                {
                                    // Backoff only applies in background runs. A foreground run
                                    // retries a fatally failed item regardless of its retry count.
                                    if (pendingSubmission.HasFatalError && isBackground)
                                    {
                                        if (pendingSubmission.FatalRetryCount >= 3)
                                            continue;
                                        else
                                        {
                                            if (pendingSubmission.NextRetryAfter != default(DateTime) && DateTime.Now < pendingSubmission.NextRetryAfter)
                                                continue;

                                            pendingSubmission.FatalRetryCount++;
                                            // The wait grows linearly with the retry count, using
                                            // the Minutes component of FATAL_WAIT_TIME rather than
                                            // its total minutes. If that component were 5, the
                                            // first retry would defer the next one by 5 minutes
                                            // and the second by 10.
                                            pendingSubmission.NextRetryAfter = DateTime.Now.AddMinutes(FATAL_WAIT_TIME.Minutes * pendingSubmission.FatalRetryCount);
                                        }
                                    }

                                    // The attempt time is stored before sending, so it is recorded
                                    // even if the upload then throws.
                                    pendingSubmission.SyncedOn = DateTime.Now;
                                    await db.SavePendingSubmission(pendingSubmission);

                                    // Form and Mixed items both go through SubmitData with
                                    // identical callbacks; File items go through
                                    // UploadDocumentAction. The item's own progress, from 0 to 1,
                                    // is scaled into its slice. For example, with perSubmission
                                    // 0.25, the third item at 0.4 reports 0.5 + 0.1 = 0.6.
                                    if (pendingSubmission.DataType == SubmissionType.Form)
                                        await SubmitData(pendingSubmission, isBackground, false, (message, progress) =>
                                        {
                                            if (progressUpdate != null)
                                            {
                                                if (isForceUpdating)
                                                    message = "Submitting data";

                                                progressUpdate(baseProgress + progress * perSubmission, message);
                                            }
                                        }, false, isForceUpdating).ContinueWith(t =>
                                        {
                                            // In a forced run, a fatally failed item triggers a
                                            // support ticket, and the continuation blocks until it
                                            // is sent.
                                            if (isForceUpdating && pendingSubmission.HasFatalError)
                                            {
                                                var wait = SubmitSupportTicket(pendingSubmission, loggedInUser.Token);
                                                Task.WaitAll(wait);
                                            }
                                            // Rethrows the submit task's exception out of the
                                            // continuation, so the await above surfaces it to the
                                            // catch below.
                                            if (t.IsFaulted)
                                                t.GetAwaiter().GetResult();
                                        });
                                    else if (pendingSubmission.DataType == SubmissionType.File)
                                    {
                                        await UploadDocumentAction(pendingSubmission, isBackground, (f) =>
                                        {
                                            if (progressUpdate != null)
                                            {
                                                progressUpdate(baseProgress + f * perSubmission, "Uploading file");
                                            }
                                        }).ContinueWith(t =>
                                        {
                                            if (isForceUpdating && pendingSubmission.HasFatalError)
                                            {
                                                var wait = SubmitSupportTicket(pendingSubmission, loggedInUser.Token);
                                                Task.WaitAll(wait);
                                            }
                                            if (t.IsFaulted)
                                                t.GetAwaiter().GetResult();
                                        });
                                    }
                                    else if (pendingSubmission.DataType == SubmissionType.Mixed)
                                    {
                                        await SubmitData(pendingSubmission, isBackground, false, (message, progress) =>
                                        {
                                            if (progressUpdate != null)
                                            {
                                                if (isForceUpdating)
                                                    message = "Submitting data";

                                                progressUpdate(baseProgress + progress * perSubmission, message);
                                            }
                                        }, false, isForceUpdating).ContinueWith(t =>
                                        {
                                            if (isForceUpdating && pendingSubmission.HasFatalError)
                                            {
                                                var wait = SubmitSupportTicket(pendingSubmission, loggedInUser.Token);
                                                Task.WaitAll(wait);
                                            }
                                            if (t.IsFaulted)
                                                t.GetAwaiter().GetResult();
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors on one item are logged and swallowed so the loop
                                    // moves on to the next item. A forced run is the exception: it
                                    // aborts on the connectivity message, throwing the inner
                                    // exception when there is one.
                                    log.warn("Error occured while submitting pending submission", ex);

                                    if (isForceUpdating && ex.Message.Contains("Please check your internet connection and try again later."))
                                    {
                                        if (ex.InnerException != null)
                                            throw ex.InnerException;

                                        throw;
                                    }
                                }

                                // Synced is read back from the item after the submit call. A
                                // success updates the last sync time for the entity given by the
                                // method's entityID parameter, not the item's own EntityID. When
                                // entityID is 0 or less, a synthetic "Miscellaneous" entity is
                                // used.
                                if (pendingSubmission.Synced)
                                {
                                    IncrementCount(pendingSubmission.EntityID, successfulSubmissionInDBCount);
                                    status.SuccessCount++;

                                    AppEntityDO metaData = null;
                                    if (entityID > 0)
                                        metaData = this.metaData.AppEntities.FirstOrDefault(p => p.ID == entityID);
                                    else
                                        metaData = new AppEntityDO { Name = "Miscellaneous", DisplayName = "Forms" };
                                                                            
                                    await SetLastSyncTime(metaData);
                                }
                                else if (pendingSubmission.FatalRetryCount == 3)
                                {
                                    IncrementCount(pendingSubmission.EntityID, failuredSubmissionCount);
                                    status.FailedCount++;
                                }
                                    
                            }

                            status.TotalCount = processedCount;

                            // When the caller supplied the collection, the same items are cleared
                            // and re-added, so anything bound to the ObservableCollection sees
                            // them again with their updated state.
                            if (fromDB)
                                await LoadPendingSubmissions();
                            else
                            {
                                var tempList = inPendingSubmissions.ToList();
                                inPendingSubmissions.RemoveAll();
                                foreach (var temp in tempList)
                                    inPendingSubmissions.Add(temp);
                            }

                            if (isBackground)
                            {
                                // Posts one notification per entity that had at least one
                                // attempted item. Entities with neither a success nor a counted
                                // failure, such as items still in backoff, get no notification.
                                foreach (var pending in successfulSubmissionInAppCount)
                                {
                                    string notif_title = null;
                                    string notif_message = null;
                                    string entityName = "Miscellaneous";
                                    string entityDisplayName = "Forms";

                                    var notificationType = NotificationDataType.BackgroundFormSubmissionFailure;

                                    // This looks up the metaData field, because the local of the
                                    // same name above is scoped to the success branch.
                                    var entity = metaData.AppEntities.FirstOrDefault(p => p.ID == pending.Key);
                                    if (entity != null)
                                    {
                                        // An entity found with a null Name falls back to
                                        // "Miscellaneous", but its DisplayName is taken as is.
                                        entityName = entity.Name ?? "Miscellaneous";
                                        entityDisplayName = entity.DisplayName;
                                    }

                                    var allForms = pending.Value;
                                    var successForms = successfulSubmissionInDBCount.ContainsKey(pending.Key) ? successfulSubmissionInDBCount[pending.Key] : 0;
                                    var failedForms = failuredSubmissionCount.ContainsKey(pending.Key) ? failuredSubmissionCount[pending.Key] : 0;

                                    // Any success yields a success-type notification, even when
                                    // other items for that entity failed. For example, 3 successes
                                    // out of 5 attempted gives the "3 out of 5" partial message.
                                    if (successForms > 0)
                                    {
                                        if (allForms == successForms)
                                        {
                                            notif_title = "Your form(s) submitted successfully";
                                            notif_message = $"{allForms} form(s) in your '{entityDisplayName}' syncing queue have been submitted successfully.";
                                        }
                                        else
                                        {
                                            notif_title = "Some of your form(s) submitted successfully";
                                            notif_message = $"{successForms} out of {allForms} form(s) in your '{entityDisplayName}' syncing queue have been submitted successfully.";
                                        }

                                        notificationType = NotificationDataType.BackgroundFormSubmissionSuccess;
                                    }
                                    else if (failedForms > 0)
                                    {
                                        notif_title = "A problem occurred while submitting your form(s)";
                                        notif_message = $"{failedForms} out of {allForms} form(s) in your '{entityDisplayName}' syncing queue could not be submitted.";
                                    }

                                    if (notif_title != null)
                                    {
                                        await TriggerPrivateAppNotification(
                                            NotificationTypes.Information,
                                            notif_title,
                                            notif_message,
                                            NotificationMessageTypes.Literal,
                                            notificationType,
                                            entityName);

                                        // Reloads notification instances so the new notification
                                        // shows up in the app.
                                        await LoadAppNotificationInstances(appID, true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a reachable server, a background run only records an analytics
                        // event and returns an empty status. A foreground run throws, and the
                        // catch below rethrows it.
                        if (isBackground)
                        {
                            InsightsFacade.Track("ServerNotReachable", null);
                        }
                        else
                        {
                            throw new NotConnectedException("You must be connected to the internet in order to processes submission queue data");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Background callers never see exceptions from this method; foreground callers
                    // receive them after the flag is cleared.
                    if (isBackground)
                        log.warn("Error occured while submitting pending submissions", ex);
                    else throw ex;
                }
                finally
                {
                    submittingData = false;
                }

                // Clears any force-logout flag left set when the run finished without reaching the
                // check inside the loop, so the next run does not return null because of it.
                isExceptionRaiseForceLogout = false;
                return status;
            }
        }

        #endregion

        #endregion
    }
}
