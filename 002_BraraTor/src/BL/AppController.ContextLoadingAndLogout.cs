/*
 * Loads entity data and pending or draft submissions into the shared data context, and logs the
 * user out. Entity strings are loaded on a worker thread, then handed to the data context on the
 * main thread. Submissions are reloaded from the database into collections that pages bind to,
 * with flags telling whether any are unsynced or drafted. Logout marks the user logged out and
 * drops login-only entity data off the UI thread, then rebuilds the main page.
 */
using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages;
using BraraTor.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using BraraTor.UI.Pages.Base;
using Miracle.Expressions;
using BraraTor.UI.Controls;
using Miracle.Collections;
using Xamarin;
using Microsoft.AppCenter.Crashes;

namespace BraraTor.BL
{
    public partial class AppController 
    {
        private async Task LoadEntityToContext(AppEntityDO entity)
        {
            using (InsightsFacade.TrackTime("LoadEntityToContext"))
            {
                // The whole body runs on a worker thread; the data-context update inside is only
                // posted to the main thread, so the awaited task can finish before that update
                // runs.
                await Task.Run(() =>
                   {
                       if (entity.Data != null)
                       {
                           // this is the blocking part, do the string loading on a different thread
                           foreach (var ed in entity.Data)
                           {
                               ed.LoadData();
                           }
                       }
                       // on main thread (important, as UI binding is there)
                       BeginInvokeOnMainThread(() => dataContext.SetEntityData(entity, entity.Data));
                   });
            }
        }

        private async Task LoadPendingSubmissions()
        {
            if (metaData != null)
            {
                // Awaited before the reload, so the refilled collections reflect the database
                // after this clearing.
                await db.ClearPastSubmittedPendingSubmissions(loggedInUser, false);

                // Pages show these collections: they are refilled on the main thread.
                await Device.InvokeOnMainThreadAsync(() => db.LoadPendingSubmissions(loggedInUser, metaData.AppEntities, dataContext.PendingSubmissions, false));

                // Reset first, then set true as soon as any collection holds an unsynced item.
                // Example: two keys, the first all synced and the second with one unsynced item,
                // gives true on the second key.
                dataContext.HasPendingSubmissions = false;
                foreach (var ent in dataContext.PendingSubmissions)
                {
                    if (ent.Value.Where(t => !t.Synced).Count() > 0)
                    {
                        dataContext.HasPendingSubmissions = true;
                        break;
                    }
                }

                // Runs once per controller, since the flag is cleared below: every Miscellaneous
                // submission gets Submitting reset to false and is saved. A missing key leaves mis
                // null and skips the loop.
                if (IsFirstTimeLoadingSubmissions)
                {
                    ObservableCollection<PendingSubmissionDO> mis = null;
                    dataContext.PendingSubmissions.TryGetValue("Miscellaneous", out mis);
                    if (mis != null)
                    {
                        foreach (var submission in mis)
                        {
                            submission.Submitting = false;
                            await db.SavePendingSubmission(submission, true);
                        }
                    }

                    IsFirstTimeLoadingSubmissions = false;
                }

                // **** added Draft submissions support using same database table as the submission (true parameter) ***
                if (metaData.ShowDraftsButton)
                {

                    // An existing collection is emptied rather than replaced, so anything already
                    // bound to that instance sees the new items.
                    if (dataContext.DraftSubmissions == null)
                    {
                        dataContext.DraftSubmissions = new ObservableCollection<PendingSubmissionDO>();
                    }
                    else
                    {
                        dataContext.DraftSubmissions.RemoveAll();
                    }
                    var loadDraftSubs = await db.LoadPendingSubmissions(loggedInUser, -1, -1, true);
                    foreach (var x in loadDraftSubs)
                        dataContext.DraftSubmissions.Add(x);
                    // True only when the database returned at least one draft.
                    dataContext.HasDraftSubmissions = dataContext.DraftSubmissions.Count > 0;
                }
            }
        }



        /// <summary>
        /// Prepares first page
        /// </summary>
        public async Task<Page> LoadLoginPage(bool forceUpdate)
        {
            // Builds a new empty page and returns it as an already completed task; nothing is
            // loaded here.
            return await Task.FromResult<MiracleContentPage>(new MiracleContentPage());
        }

        public async Task Logout(bool reset)
        {
            using (InsightsFacade.TrackTime("Logout"))
            {
                // The purge runs on a worker thread and is awaited, so the main page is rebuilt
                // only after the purge.
                await Task.Run(async () =>
                {
                    await PurgeOffLineDataForLogout();
                });

                await InitMainPage(reset, false);
            }
        }

        /// <summary>
        /// Marks the user logged out and drops the rows of the entities that need a login.
        /// </summary>
        private async Task PurgeOffLineDataForLogout()
        {
            // Without a logged-in user there is nothing to mark or delete.
            if (loggedInUser == null)
                return;
            loggedInUser.IsLoggedIn = false;
            // Saved before any deletes, so the stored user is logged out even if a later delete
            // fails.
            await db.SaveUser(loggedInUser);
            if (metaData != null)
                foreach (var entity in metaData.AppEntities.Where(e => e.RequiresLogin))
                {
                    await db.DeleteEntityData(loggedInUser, entity);
                    entity.Data = null;
                    // Data is cleared on this thread, while the data-context clear is posted to
                    // the main thread and not awaited.
                    Device.BeginInvokeOnMainThread(() => dataContext.ClearEntityData(entity));
                }
        }


        #region login


        #endregion

        #region metadata

        #endregion
    }
}
