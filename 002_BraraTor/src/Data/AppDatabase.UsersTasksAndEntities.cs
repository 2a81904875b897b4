/*
 * Stores and loads logins with their roles, tasks, search users, app entities with their fields
 * and data rows, and notification records in the local SQLite database held in the inherited
 * database field. Every method wraps its synchronous SQLite.Net calls in Task.Run, so callers
 * await the work off the calling thread. Create hands back one shared AppDatabase kept in
 * AppDatabaseHolder. Logins and roles are linked only by matching LoginID and AppID, so the
 * methods that save, load and delete a user each handle the role rows themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using SQLite.Net;
using BraraTor.Data.DO;
using BraraTor.Data;
using XLabs.Ioc;
using Newtonsoft.Json;
using Miracle.Collections;
using BraraTor.Data.DO.Enums;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        public async Task<AppDatabase> Create()
        {
            // Returns the shared instance rather than this one; it is built lazily the first time
            // it is needed.
            return await Task.Run(() =>
            {
                // The lock makes the null check and the construction one step, so two concurrent
                // first calls still end up with the same instance.
                lock (AppDatabaseHolder.mutex)
                {
                    if (AppDatabaseHolder.instance == null)
                    {
                        AppDatabaseHolder.instance = new AppDatabase();
                    }
                    return AppDatabaseHolder.instance;
                }
            });
        }

        /// <summary>
        /// Deletes all pending submissions.
        /// </summary>
        /// <returns></returns>
        public async Task DeleteAll()
        {
            // Clears only the PendingSubmissionDO table despite the general name.
            await Task.Run(() =>
            {
                Type type = typeof(PendingSubmissionDO);
                try
                {
                    TableMapping map = database.GetMapping(type);
                    // The table is emptied only if its mapping has a primary key; otherwise the
                    // exception below is raised.
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    // The catch logs any failure and does not rethrow it, so an awaiting caller
                    // sees the task finish normally even when nothing was deleted.
                    database.Execute("delete from " + map.TableName, 1);
                }
                catch (Exception ex)
                {
                    // log the exception
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            });
        }

        public async Task SaveTask(TaskDO taskDO)
        {
            await Task.Run(() =>
            {
                // Inserts a new row or replaces the row that has the same primary key, so saving
                // the same task again updates it.
                database.InsertOrReplace(taskDO);
            });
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


        #region "Login"

        /// <summary>
        /// Save Login data.
        /// </summary>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        public async Task SaveUser(LoginUserDO loginUser)
        {
            await Task.Run(() =>
           {
               // A null user is ignored and nothing is written.
               if (loginUser != null)
               {
                   loginUser.PrepareForSerialization();

                   //add our logged in user
                   database.InsertOrReplace(loginUser);

                   //remove all roles that we have for this app / login
                   foreach (var role in database.Table<UserRoleDO>().Where(p => p.LoginID == loginUser.LoginID && p.AppID == loginUser.AppID).ToList())
                   {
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

        public async Task<LoginUserDO> LoadExistingUser(int appID, string loginID)
        {
            return await Task.Run(() =>
                    {
                        // AppID is compared as a string, so the number is converted before the
                        // query. For example, 7 becomes "7".
                        string strAppID = appID.ToString();

                        TableQuery<LoginUserDO> loadRepeats = database.Table<LoginUserDO>().Where(p => p.AppID == strAppID && p.LoginID == loginID);

                        // Returns null when no matching row exists; otherwise the first match is
                        // used.
                        if (loadRepeats.Count() > 0)
                        {
                            LoginUserDO loginUser = loadRepeats.First();

                            // Roles are not stored on the user row, so they are reloaded by the
                            // same LoginID and AppID keys.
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
                        database.Delete<LoginUserDO>(loginUser);
                        // Only the roles listed on the object are removed; Roles must be non-null,
                        // as it is after LoadExistingUser.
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
                // Empties both tables outright, whatever their keys.
                database.DeleteAll<AppEntityDO>();
                database.DeleteAll<AppEntityDataDO>();
            });
        }


        public async Task DeleteEntityData(AppEntityDO entityDO)
        {
            await Task.Run(() =>
               {
                   // Deletes only the data rows on the object; the entity row itself is kept.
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

                   // Fields must be non-null; each field is upserted after its entity.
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
                // When Data is null nothing is written and ModifiedOn is left unchanged.
                if (entity.Data != null)
                {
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
                    // One timestamp is taken for the whole batch, so every row saved together gets
                    // the same ModifiedOn.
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
                // A null task is ignored; otherwise the single upsert runs inside its own
                // transaction.
                if (task != null)
                {
                    database.BeginTransaction();

                    database.InsertOrReplace(task);

                    database.Commit();
                }
            });
        }

        public async Task<bool> CreateNotificationInstance(AppNotificationInstanceDO instanceDO, bool overwrite = false)
        {
            return await Task.Run(() =>
                    {
                        bool newMessage = false;

                        // A row counts as new only when no record with this ID exists yet.
                        if (database.Find<AppNotificationInstanceDO>(instanceDO.ID) == null)
                        {
                            newMessage = true;
                        }

                        // With overwrite set, an existing record is replaced but the method still
                        // returns false. For example, an existing ID with overwrite true is
                        // updated and returns false, while an unknown ID is inserted and returns
                        // true.
                        if (newMessage || overwrite)
                        {
                            database.InsertOrReplace(instanceDO);
                        }

                        return newMessage;
                    });
        }

        public async Task<bool> CreatePushNotificationInstance(PushNotificationDO instanceDO, bool overwrite = false)
        {
            return await Task.Run(() =>
                    {
                        bool newMessage = false;
                        // Follows the same rules as CreateNotificationInstance for push
                        // notifications: the result is true only for an ID that was not stored
                        // before.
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
