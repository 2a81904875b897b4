/*
 * Queues pending submissions per logged-in user and drains that queue on a timer.
 * AddPendingSubmission normalises the retry count, stores the record in the database and appends
 * it to the in-memory collection for the current user ID. SynchronizePendingSubmissions runs
 * between BeginSyncProcess and EndSyncProcess. On each pass it checks connectivity, then picks the
 * first ready automatic submission that is unsynced, has retries left and has no fatal error, runs
 * it and saves it. Going offline, or running out of candidates, ends the loop.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using Xamarin.Forms;
using Miracle.Extensions;
using Newtonsoft.Json;
using Plugin.Geolocator;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// 
        ///  Fetch AssyncTask / Pending loading
        /// 
        /// </summary>

        public async Task<bool> AddPendingSubmission(PendingSubmissionDO submissionDO)
        {
             
            try {
                // Retry normalisation: with retries enabled, 1 becomes
                // PlatformConstants.MAX_RETRIES and 0 becomes SAFE_MAX_RETRIES; with retries
                // disabled, any positive count becomes 0. Other combinations keep their value, for
                // example enabled with 3 stays 3 and disabled with 0 stays 0.
                if (!submissionDO.ActionDO.DisableRetry && submissionDO.MaxRetries == 1) {
                    submissionDO.MaxRetries = PlatformConstants.MAX_RETRIES;
                } else if (!submissionDO.ActionDO.DisableRetry && submissionDO.MaxRetries == 0) {
                    submissionDO.MaxRetries = PlatformConstants.SAFE_MAX_RETRIES;
                } else if (submissionDO.ActionDO.DisableRetry && submissionDO.MaxRetries > 0) {
                    submissionDO.MaxRetries = 0;
                }

                // The record is written to the database before it is added to the in-memory list.
                await db.AddPendingSubmission(submissionDO);
                ObservableCollection<PendingSubmissionDO> current;
                // Index is the record's position in the user's collection: 0 for the first record,
                // and 2 when two records are already queued.
                if (PendingSubmissions.TryGetValue(loggedInUser.ID, out current)) {
                    submissionDO.Index = current.Count;
                    current.Add(submissionDO);
                } else {
                    submissionDO.Index = 0;
                    PendingSubmissions[loggedInUser.ID] = new ObservableCollection<PendingSubmissionDO>(new PendingSubmissionDO[] { submissionDO });
                }
                // A submission is released for synchronisation only when its execution mode is
                // Auto and the device reports a connection at this moment.
                if(Plugin.Connectivity.CrossConnectivity.Current.IsConnected && submissionDO.ActionDO.ExecutionMode == Constants.ActionType.Auto) {
                    submissionDO.AllowSynchronolize();
                }

            } catch(Exception ex) {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Timer callback that runs the drain loop on a thread-pool task; the source timer is not
        /// used.
        /// </summary>
        protected async Task SynchronizePendingSubmissions(Timer source)
        {
            // When BeginSyncProcess returns false, this tick does nothing.
            if (BeginSyncProcess()) {
                try {
                    await Task.Run(async () => {
                        try {
                            bool isSynced = false;
                            do {

                                // The result of this first call is discarded, but the call can
                                // still switch the app to offline mode through autoSetOfflineMode.
                                // The stored offlineMode flag decides which branch runs.
                                EvaluateOfflineMode();
                                if (offlineMode) {
                                    // In offline mode the flag is evaluated again. It clears when
                                    // connectivity returns, and the next iteration then processes
                                    // submissions; otherwise the loop ends.
                                    offlineMode = EvaluateOfflineMode();
                                    if (offlineMode) {
                                        break;
                                    }
                                } else {
                                    // Candidates are unsynced, have a non-zero retry count and
                                    // have no fatal error. If no collection exists for the user,
                                    // the indexer throws, and the outer catch turns that into
                                    // offline mode.
                                    var activeSubmissions = PendingSubmissions[loggedInUser.ID].Where(p => p.Synced == false && p.MaxRetries != 0 && p.HasFatalError == false).ToArray();
                                    if (activeSubmissions.Length == 0) {
                                        break;
                                    }
                                    // Among the candidates, the first one that is both Ready and
                                    // IsAutomatic runs. If candidates exist but none of them
                                    // qualifies, isSynced ends the loop.
                                    PendingSubmissionDO current = activeSubmissions.FirstOrDefault(a => a.Ready && a.IsAutomatic);
                                    if (current != null) {
                                        try {
                                            // A LocalApplicationException is swallowed and the
                                            // loop continues. Other exceptions reach the outer
                                            // catch. Either way the record is saved afterwards, so
                                            // its state after each attempt is kept in the
                                            // database.
                                            await current.RunProcess(this, true);
                                        } catch (LocalApplicationException laex) {
                                        } finally {
                                            await db.SavePendingSubmission(current);
                                        }
                                    } else {
                                        isSynced = true;
                                    }
                                }
                            } while (!isSynced);
                        } catch (Exception x) {
                            // Any other failure ends the run and sets offline mode.
                            offlineMode = true;
                        } finally {
                            // EndSyncProcess is reached both here, when the task finishes, and in
                            // the outer finally, so it runs twice for every run that started.
                            EndSyncProcess();
                        }
                    });
                } finally {
                    EndSyncProcess();
                }
            }
        }

        /// <summary>
        /// Returns true when the device has no connection. When autoSetOfflineMode is on, it also
        /// puts the app into offline mode with the not-connected message.
        /// </summary>
        protected bool EvaluateOfflineMode() {
            bool result = !Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            if (result && autoSetOfflineMode) {
                SetOfflineMode(true, Strings.device_not_connected);
            }
            return result;
        }

        protected bool EvaluateBatteryStatus() {
            // Always reports true.
            return true;
        }
    }
}
