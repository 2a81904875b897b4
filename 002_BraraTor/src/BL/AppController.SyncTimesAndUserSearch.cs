/*
 * Decides when each app entity should be refreshed from the server, using last-sync times kept
 * either on the entity or in the "SyncTimes" map inside the logged-in user's Variables. It also
 * searches users, from the server when reachable and from the local cache otherwise, creates tasks
 * on the server, and checks the pending-submission queue for an entity. GetLastSyncTime feeds
 * CheckAndUpdateEntityDataFromServer. SetLastSyncTime and SetLastUpdatedTime write the user's
 * Variables and persist the user through db.SaveUser.
 */
using Miracle.Expressions;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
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
        /// <summary>
        /// Returns a status carrying only EntityName when no sync is due; otherwise it returns the
        /// status produced by LoadAppEntityDataFromServer.
        /// </summary>
        private async Task<SyncEntityStatus> CheckAndUpdateEntityDataFromServer(AppEntityDO entity, Action<float,string> progressUpdate, bool isPostLoginSync)
        {

            DateTime lastSyncTime = GetLastSyncTime(entity);

            var syncEntityStatus = new SyncEntityStatus();
            syncEntityStatus.EntityName = entity.Name;

            // A sync is due if SyncFrequency has elapsed, or if MinSyncFrequency has elapsed and
            // the entity holds no data. The stored data is only loaded from the database when
            // entity.Data is null or empty. For example, with SyncFrequency 1h, MinSyncFrequency
            // 5min, a last sync 10 minutes ago and no stored rows, the entity syncs. Entities
            // flagged SyncAtLogin sync only when isPostLoginSync is true.
            if (
                (
                    DateTime.Now - lastSyncTime >= entity.SyncFrequency ||
                    (DateTime.Now - lastSyncTime >= this.MinSyncFrequency && (entity.Data == null || entity.Data.Count == 0 || (await this.db.LoadEntityData(this.loggedInUser, entity)).Count <= 0))
                ) &&
                (!entity.RequiresLogin || IsLoggedIn(false)) && (isPostLoginSync || !entity.SyncAtLogin)
            )
            {
                return await this.LoadAppEntityDataFromServer(entity, null, progressUpdate, true, false, false);
            }
            return syncEntityStatus;
        }

        public async Task<ObservableCollection<SearchUserContext>> LoadSearchUsers(string searchKeyword, string fieldName)
        {
            var users = new ObservableCollection<SearchUserContext>();

            // When online, the server results replace nothing locally and are each saved to the
            // local search-user cache. This cache is what the offline branch below reads.
            if (Reachability.IsConnected() && Reachability.IsServerReachable())
            {
                var result = await this.GetServiceClient().SearchUsersAsync(this.LoggedInUser, new getSearchUserRequest()
                {
                    appID = metaData.AppID,
                    loginToken = this.loggedInUser.Token,
                    searchKeyword = searchKeyword,
                    fieldName = fieldName
                });

                foreach (var u in result)
                {
                    var user = new SearchUserDO(u, this.metaData.AppID);
                    await db.SaveSearchUser(user);
                    users.Add(new SearchUserContext(user));
                }
            }
            else
            {
                var localDB = await AppDatabase.GetInstance();
                var allUsers = await localDB.LoadSearchUsersInstances(this.metaData.AppID);

                // A null fieldName returns every cached user for the app, ignoring searchKeyword.
                if (fieldName == null)
                {
                    foreach (var user in allUsers)
                    {
                        var userCtx = new SearchUserContext(user);
                        users.Add(userCtx);
                    }
                    return users;
                }

                var keywords = new List<string>();
                // Commas separate several keywords and empty pieces are dropped, so "a,,b" gives
                // ["a","b"]. Pieces are not trimmed, so "a, b" yields " b".
                if (searchKeyword.Contains(","))
                {
                    keywords = searchKeyword.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                }
                else
                {
                    keywords.Add(searchKeyword);
                }

                foreach (var user in allUsers)
                {
                    var userCtx = new SearchUserContext(user);
                    // A user matches only when the field exists and its value equals one of the
                    // keywords exactly.
                    if (userCtx.UserDataDictionary.ContainsKey(fieldName) && keywords.Contains(userCtx.UserDataDictionary[fieldName]))
                    {
                        users.Add(userCtx);
                    }
                }

            }

            return users;
        }



        public async Task<MMPTasksResult> CreateTask(string title, string description, string assignedTo, bool approvalTask, DateTime dueDate)
        {
            // Input is validated only when connected; offline callers always get
            // NotConnectedException, even with empty fields.
            if (Reachability.IsConnected() && Reachability.IsServerReachable())
            {
                if (string.IsNullOrEmpty(title))
                {
                    throw new Exception("Please enter task title");
                }
                if (string.IsNullOrEmpty(description))
                {
                    throw new Exception("Please enter task description");
                }
                if (string.IsNullOrEmpty(assignedTo))
                {
                    throw new Exception("Please enter task user");
                }

                return await this.GetServiceClient().CreateTaskAsync(this.loggedInUser, new CreateTasksRequest()
                {
                    appID = appID,
                    approvalTask = approvalTask,
                    assignedTo = assignedTo,
                    description = description,
                    dueDate = dueDate,
                    loginID = this.loggedInUser.LoginID,
                    loginToken = this.loggedInUser.Token,
                    title = title,


                });
            }
            throw new NotConnectedException("You must be connected to the internet in order to create tasks");
        }

        /// <summary>
        /// Does nothing when key is empty or no user is logged in. A null value stores
        /// DateTime.Now.
        /// </summary>
        public async Task SetLastUpdatedTime(string key, DateTime? value = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(key) && this.loggedInUser != null)
                {
                    // Creates the Variables map and the "LastUpdatedTimes" entry on first use so
                    // the lookup below cannot miss.
                    if (this.loggedInUser.Variables == null)
                        this.loggedInUser.Variables = new Dictionary<string, Dictionary<string, dynamic>>();
                    Dictionary<string, dynamic> lastUpdateTimes = new Dictionary<string, dynamic>();
                    if (!this.loggedInUser.Variables.ContainsKey("LastUpdatedTimes"))
                        this.loggedInUser.Variables.Add("LastUpdatedTimes", lastUpdateTimes);

                    lastUpdateTimes = this.loggedInUser.Variables["LastUpdatedTimes"];

                    var v = DateTime.Now;
                    if (value != null && value.HasValue)
                        v = value.Value;
                    //if entity not in vars, set last sync time
                    if (lastUpdateTimes.ContainsKey(key))
                        lastUpdateTimes[key] = v;
                    else
                        lastUpdateTimes.Add(key, v);

                    //update loggedInUser variable with the new sync time
                    this.loggedInUser.Variables["LastUpdatedTimes"] = lastUpdateTimes;

                    await this.db.SaveUser(this.loggedInUser);
                }
            }
            catch (Exception se)
            {
                // Failures, including the save, are logged as warnings and not rethrown, so
                // callers never see them.
                this.log.warn("Error occured while setting lastupdated time for key: " + key, se);
            }
        }


        /// <summary>
        /// Without a logged-in user or Variables, a time is kept on the entity only if it does not
        /// require login. That time is not persisted here.
        /// </summary>
        public async Task SetLastSyncTime(AppEntityDO entity)
        {
            //save current entity sync time
            if ((this.loggedInUser == null || this.loggedInUser.Variables == null) && !entity.RequiresLogin)
            {
                entity.LastSyncTime = DateTime.Now;
            }
            else if (this.loggedInUser != null && this.loggedInUser.Variables != null)
            {
                Dictionary<string, dynamic> syncTimes = new Dictionary<string, dynamic>();
                if (!this.loggedInUser.Variables.ContainsKey("SyncTimes"))
                {
                    this.loggedInUser.Variables.Add("SyncTimes", syncTimes);
                    // A newly created "SyncTimes" map is seeded with a "Miscellaneous" entry set
                    // to DateTime.MinValue.
                    this.loggedInUser.Variables["SyncTimes"].Add("Miscellaneous", DateTime.MinValue);
                }
                syncTimes = this.loggedInUser.Variables["SyncTimes"];

                //if entity not in vars, set last sync time
                if (syncTimes.ContainsKey(entity.Name))
                    syncTimes[entity.Name] = DateTime.Now;
                else
                    syncTimes.Add(entity.Name, DateTime.Now);

                //update loggedInUser variable with the new sync time
                this.loggedInUser.Variables["SyncTimes"] = syncTimes;

                // Unlike SetLastUpdatedTime, errors from this save are not caught and propagate to
                // the caller.
                await this.db.SaveUser(this.loggedInUser);
            }
        }

        /// <summary>
        /// Scans the pending submissions of all app entities, not just this one, because a
        /// submission may list several entity IDs.
        /// </summary>
        public async Task<bool> IsEntityPendingSubmissionInQueue(AppEntityDO entityDO)
        {
            var pl = await this.db.LoadPendingSubmissions(this.loggedInUser, this.metaData.AppEntities.ToList());
            // A null result from the database is treated as an empty queue.
            if (pl != null)
            {
                //iterate each submission list
                foreach (var s in pl.Values)
                {
                    foreach (var submission in s)
                    {
                        // Submissions already synced are ignored; only unsynced ones that list
                        // this entity's ID count as pending.
                        if (!submission.Synced && submission.EntityIDList != null && submission.EntityIDList.Contains(entityDO.ID))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public DateTime GetLastSyncTime(AppEntityDO entity)
        {
            // With no user-level "SyncTimes", entities that do not require login fall back to
            // their own LastSyncTime. Login-only entities skip this branch and end at
            // DateTime.MinValue.
            if (loggedInUser == null || loggedInUser.Variables == null || !loggedInUser.Variables.ContainsKey("SyncTimes"))
            {
                if (!entity.RequiresLogin)
                {
                    return entity.LastSyncTime;
                }
            }

            if (loggedInUser != null && loggedInUser.Variables != null && loggedInUser.Variables.ContainsKey("SyncTimes"))
            {
                Dictionary<string, object> syncTimes = loggedInUser.Variables["SyncTimes"];

                if (syncTimes.ContainsKey(entity.Name))
                {
                    // Stored values are cast straight to DateTime.
                    return (DateTime)syncTimes[entity.Name];
                }

                // A non-default entity time for an entity that does not require login is copied
                // into the user's "SyncTimes" map. The map changes only in memory; nothing is
                // saved here.
                if (entity.LastSyncTime != DateTime.MinValue && !entity.RequiresLogin)
                {
                    syncTimes.Add(entity.Name, entity.LastSyncTime);
                    loggedInUser.Variables["SyncTimes"] = syncTimes;
                    return entity.LastSyncTime;
                }
            }

            // DateTime.MinValue makes DateTime.Now minus it exceed any frequency, so
            // CheckAndUpdateEntityDataFromServer treats the entity as due, subject to its login
            // conditions.
            return DateTime.MinValue;
        }
    }
}
