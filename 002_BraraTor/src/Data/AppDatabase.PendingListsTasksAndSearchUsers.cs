/*
 * Keeps the local SQLite store of pending submissions, tasks, the anonymous user and search users,
 * and reads or writes it for the app. Most reads and writes run inside Task.Run so the database
 * call leaves the caller's thread. Pending-submission queries narrow step by step by login, draft
 * flag, optional type and entity ID, then sort by creation time. Task and search-user writes use
 * InsertOrReplace and log failures instead of throwing. The anonymous user is reused if one is
 * stored, otherwise created, tokenised and saved.
 */
using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.Models;
using BraraTor.Data.Serialization;
using BraraTor.Security;
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        /// <summary>
        /// Fills result[entityName] with every submission type for the login, entity and draft
        /// flag, reusing the existing collection instance if there is one.
        /// </summary>
        public async Task LoadPendingSubmissions(
            Dictionary<string, ObservableCollection<PendingSubmissionDO>> result,
            string entityName, LoginUserDO login, int entityID, bool drafts)
        {
            // A new collection is added only for an unseen key; otherwise RemoveAll is called on
            // the existing one before the refill.
            if (!result.ContainsKey(entityName))
                result[entityName] = new ObservableCollection<PendingSubmissionDO>();
            else
                result[entityName].RemoveAll();

            // Passing -1 as the type skips the type filter, so submissions of all types are added.
            foreach (var p in (await LoadPendingSubmissions(login, -1, entityID, drafts))) {
                result[entityName].Add(p);
            }
        }

        public async Task<List<PendingSubmissionDO>> LoadPendingSubmissions(LoginUserDO login, int _type, int entityID, bool drafts)
        {
            return await Task.Run(() => loadPendingSubmissions(login, _type, entityID, drafts));
        }
        public async Task<List<PendingSubmissionDO>> LoadPendingSubmissions(LoginUserDO login, SubmissionType _type, int entityID, bool drafts)
        {
            return await LoadPendingSubmissions(login, (int)_type, entityID, drafts);
        }
        /// <summary>
        /// Filters run in order, and each is added only when its argument asks for it: a negative
        /// _type keeps every type, and entityID above 0 matches that entity while exactly 0 matches
        /// rows stored with EntityID 0.
        /// </summary>
        private List<PendingSubmissionDO> loadPendingSubmissions(LoginUserDO login, int _type, int entityID, bool drafts)
        {
            var loginID = login?.LoginID;
            var neddToDeSerializeList = database.Table<PendingSubmissionDO>()
                                                               .Where(p => p.LoginID == loginID
                                                                        && p.Draft == drafts);
            if (_type >= 0)
                neddToDeSerializeList = neddToDeSerializeList
                                                               .Where(p => p.DataType == (SubmissionType)_type);

            if (entityID > 0)
                neddToDeSerializeList = neddToDeSerializeList
                                              .Where(p => p.EntityID == entityID);
            else if (entityID == 0)
                neddToDeSerializeList = neddToDeSerializeList
                                              .Where(p => p.EntityID == 0);

            var result = neddToDeSerializeList.OrderBy(t => t.CreatedOn).ToList();
            // LoadEntityIDList is called on each row before the list is returned, so callers
            // receive rows already processed this way.
            foreach (var p in result)
                p.LoadEntityIDList();
            return result;
        }

        public async Task AddOrUpdateTaskAsync(TaskDO taskDO)
        {
            await Task.Run(() =>
            {
                // An exception is logged by message only and not rethrown, so the awaited task
                // still completes normally if the write fails.
                try
                {
                    database.InsertOrReplace(taskDO);
                }
                catch (Exception ex)
                {
                    log.debug(ex.Message);
                }
                return;
            });
        }

        public async Task<ObservableCollection<TaskDO>> LoadTaskInstances(int appID, string userName, int taskID = -1)
        {
            return await Task.Run(() =>
            {
                var neddToDeSerializeList = database.Table<TaskDO>()
                                                 .Where(p => p.AppID == appID && p.AssignedTo == userName.ToLower());
                // A taskID of 0 or below keeps all of the user's tasks; a positive one narrows the
                // result to that single ID.
                if (taskID > 0)
                    neddToDeSerializeList = neddToDeSerializeList
                                                   .Where(p => p.ID == taskID);

                // The most recently modified task comes first.
                neddToDeSerializeList = neddToDeSerializeList.OrderByDescending(p => p.ModifiedOn);

                var itemsList = neddToDeSerializeList.ToList();

                return new ObservableCollection<TaskDO>(itemsList);
            });
        }

        public async Task RemoveTaskAsync(TaskDO taskDO)
        {
            await Task.Run(() =>
            {
                // There is no catch here, so a failed delete surfaces to the caller through the
                // awaited task.
                database.Delete(taskDO);
                return;
            });
        }

        public async Task<LoginUserDO> GetAnonymousUserAsync()
        {
            var anonymous = database.Table<LoginUserDO>().Where(p => p.IsAnonymous == true);
            // The first stored anonymous user is returned with an empty role list and IsLoggedIn
            // false. These changes are not saved back.
            if (anonymous.Count() > 0) {
                var anon = anonymous.First();
                anon.Roles = new List<UserRoleDO>();
                anon.IsLoggedIn = false;
                return anon;
            }
            var now = DateTime.UtcNow;
            // The tick count makes LoginID and ID unique for each new anonymous user. For example,
            // ticks 638000000000000000 give "Anonymous.User.638000000000000000".
            var ticks = now.Ticks;
            var user = new LoginUserDO
            {
                DisplayName = AppShellConfig.Settings.AnonymousUserDisplayName,
                FirstName = AppShellConfig.Settings.AnonymousUserFirstName,
                FullName = $"{AppShellConfig.Settings.AnonymousUserFirstName} {AppShellConfig.Settings.AnonymousUserLastName} {ticks}",
                LastName = AppShellConfig.Settings.AnonymousUserLastName,
                LoginID = $"Anonymous.User.{ticks}",
                IsAnonymous = true,
                IsLoggedIn = false,
                ID = $"Anonymous.User.{ticks}",
            };
            // The token is a hash of a security token built from the LoginID, the same UTC time
            // and the "AnonymousToken" label.
            user.Token = Cryptography.GenerateHash(SecurityManager.GenerateSecurityToken(user.LoginID, now, "AnonymousToken"));

            // The new user is stored before being returned, so the next call finds it and does not
            // create another one.
            await this.SaveUser(user);

            return user;
        }

        // search user

        public async Task<ObservableCollection<SearchUserDO>> LoadSearchUsersInstances(int appID)
        {
            return await Task.Run(() =>
            {
                var itemsList = database.Table<SearchUserDO>().Where(p => p.AppID == appID).ToList();
                return new ObservableCollection<SearchUserDO>(itemsList);
            });
        }

        /// <summary>
        /// Like AddOrUpdateTaskAsync, this replaces a row with the same key and logs any exception
        /// without rethrowing.
        /// </summary>
        public async Task AddSearchUserAsync(SearchUserDO userDO)
        {
            await Task.Run(() =>
            {
                try
                {
                    database.InsertOrReplace(userDO);
                }
                catch (Exception ex)
                {
                    log.debug(ex.Message);
                }
                return;
            });
        }
    }
}
