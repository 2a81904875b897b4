/*
 * Sends the pending submissions stored in the local database to the server, one at a time, and
 * reports progress when run as a forced update. A flag set under a lock stops a second run from
 * starting while one is under way. A forced run can still take over if the earlier run started
 * more than 30 seconds ago. Each submission is matched to a business entity by the first key of
 * its data. Document entities go through the sync action with the user's token, and all others
 * through the form submit action.
 */
using System;
using System.Linq;

using System.Threading.Tasks;

using Xamarin.Forms;

using BraraTor.BL;
using BraraTor.Error;
using BraraTor.Extensions;
using BraraTor.UI.Controls;
using BraraTor.Data.DO;
using BraraTor.Data.DTO;
using BraraTor.Localization;
using BraraTor.UI.Utils;
using BraraTor.Data.DO.Utils;
using BraraTor.Config;

using BraraTor.Transport;
using System.Net.NetworkInformation;
using Plugin.Media;
using Plugin.Media.Abstractions;
using BraraTor.Transport.Messages;
using System.Diagnostics.Contracts;
using BraraTor.Logging;

namespace BraraTor.BL
{
	/// <summary>
	/// This is the partial handling Submit related logic for AppController
	/// </summary>
	public partial class AppController : IDisposable
	{

        public async Task UpdatePendingSubmissions(bool isForceUpdating =false, Action<float, string> progressUpdate = null)
        {            
            // Checking and setting the running flag happen under one lock, so two callers cannot
            // both find it clear and both start.
            lock (s_lockPendingSubmit)
            {
                if (isUpdateRunning)
                {
                    if (isForceUpdating)
                    {
                        DateTime now = DateTime.Now;
                        var updateDuration = now.Subtract(lastUpdatePendingSubmitTimestamp);

                        // A forced run takes over from a run stamped more than 30 seconds ago. For
                        // example, a run that began 45 seconds back is taken over, while one that
                        // began 20 seconds back makes the forced run return without work.
                        if (updateDuration.TotalSeconds > 30)
                        {
                            lock (s_lockPendingSubmit) isUpdateRunning = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                isUpdateRunning = true;
            }
            
            // This stamp is set after the flag is claimed, and it is the start time that later
            // forced runs measure the 30 seconds against.
            lastUpdatePendingSubmitTimestamp = DateTime.Now;

            var pendingSubmissions = await db.GetPendingSubmissionSentDO();

            int entityID;

            if(isForceUpdating)
            {                
                if(progressUpdate != null)
                {
                    // The first progress step reports 0.1 along with the number of pending
                    // submissions fetched.
                    progressUpdate(0.1f, string.Format(Strings.master_update_fetched_pending_count, pendingSubmissions.Count()));
                }
            }

            if (pendingSubmissions.Count() > 0)
            {
                if (Reachability.IsServerReachable())
                {
                    int totalPendingSubmissionCount = pendingSubmissions.Count();

                    float perSubmission = 0f;
                    if (isForceUpdating && totalPendingSubmissionCount > 0)
                    {
                        // This is each submission's share of the progress, so with 4 pending
                        // submissions each finished sync reports 0.25.
                        perSubmission = 1.0f / (float)totalPendingSubmissionCount;
                    }

                    foreach (var p in pendingSubmissions)
                    {
                        // Submissions whose status is NOT_SENT are passed over by this loop.
                        if (p.SubmissionStatus == SubmissionStatus.NOT_SENT)
                        {
                            continue;
                        }

                        // The entity ID is the first key of the submission's data. A submission
                        // with no matching business entity is skipped.
                        entityID = p.Data.Keys.FirstOrDefault();
                        AppEntityDO entity = metaData.BusinessEntities.Where(p2 => p2.ID == entityID).FirstOrDefault();

                        if (entity == null)
                            continue;

                        var pendingSubmission = p;
                        Task<bool> bgsync;
                        if (entity.Type == EntityType.DOCUMENT)
                        {
                            bgsync = RESTServices.PerformSyncAction(metaData.Request.ICC, loggedInUser.Token, pendingSubmission);
                        }
                        else
                        {
                            bgsync = RESTServices.PerformFormSubmitAction(metaData.Request.ICC, pendingSubmission);
                        }

                        bgsync.ContinueWith(r =>
                        {                            
                            if (isForceUpdating)
                            {                                
                                if (progressUpdate != null)
                                {
                                    progressUpdate(perSubmission, string.Format(Strings.master_update_updated_count_report, entity.PageOptions.PageTitle.Trim('\''), string.Empty));
                                }
                            }
                            if (isForceUpdating && pendingSubmission.HasFatalError)
                            {
                                var t = CreateSupportTicket(pendingSubmission, loggedInUser.Token);
                                Task.WaitAll(new Task[]
                                {
                                    t
                                });
                            }
                        });
                        // Waiting here makes each sync finish before the next submission starts,
                        // so submissions are sent one after another.
                        bgsync.Wait();
                        bgsync.ContinueWith((r) =>
                        {
                            if (isForceUpdating && pendingSubmission.HasFatalError)
                            {
                                var t = CreateSupportTicket(pendingSubmission, loggedInUser.Token);
                                Task.WaitAll(new Task[]
                                {
                                    t
                                });
                            }
                        });
                    }
                }

                else if (isForceUpdating)
                {
                    if (progressUpdate != null)
                    {
                        // When the server cannot be reached, a forced run reports 0.1 with a
                        // no-connection message and sends nothing.
                        progressUpdate(0.1f, Miracle_MS.Localization.Strings.force_update_no_connection);
                    }

                }
            }

            // Clearing the flag lets the next call run. The early returns above leave the flag as
            // the other run set it.
            isUpdateRunning = false;

        }

    }
}
