using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using SQLite.Net;
using BraraTor.Data.DO;
using BraraTor.Data;
using SQLite.Net.Async;
using XLabs.Ioc;
using BraraTor.Data.NetData;
using Newtonsoft.Json;
using Miracle.Collections;
using BraraTor.Data.DO.Enums;

namespace BraraTor.Data
{
    public partial class ObneTix : LocalDatabase
    {
        /// <summary>
        /// Returns the one shared instance. The null check runs inside the lock, so callers racing
        /// on the thread pool still build the database only once.
        /// </summary>
        public async Task<ObneTix> Create()
        {
            return await Task.Run(() =>
            {
                lock (ObneTixHolder.mutex)
                {
                    if (ObneTixHolder.instance == null)
                    {
                        ObneTixHolder.instance = new ObneTix();
                    }
                    return ObneTixHolder.instance;
                }
            });
        }

        /// <summary>
        /// Deletes all pending submissions.
        /// </summary>
        /// <returns></returns>
        public override async Task DeleteAll()
        {
            await Task.Run(() =>
            {
                // Only the pending submissions table is cleared. Other tables keep their rows.
                Type type = typeof(PendingSubmissionDO);
                try
                {
                    TableMapping map = database.GetMapping(type);
                    // A table without a primary key is refused. The NotSupportedException goes to
                    // the catch below, so this method only logs a warning and never throws to the
                    // caller.
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    database.Execute("delete from " + map.TableName, 1);
                }
                catch (Exception ex)
                {
                    // log the exception
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            });
        }

        private async Task LoadToDictionary(LoginUserDO login, string entityName, int entityID, Dictionary<string, ObservableCollection<PendingSubmissionDO>> result, bool drafts)
        {
            // AppID is nullable and is read with Value, so a login without an AppID throws here.
            // Submissions store AppID as a string, so it is compared as text.
            string appID = login.AppID.Value.ToString();

            List<PendingSubmissionDO> pendings;

            // An entityID of -1 or lower loads every submission for the app.
            if (entityID > -1)
                pendings = await database.Table<PendingSubmissionDO>().Where(s => s.AppID == appID && s.EntityID == entityID).ToListAsync();
            else
                pendings = await database.Table<PendingSubmissionDO>().Where(s => s.AppID == appID).ToListAsync();

            // These are the keys of UpdateEntity submissions, newest key first. They give the
            // group numbers used below when drafts is false.
            var keys = from p in pendings
                       where (p as PendingSubmissionDO).SubmissionType == SubmissionType.UpdateEntity
                       orderby (p as PendingSubmissionDO).Key descending
                       select (p as PendingSubmissionDO).Key;

            // Drafts keep only UpdateEntity submissions and are grouped by EntityID. Non-drafts
            // are grouped by the position of their key in the keys list. A key that is not in that
            // list gets -1, so all non-UpdateEntity submissions share one group. For example,
            // UpdateEntity keys 9 and 4 give groups "0" and "1", and a Create submission falls
            // into "-1".
            var records =
                from p in pendings
                where p.EntityName == entityName && p.Drafted == drafts && (drafts ? p.SubmissionType == SubmissionType.UpdateEntity : true)
                group p by drafts ? p.EntityID : keys.ToList().IndexOf(p.Key) into groupPendings
                select groupPendings;

            foreach (var group in records)
            {
                var c = new ObservableCollection<PendingSubmissionDO>(group);

                // Dictionary.Add throws if result already holds a key with the same text. A result
                // that is filled twice, or already has a group key, fails here.
                result.Add(group.Key.ToString(), c as ObservableCollection<PendingSubmissionDO>);
            }
        }

        /// <summary>
        /// An entityID of -1 returns submissions for every entity. Results are always limited to
        /// this login's app, user and drafted flag.
        /// </summary>
        public async Task<List<PendingSubmissionDO>> LoadPendingSubmissions(LoginUserDO login, SubmissionType _type, int entityID = -1, bool drafts = false)
        {
            List<PendingSubmissionDO> list = null;
            try
            {
                string appID = login.AppID.Value.ToString();
                List<PendingSubmissionDO> instances = null;


                if (entityID == -1)
                {
                    instances = await database.Table<PendingSubmissionDO>()
                    .Where(p => p.AppID == appID && p.AppUserID == login.AppUserID && p.Drafted == drafts)
                    .ToListAsync();
                }
                else
                {
                    instances = await database.Table<PendingSubmissionDO>()
                    .Where(p => p.AppID == appID && p.AppUserID == login.AppUserID && p.EntityID == entityID && p.Drafted == drafts)
                    .ToListAsync();
                }

                list = instances.ToList();

            }
            catch (Exception ex)
            {
                // The error is logged and then raised again to the caller.
                log.error(ex.Message, ex);
                throw ex;
            }

            return list;
        }

        /// <summary>
        /// An entityID of -1 returns every entity's submissions for this login and drafted flag.
        /// </summary>
        public async Task<List<PendingSubmissionDO>> LoadPendingSubmissions(LoginUserDO login, int _type = -1, int entityID = -1, bool drafts = false)
        {
            List<PendingSubmissionDO> list = null;
            try
            {
                string appID = login.AppID.Value.ToString();
                List<PendingSubmissionDO> instances = null;


                if (entityID == -1)
                {
                    instances = await database.Table<PendingSubmissionDO>()
                    .Where(p => p.AppID == appID && p.AppUserID == login.AppUserID && p.Drafted == drafts)
                    .ToListAsync();
                }
                else
                {
                    instances = await database.Table<PendingSubmissionDO>()
                    .Where(p => p.AppID == appID && p.AppUserID == login.AppUserID && p.EntityID == entityID && p.Drafted == drafts)
                    .ToListAsync();
                }

                list = instances.ToList();
            }
            catch (Exception ex)
            {
                log.error(ex.Message, ex);
                throw ex;
            }

            return list;
        }

        public async Task SaveTask(TaskDO taskDO)
        {
            await Task.Run(() =>
            {
                database.InsertOrReplace(taskDO);
            });
        }


        /// <summary>
        /// Tasks store AppID as an int and match the user by LoginID. With the default taskID of
        /// -1, all tasks for the user are returned.
        /// </summary>
        public async Task<ObservableCollection<TaskDO>> LoadTaskInstances(int appID, string userName, int taskID = -1)
        {

            if (taskID == -1)
            {
                return new ObservableCollection<TaskDO>(await database.Table<TaskDO>().Where(p => p.AppID == appID && p.LoginID == userName).ToListAsync());
            }
            else
            {
                ObservableCollection<TaskDO> list = new ObservableCollection<TaskDO>(await database.Table<TaskDO>().Where(p => p.AppID == appID && p.LoginID == userName).ToListAsync());
                // The taskID filter runs in memory after all of the user's tasks are loaded.
                List<TaskDO> selectList = list.Where(p => p.TaskID == taskID).ToList<TaskDO>();

                return new ObservableCollection<TaskDO>(selectList);
            }
        }

        public async Task DeleteTaskInstance(TaskDO taskDO)
        {
            await Task.Run(() =>
            {
                database.Delete(taskDO);
            });
        }


        public async Task SaveSearchUser(SearchUserDO userDO)
        {
            await Task.Run(() =>
            {
                database.InsertOrReplace(userDO);
            });
        }

        public async Task<ObservableCollection<SearchUserDO>> LoadSearchUsersInstances(int appID)
        {
            return new ObservableCollection<SearchUserDO>(await database.Table<SearchUserDO>().Where(p => p.AppID == appID).ToListAsync());
        }


        #region "Login"

        /// <summary>
        /// Save Login data.
        /// </summary>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        public async Task SaveLoginData(LoginUserDO loginUser)
        {
            // A null loginUser is ignored.
            await Task.Run(() =>
           {
               if (loginUser != null)
               {
                   // This runs before the row is written, so the stored row reflects the
                   // serialized state.
                   loginUser.PrepareForSerialization();

                   //add our logged in user
                   database.InsertOrReplace(loginUser);

                   //remove all roles that we have for this app / login
                   foreach (var role in database.Table<UserRoleDO>().Where(p => p.LoginID == loginUser.LoginID && p.AppID == loginUser.AppID).ToList())
                   {
                       // Stored roles are removed before the new roles are written. Swapping these
                       // steps would delete the roles just saved, and roles dropped from the login
                       // would otherwise stay in the table.
                       database.Delete(role);
                   }

                   //add roles
                   if (loginUser.Roles != null)
                   {
                       foreach (var role in loginUser.Roles)
                       {
                           database.InsertOrReplace(role);
                       }
                   }
               }
           });
        }

        /// <summary>
        /// The int appID is turned into text because login rows store AppID as a string. Returns
        /// null when no row matches. If several rows match, the first one is used.
        /// </summary>
        public async Task<LoginUserDO> LoadLoginlData(int appID, string loginID)
        {
            return await Task.Run(() =>
                    {
                        string strAppID = appID.ToString();

                        TableQuery<LoginUserDO> loadRepeats = database.Table<LoginUserDO>().Where(p => p.AppID == strAppID && p.LoginID == loginID);

                        if (loadRepeats.Count() > 0)
                        {
                            LoginUserDO loginUser = loadRepeats.First();

                            // Roles are always read again from their own table rather than taken
                            // from the login row.
                            loginUser.Roles = database.Table<UserRoleDO>().Where(p => p.LoginID == loginUser.LoginID && p.AppID == loginUser.AppID).ToList();
                            return loginUser;
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Delete our user login data.
        /// </summary>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        public async Task DeleteLoginData(LoginUserDO loginUser)
        {
            await Task.Run(() =>
                    {
                        // Only the roles on the passed object are deleted, not every role stored
                        // for this login.
                        database.Delete<LoginUserDO>(loginUser);
                        foreach (var role in loginUser.Roles)
                        {
                            database.Delete<UserRoleDO>(role);
                        }
                    });

        }

        #endregion


        public async Task DeleteNotificationsAndInstances()
        {
            await Task.Run(() =>
            {
                // Both the entity table and the entity data table are emptied for all apps.
                database.DeleteAll<AppEntityDO>();
                database.DeleteAll<AppEntityDataDO>();
            });
        }


        public async Task DeleteEntityData(AppEntityDO entityDO)
        {
            await Task.Run(() =>
               {
                   // Only the rows listed in Data are deleted. A null Data deletes nothing.
                   if (entityDO.Data != null)
                   {
                       foreach (AppEntityDataDO entityData in entityDO.Data)
                       {
                           database.Delete(entityData);
                       }
                   }
               });
        }

        public async Task UpdateEntity(AppEntityDO entityDO)
        {
            await Task.Run(() =>
               {
                   database.InsertOrReplace(entityDO);

                   // Fields is enumerated without a null check, so an entity must carry a field
                   // list.
                   foreach (AppEntityFieldDO field in entityDO.Fields)
                   {
                       database.InsertOrReplace(field);
                   }
               });
        }

        public async Task UpdateEntityData(AppEntityDataDO entity)
        {
            await Task.Run(() =>
            {
                // Nothing is written when Data is null, and ModifiedOn is left unchanged.
                if (entity.Data != null)
                {
                    // ModifiedOn is stored in UTC.
                    DateTime utcNow = DateTime.Now.ToUniversalTime();
                    entity.ModifiedOn = utcNow;

                    database.InsertOrReplace(entity);
                    database.Commit();
                }
            });
        }

        public async Task bulkUpsertAppEntityDataDO(AppEntityDO entity)
        {
            await Task.Run(() =>
            {
                if (entity.Data != null)
                {
                    // Every row in one batch gets the same timestamp.
                    DateTime utcNow = DateTime.Now.ToUniversalTime();

                    foreach (AppEntityDataDO d in entity.Data)
                    {
                        d.ModifiedOn = utcNow;
                    }
                    database.InsertOrReplaceAll(entity.Data);
                    database.Commit();
                }
            });
        }

        public async Task bulkUpsertTask(TaskDO task)
        {
            await Task.Run(() =>
            {
                if (task != null)
                {
                    database.BeginTransaction();

                    database.InsertOrReplace(task);

                    database.Commit();
                }
            });
        }

        /// <summary>
        /// Returns true only when no row with this ID existed. With overwrite set, an existing row
        /// is replaced but the result stays false, so callers can still tell that the message is
        /// not new.
        /// </summary>
        public async Task<bool> CreateNotificationInstance(AppNotificationInstanceDO instanceDO, bool overwrite = false)
        {
            return await Task.Run(() =>
                    {
                        bool newMessage = false;

                        if (database.Find<AppNotificationInstanceDO>(instanceDO.ID) == null)
                        {
                            newMessage = true;
                        }

                        if (newMessage || overwrite)
                        {
                            database.InsertOrReplace(instanceDO);
                        }

                        return newMessage;
                    });
        }

        /// <summary>
        /// Follows the same rule as CreateNotificationInstance: true means the ID was unseen, and
        /// overwrite only controls whether an existing row gets replaced.
        /// </summary>
        public async Task<bool> CreatePushNotificationInstance(PushNotificationDO instanceDO, bool overwrite = false)
        {
            return await Task.Run(() =>
                    {
                        bool newMessage = false;
                        if (database.Find<PushNotificationDO>(instanceDO.ID) == null)
                        {
                            newMessage = true;
                        }


                        if (newMessage || overwrite)
                        {
                            database.InsertOrReplace(instanceDO);
                        }

                        return newMessage;
                    });
        }

    }
}
