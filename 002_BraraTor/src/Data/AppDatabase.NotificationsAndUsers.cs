/*
 * Reads and writes notification records, push notifications, login users and app entities on the
 * shared `database` connection. Most methods run their synchronous queries inside Task.Run so
 * callers can await them off the calling thread. The save methods check for an existing row by ID,
 * then use InsertOrReplace. The list loaders filter by app, narrow by notification ID only when it
 * is positive, and return newest-first ObservableCollections. User lookup tries the app's
 * logged-in user first and falls back to the anonymous row.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraraTor.Data.DO;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        /// <summary>
        /// Save App Notification Instance
        /// </summary>
        /// <param name="instanceDO"></param>
        /// <param name="overwrite"></param>
        /// <returns></returns>
        public async Task<bool> SaveAppNotificationInstance(AppNotificationInstanceDO instanceDO, bool overwrite = false)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                bool isSaved = false;
                // A missing primary key means this is a first save, so the method reports true.
                if (database.Find<AppNotificationInstanceDO>(instanceDO.ID) == null) {
                    isSaved = true;
                }
                // With an existing row and overwrite false, nothing is written. The result says
                // whether the row was new, not whether a write happened: an existing row with
                // overwrite true is replaced but still returns false.
                if (isSaved || overwrite)
                {
                    database.InsertOrReplace(instanceDO);
                }
                return isSaved;
            });

        }

        public async Task SaveAppNotification(AppNotificationDataDO notificationDO)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                // The parent row is written first, then its action, then each trigger. These are
                // separate writes, so an exception partway through leaves the earlier rows stored.
                database.InsertOrReplace(notificationDO);
                if (notificationDO.Action != null)
                {
                    var notificationActionDO = notificationDO.Action;
                    database.InsertOrReplace(notificationActionDO);
                    if (notificationDO.Action.Triggers != null)
                    {
                        foreach (NotificationTriggerDO notificationTriggerDO in notificationDO.Action.Triggers)
                        {
                            database.InsertOrReplace(notificationTriggerDO);
                        }
                    }
                }
            });

        }

        public async Task<bool> SavePushNotification(PushNotificationDO instanceDO, bool overwrite = false)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                bool isSaved = false;
                if (database.Find<PushNotificationDO>(instanceDO.ID) == null)
                {
                    isSaved = true;
                }
                if (isSaved || overwrite)
                {
                    database.InsertOrReplace(instanceDO);
                }
                return isSaved;
            });
        }

        public async Task SavePushNotificationOld(PushNotificationDO notificationDO)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    database.InsertOrReplace(notificationDO);
                }
                catch (System.Exception ex)
                {
                    // Write errors are logged and swallowed, so the awaited task completes
                    // normally even when nothing was stored.
                    log.debug(ex.Message);
                }
            });
        }

        public async Task<System.Collections.ObjectModel.ObservableCollection<AppNotificationInstanceDO>> LoadAppNotificationInstances(string loginID, int appID, int notificationID)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                var query = database.Table<AppNotificationInstanceDO>().Where(p => p.AppID == appID && p.LoginID == loginID);
                // A notificationID of zero or less applies no extra filter, returning every
                // instance for this login and app.
                if (notificationID > 0) {
                    query = query.Where(p => p.NotificationID == notificationID);
                }
                // Sorting by OccuredOn descending puts the most recent instance first.
                query = query.OrderByDescending(p => p.OccuredOn);
                var listInstances = new System.Collections.ObjectModel.ObservableCollection<AppNotificationInstanceDO>(query.ToList());
                foreach(var instance in listInstances)
                {
                    // Each instance gets its notification through a separate LoadAppNotification
                    // lookup. All of these run on the same background thread as the query.
                    instance.NotificationDO = LoadAppNotification(appID, instance.NotificationID);
                }
                return listInstances;
            });
        }

        /// <summary>
        /// Load All Notifications
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="notificationID"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<PushNotificationDO>> LoadAppPushNotificationInstances(int appID, int notificationID)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                var query = database.Table<PushNotificationDO>().Where(p => p.AppID == appID);
                // As with instances, zero or a negative ID keeps every push notification for the
                // app.
                if (notificationID > 0) {
                    query = query.Where(p => p.NotificationID == notificationID);
                }
                query = query.OrderByDescending(p => p.CreatedOn);
                return new System.Collections.ObjectModel.ObservableCollection<PushNotificationDO>(query.ToList());
            });
        }

        public async Task<PushNotificationDO> LoadPushNotification(int appID, int notificationID)
        {
            // There is no Task.Run here, so the query runs on the calling thread before the
            // returned task completes.
            var query = database.Table<PushNotificationDO>().Where(p => p.AppID == appID);
            if (notificationID > 0)
            {
                query = query.Where(p => p.NotificationID == notificationID);
            }
            // With no ordering applied, FirstOrDefault takes whichever matching row the query
            // yields first. It returns null when nothing matches.
            return query.ToList().FirstOrDefault();
        }

        public async Task<LoginUserDO> GetLoggedInUser(int appID)
        {
            // The anonymous user is consulted only when no app-specific logged-in user exists. The
            // result can still be null if neither row is present.
            var user = await GetLoggedInUserForApp(appID);
            if (user == null)
            {
                user = await GetAnonymousUser();
            }
            return user;
        }

        public async Task<LoginUserDO> GetAnonymousUser()
        {
            return await System.Threading.Tasks.Task.Run(async () =>
            {
                // Matches only rows flagged anonymous; the result is null when no row
                // matches.
                return database.Query<LoginUserDO>("SELECT * FROM LoginUserDO WHERE IsAnonymous = 1").FirstOrDefault();
            });
        }

        public async Task<LoginUserDO> GetLoggedInUserForApp(int appID)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                // The stored AppID is compared as a string, so for example appID 7 is matched as
                // "7".
                string strAppID = appID.ToString();
                var query = database.Table<LoginUserDO>().Where(p => p.AppID == strAppID && p.IsAnonymous == false && p.IsLoggedIn == true);
                // When several rows match, only the first is returned. Its Roles are filled from
                // rows matching both its LoginID and AppID.
                if (query.Count() > 0)
                {
                    var loginUser = query.First();
                    loginUser.Roles = database.Table<UserRoleDO>().Where(p => p.LoginID == loginUser.LoginID && p.AppID == loginUser.AppID).ToList();
                    return loginUser;
                }
                return null;
            });
        }

        public async Task<AppEntityDO> LoadAppEntity(AppEntityDO entity)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                // The lookup uses only the caller's entity ID. The stored row is used as a source
                // of values and is not what gets returned.
                var query = database.Table<AppEntityDO>().Where(p => p.ID == entity.ID);
                if (query.Count() > 0)
                {
                    // copy the properties from DB Copy, then return that
                    AppEntityDO dbEntity = query.First();
                    // Fields are replaced wholesale from the stored field rows. Only RequiresLogin
                    // and SyncFrequency are copied from the stored entity, and every other
                    // property of the passed object is left as it was.
                    entity.Fields = new ObservableCollection<AppEntityFieldDO>(database.Table<AppEntityFieldDO>().Where(p => p.EntityID == entity.ID).ToList());
                    entity.RequiresLogin = dbEntity.RequiresLogin;
                    entity.SyncFrequency = dbEntity.SyncFrequency;
                    // The caller's own instance is returned after being changed. When no stored
                    // row exists, the method returns null and leaves the entity untouched.
                    return entity;
                }
                return null;
            });
        }
    }
}
