/*
 * Stores and queries pending submissions, notifications and app entities in the local SQLite
 * database held in `database`. Most methods wrap their synchronous SQLite.Net calls in Task.Run so
 * the work happens on a pool thread. Saving a submission is an upsert: update first, and insert if
 * nothing matched. Loading groups submissions by entity name, with an extra "Miscellaneous" group.
 * Clearing removes synced submissions older than seven days before the newest sync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using BraraTor.Data.DO;

using Newtonsoft.Json;

using SQLite.Net;


using XLabs.Ioc;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        /// <summary>
        /// Loads the entities whose AppID matches the metadata, then awaits LoadEntity on each of
        /// them in turn.
        /// </summary>
        public async Task LoadRelatedEntities(AppMetaDataDO md)
        {
            await Task.Run(async () =>
            {
                // Assigns a new collection rather than refilling the existing one, and the
                // assignment happens on the pool thread.
                md.AppEntities = new ObservableCollection<AppEntityDO>(database.Table<AppEntityDO>().Where(p => p.AppID == md.AppID).ToList());

                foreach (var e in md.AppEntities)
                {
                    await LoadEntity(e);
                }
            });
        }

        public async Task DeletePendingSubmission(PendingSubmissionDO submissionDO)
        {
            await Task.Run(() =>
            {
                database.Delete(submissionDO);
            });
        }

        /// <summary>
        /// Writes the row of a stored submission; one no longer stored stays away.
        /// </summary>
        public async Task UpdatePendingSubmission(PendingSubmissionDO submissionDO)
        {
            await Task.Run(() => database.Update(submissionDO));
        }

        /// <summary>
        /// When serialize is true, Serialize is awaited before the write, so the row is stored only
        /// after that call completes.
        /// </summary>
        public async Task SavePendingSubmission(PendingSubmissionDO submissionDO, bool serialize = false)
        {
            await Task.Run(async () =>
            {
                if (serialize)
                {
                    await submissionDO.Serialize();
                }

                // Update returns the number of rows it changed; 0 means no row has this primary
                // key yet.
                var rowsUpdated = database.Update(submissionDO);

                if (rowsUpdated == 0)
                {
                    database.Insert(submissionDO);
                }
                
            });
        }        

        public async Task DeletePushNotification(PushNotificationDO notificationInstance)
        {
            await Task.Run(() =>
            {
                database.Delete(notificationInstance);
            });
        }
        

        public async Task DeleteAppNotificationInstance(AppNotificationInstanceDO notificationInstance)
        {
            await Task.Run(() =>
            {
                database.Delete(notificationInstance);
            });
        }
        

        public async Task<Dictionary<string, ObservableCollection<PendingSubmissionDO>>> LoadPendingSubmissions(LoginUserDO login, IEnumerable<AppEntityDO> entities, Dictionary<string, ObservableCollection<PendingSubmissionDO>> result = null, bool drafts = false)            
        {
            // Runs in the caller's context: a passed dictionary's collections are refilled there
            // (the shown ones on the main thread, AppController.LoadPendingSubmissions); each query
            // runs on a pool thread.
            {                
                if (result == null)
                {
                    result = new Dictionary<string, ObservableCollection<PendingSubmissionDO>>();
                }

                foreach (var e in entities)
                {
                    // Each entity's group is loaded in turn, keyed by the entity's Name.
                    await LoadPendingSubmissions(result, e.Name, login, e.ID, drafts);
                }

                // Loaded last, under entity ID 0.
                await LoadPendingSubmissions(result, "Miscellaneous", login, 0, drafts);

                return result;
            }
            
        }

        public async Task ClearPastSubmittedPendingSubmissions(LoginUserDO login, bool drafts = false)
        {
            await Task.Run(() =>
            {
                // A null login queries rows with a null LoginID.
                var loginID = login == null ? null : login.LoginID;

                // Ascending order by SyncedOn puts the newest sync last.
                var synced = database.Table<PendingSubmissionDO>().Where(p => p.LoginID == loginID && p.Draft == drafts).Where(p => p.Synced == true).OrderBy(t => t.SyncedOn).ToList();

                if (synced != null && synced.Count > 0)
                {
                    var lastDate = synced[synced.Count - 1].SyncedOn;
                    // The cutoff is measured from the newest sync, not from the current time. For
                    // example, if the newest sync is on the 20th, the cutoff is the 13th.
                    var sevenDaysOld = lastDate.AddDays(-7);

                    // The comparison is strict, so a row synced exactly at the cutoff is kept.
                    var deleteSynced = database.Table<PendingSubmissionDO>().Where(p => p.LoginID == loginID && p.Draft == drafts).Where(p => p.Synced == true).Where(p => p.SyncedOn < sevenDaysOld).ToList();

                    if (deleteSynced != null && deleteSynced.Count > 0)
                    {
                        foreach (var e in deleteSynced)
                        {
                            database.Delete(e);
                        }
                    }
                }
            });
        }
    }
}
