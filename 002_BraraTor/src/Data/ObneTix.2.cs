using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using BraraTor.Data.DO;
using BraraTor.Config;
using SQLite.Net;
using System.Linq;
using BraraTor.Security;
using SQLite.Net.Interop;

namespace BraraTor.Data
{
    public partial class ObneTix : LocalDatabase
    {
        private BraraTor.Logging.Logger log = BraraTor.Logging.Logger.GetInstance("ObneTix");
        private SQLiteConnectionWrapper database;
        private bool forceResync = false;

        private ObneTix()
            : base("ObneTix.db3", AppShellConfig.Settings.VersionCode)
        { 
            database = Connection;
        }

        /// <summary>
        /// Creates the shared instance on first call; the check is not locked, so concurrent first
        /// calls can each build one.
        /// </summary>
        public async static Task<ObneTix> GetInstance()
        {
            if (ObneTix.Instance == null)
            {
                ObneTix.Instance = GetInstanceInternal<ObneTix>();
            }
            return (ObneTix)ObneTix.Instance;
        }

        /// <summary>
        /// Clears the rows of each listed table while keeping the tables; a failure on one table is
        /// logged and the rest are still cleared.
        /// </summary>
        public void OnDropDatabase()
        {
            var tableTypes = new Type[] { typeof(AppSettingDataDO), 
                typeof(WebViewCredentialsDO), 
                typeof(AppNotificationDataDO), 
                typeof(AppNotificationInstanceDO), 
                typeof(NotificationActionDO),
                typeof(NotificationTriggerDO),
                typeof(PendingSubmissionDO),
                typeof(AppEntityDataDO), 
                typeof(LoginUserDO),
                typeof(UserRoleDO),
                typeof(TaskDO),
                typeof(SearchUserDO)
            }; 
            foreach (Type type in tableTypes)
            {
                try
                {
                    var map = database.GetMapping(type);
                    // Tables without a primary key are skipped with a logged warning instead of
                    // being cleared.
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    // Push data and push notification tables are not in this list, so their rows
                    // survive this clear.
                    int count = database.Execute("delete from " + map.TableName, 1);
                }
                catch (Exception ex)
                {
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            }
        }


        public async Task ClearPendingSubmissionDO()
        {
            var tableTypes = new Type[] { typeof(PendingSubmissionDO)};
            foreach (Type type in tableTypes)
            {
                try
                {
                    var map = database.GetMapping(type);
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    int count = database.Execute("delete from " + map.TableName);
                }
                catch (Exception ex)
                {
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            }
        }


        /// <summary>
        /// Clears only the per-user task table, for a logout that keeps app-wide data.
        /// </summary>
        public void OnDropUserSpecificDatabase()
        {
            var tableTypes = new Type[] {  
                typeof(TaskDO)
            };
            foreach (Type type in tableTypes)
            {
                try
                {
                    var map = database.GetMapping(type);
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    int count = database.Execute("delete from " + map.TableName, 1);
                }
                catch (Exception ex)
                {
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            }
        }

        /// <summary>
        /// A fresh database is created using version 0 as the starting version.
        /// </summary>
        protected override void OnCreate(SQLiteConnectionWrapper database)
        {
            CreateTables(database, 0, AppShellConfig.Settings.VersionCode);  
        }

        protected override void OnUpgrade(SQLiteConnectionWrapper database, int fromVersion, int toVersion)
        {
            CreateTables(database, fromVersion, toVersion);   
        }

        /// <summary>
        /// Creating all tables is used for both create and upgrade; one failure stops the rest of
        /// the list but is only logged.
        /// </summary>
        private void CreateTables(SQLiteConnectionWrapper database, int fromVersion, int toVersion)
        {
            try
            {
                database.CreateTable(typeof(AppSettingDataDO));
                database.CreateTable(typeof(WebViewCredentialsDO));
                database.CreateTable(typeof(AppNotificationDataDO));
                database.CreateTable(typeof(AppNotificationInstanceDO));
                database.CreateTable(typeof(NotificationActionDO));
                database.CreateTable(typeof(NotificationTriggerDO));
                database.CreateTable(typeof(PendingSubmissionDO));
                database.CreateTable(typeof(AppEntityDataDO));
                database.CreateTable(typeof(LoginUserDO));
                database.CreateTable(typeof(UserRoleDO));
                database.CreateTable(typeof(PushDataDO));
                database.CreateTable(typeof(PushNotificationDO));
                database.CreateTable(typeof(TaskDO));
                database.CreateTable(typeof(SearchUserDO));
            }
            catch (Exception ex)
            {
                log.warn(string.Format("Error creating table"), ex);
            }
            // Set after every create or upgrade, even one that failed, so a full resync is
            // requested.
            forceResync = true;
        }


     
        public async Task SaveUser(LoginUserDO loginUser)
        {
            database.InsertOrReplace(loginUser);
            foreach (LoginUserRoleDO role in loginUser.Roles)
            {
                database.InsertOrReplace(role);
            }
        }


        public async Task<LoginUserDO> LoadExistingUser(Int32 appID, string loginID)
        {
            // Roles are looked up by UserID equal to the login ID, not by app, so the same login
            // under two apps shares its role rows.
            var user = database.Table<LoginUserDO>().Where(p => p.AppID == appID && p.LoginID == loginID).FirstOrDefault();            
            // Throws when no user matches, because user is dereferenced without a null check.
            user.Roles = database.Table<LoginUserRoleDO>().Where(p => p.UserID == loginID).ToList();
            return user; 
        } 


        public async Task DeleteLoggedInUser(LoginUserDO loginUser)
        {
            database.Delete(loginUser);
            foreach (LoginUserRoleDO role in loginUser.Roles)
            {                
                database.Delete(role);
            }
        }


        public async Task DeleteEntityData(LoginUserDO loginUser, AppEntityDO entityDO)
        {             
            // Deletes one row per query until none match EntityID; the loginUser argument is not
            // used, so rows for every user of the entity go.
            while (true)
            {
                var data = database.Table<AppEntityDataDO>().Where(p => p.EntityID == entityDO.ID).FirstOrDefault();
                if (data != null)
                {
                    database.Delete(data);
                }
                else break;
            }
           
        }

        public async Task SaveEntity(AppEntityDO entityDO)
        {  
            database.InsertOrReplace(entityDO);
            // Commit is called so the entity row is written before this returns.
            database.Commit();
        }

        public async Task SaveEntityData(AppEntityDO entity, LoginUserDO loggedInUser)
        {      

            // The work is started and not awaited, so the returned task completes before any row
            // is written and exceptions inside are not seen by the caller.
            Task.Factory.StartNew(() => {

                if (entity.Data != null)
                {
                    // One UTC timestamp is shared by every row in this batch so the cleanup pass
                    // below can tell fresh rows from stale ones.
                    DateTime now = DateTime.Now.ToUniversalTime();

                    foreach (AppEntityDataDO row in entity.Data)
                    {
                        row.ModifiedOn = now;
                        database.InsertOrReplace(row);
                    }
                    database.Commit();

                    // Rows for this entity and user that were not in entity.Data keep an older
                    // ModifiedOn and are removed here, so the table ends up mirroring entity.Data.
                    foreach (AppEntityDataDO row in GetEntityDataRecords(loggedInUser, entity))
                    {   
                        // ModifiedOn is compared as text, so rows stamped in this pass match by
                        // value at second resolution; any stored row whose text differs from this
                        // pass's stamp is deleted.
                        if (!row.ModifiedOn.ToString().Equals(now.ToString()) )
                        {
                            database.Delete(row);
                        }
                    }
                }
            });
        }

        public void SaveEntityDataSync(AppEntityDO entity, LoginUserDO loggedInUser)
        {  
            if (entity.Data != null)
            {
                // Same stamp-then-prune sequence as SaveEntityData, but run on the calling thread
                // so the table is updated before this returns.
                DateTime now = DateTime.Now.ToUniversalTime();

                foreach (AppEntityDataDO row in entity.Data)
                {
                    row.ModifiedOn = now;
                    database.InsertOrReplace(row);
                }
                database.Commit();

                foreach (AppEntityDataDO row in GetEntityDataRecords(loggedInUser, entity))
                {
                    // A row is kept only if its stamp renders to the same text as this pass's
                    // time; every other row for this entity and user is deleted.
                    if (!row.ModifiedOn.ToString().Equals(now.ToString()))
                    {
                        database.Delete(row);
                    }
                }
            }
        }

        public async Task UpdateEntityDataDO(AppEntityDataDO entity)
        {
            database.InsertOrReplace(entity);
        }



        /// <summary>
        /// This overload takes a PushNotificationDO but checks existence through
        /// LoadAppNotificationInstance.
        /// </summary>
        public async Task<bool> SaveAppNotificationInstance(PushNotificationDO instanceDO, bool overwrite = true)
        {
            // Existence is checked first so a caller can pass overwrite false to keep an already
            // stored message; the result is true only for a newly inserted one.
            bool messageExists = await this.LoadAppNotificationInstance(instanceDO.ID);
            if (messageExists && overwrite)
            {
                database.Update(instanceDO);
            }
            else if (!messageExists)
            {
                database.InsertOrReplace(instanceDO); 
            }
            // True means the message was new; false means it already existed, whether or not it
            // was overwritten.
            return !messageExists;
        }


        public async Task<bool> SaveAppNotificationInstance(AppNotificationInstanceDO instanceDO, bool overwrite = true)
        {
            bool messageExists = await this.LoadAppNotificationInstance(instanceDO.ID);
            if (messageExists && overwrite)
            {
                database.Update(instanceDO);
            }
            else if (!messageExists)
            {
                database.InsertOrReplace(instanceDO);
            }
            return !messageExists;
        }

        public async Task SaveAppNotification(AppNotificationDataDO notificationDO)
        {
            database.InsertOrReplace(notificationDO);            
        }

        public async Task<bool> SavePushNotificationInstance(PushNotificationDO instanceDO, bool overwrite = true)
        {
            bool messageExists = await this.LoadPushNotificationInstance(instanceDO.ID);
            if (messageExists && overwrite)
            {
                database.Update(instanceDO);
            }
            else if (!messageExists)
            {
                database.InsertOrReplace(instanceDO);
            }
            return !messageExists;
        }

        public async Task SavePushNotification(PushNotificationDO notificationDO)
        { 
      
            // TopicID is forced to 0 when null so the push row is stored with a value instead of
            // null.
            if (notificationDO.Push.TopicID == null)
                notificationDO.Push.TopicID = 0;
      

            // A push without a template gets an empty one so the template row can always be saved;
            // title and subtitle are copied into it only when the push does not just open the app.
            if (notificationDO.Push.Template == null)
            {
                notificationDO.Push.Template = new PushDataDO();
                if (!notificationDO.OpenAppOnPush)
                {
                    if (notificationDO.Push.Title != null)
                        notificationDO.Push.Template.Title = notificationDO.Push.Title;

                    if (notificationDO.Push.SubTitle != null)
                        notificationDO.Push.Template.SubTitle = notificationDO.Push.SubTitle;
                }
            }

            // Template, push and notification are written child first, each replacing any row with
            // the same key.
            database.InsertOrReplace(notificationDO.Push.Template);
            database.InsertOrReplace(notificationDO.Push);
            database.InsertOrReplace(notificationDO);
        }   

        public async Task<LoginUserDO> GetCurrentUser(int appID)
        {
            return database.Table<LoginUserDO>().Where(p=> p.AppID == appID).FirstOrDefault();
        }

        public async Task<LoginUserDO> GetAnonymousUser()
        {
            return database.Table<LoginUserDO>().Where(p => p.IsAnonymousUser).FirstOrDefault();
        }

        public async Task<LoginUserDO> GetLoggedInUserForApp(int appID)
        {
            var loggedInUser = database.Table<LoginUserDO>().Where(p => p.AppID == appID && p.IsLoggedInUser).FirstOrDefault();
            if(loggedInUser != null)
            {
                // We have a user logged in, but its session is expired.  Return null user, log off the app.
                if (loggedInUser.SessionExpired )
                {
                    return null;
                }


                loggedInUser.Roles = database.Table<LoginUserRoleDO>().Where(p => p.UserID == loggedInUser.LoginID).ToList();           
                return loggedInUser;
            }
            return null;
        }

        

        public async Task<AppEntityDO> LoadEntity(AppEntityDO entity)
        {   
            return database.Table<AppEntityDO>().Where(p => p.ID == entity.ID).FirstOrDefault(); 
        }

        public async Task<ObservableCollection<PushNotificationDO>> LoadAppPushNotificationInstances(int appID, Int32 notificationID = -1)
        {
            ObservableCollection<PushNotificationDO> dataCollection = new ObservableCollection<PushNotificationDO>();
            IEnumerable<PushNotificationDO> instances = null;

            // A negative notificationID means no filter on ID; results are newest first by
            // SentMillisec.
            instances = database.Table<PushNotificationDO>().Where(p => p.AppID == appID && (notificationID < 0 || p.ID == notificationID)).OrderByDescending(t => t.SentMillisec);

            foreach (PushNotificationDO instanceDO in instances)
            {
                instanceDO.Push = database.Table<PushDataDO>().Where(p => p.ID == instanceDO.PushID).FirstOrDefault();
                // The notification link is optional; when it is null, Notification is left unset.
                if (instanceDO.AppNotificationDataId != null)
                {
                    instanceDO.Notification = database.Table<AppNotificationDataDO>().Where(p => p.AppID == instanceDO.AppID && p.ID == instanceDO.AppNotificationDataId).FirstOrDefault();
                }
                dataCollection.Add(instanceDO);
            }
            
            return dataCollection;
        }


        public async Task<PushNotificationDO> LoadPushNotification(int appID, Int32 notificationID)
        {
            PushNotificationDO notificationDO;

            notificationDO = database.Table<PushNotificationDO>().Where(p => p.AppID == appID && p.ID == notificationID).FirstOrDefault();


            return notificationDO;
        }

        public async Task<ObservableCollection<AppNotificationInstanceDO>> LoadAppNotificationInstances(string loginID, int appID, Int32 notificationID = -1)
        {
            ObservableCollection<AppNotificationInstanceDO> dataCollection = new ObservableCollection<AppNotificationInstanceDO>();
            IEnumerable<AppNotificationInstanceDO> instances = null; 
            
            // A negative notificationID returns every instance for the app, newest first; loginID
            // does not filter the results.
            instances = database.Table<AppNotificationInstanceDO>().Where(p => p.AppID == appID && (notificationID < 0 || p.ID == notificationID)).OrderByDescending(t => t.SentMillisec);
            
            foreach (AppNotificationInstanceDO instanceDO in instances)
            {
                instanceDO.Notification = LoadAppNotification(instanceDO.AppID, instanceDO.AppNotificationDataID);
                dataCollection.Add(instanceDO);
            }            
            return dataCollection;
        }

        private AppNotificationDataDO LoadAppNotification(Int32 appID, Int32 notificationID)
        {
            AppNotificationDataDO result = null;
            // An ID of zero or less means no linked notification, and null is returned without a
            // query.
            if (notificationID > 0)
            { 
                result = database.Table<AppNotificationDataDO>().FirstOrDefault(p => p.AppID == appID && p.ID == notificationID);
                if (result != null)
                {
                    LoadNotificationActions(result);
                }
            }
            return result;
        }

        public async Task<ObservableCollection<AppNotificationDataDO>> LoadAppNotification(int appID)
        {
            var notifications = database.Table<AppNotificationDataDO>().Where(p => p.AppID == appID).ToList();
            foreach (AppNotificationDataDO notification in notifications)
            {
                LoadNotificationActions(notification);
            }
            ObservableCollection<AppNotificationDataDO> notificationList = new ObservableCollection<AppNotificationDataDO>(notifications); 
            
            return notificationList; 
        }


        private void LoadNotificationActions(AppNotificationDataDO notification)
        {
            // Only the first action whose PageControlID matches the notification ID is attached.
            notification.Action = database.Table<NotificationActionDO>().FirstOrDefault(p => p.PageControlID == notification.ID);
            if (notification.Action != null)
            {
                notification.Action.Triggers = new ObservableCollection<TriggerDO>();
                // Triggers are added in TriggerOrder so callers can run them in sequence.
                foreach (NotificationTriggerDO trigger in database.Table<NotificationTriggerDO>().Where(p => p.ControlActionID == notification.Action.ID).OrderBy(t => t.TriggerOrder).ToList())
                {
                    notification.Action.Triggers.Add(trigger);
                }
            }
        }

        public async Task<ObservableCollection<AppEntityDataDO>> LoadEntityData(LoginUserDO loggedInUser, AppEntityDO entity)
        {
            ObservableCollection<AppEntityDataDO> dataCollection = new ObservableCollection<AppEntityDataDO>();

            // Data is set to an empty collection when null; the rows read here are returned, not
            // added to it.
            if (entity.Data == null)
                entity.Data = new ObservableCollection<AppEntityDataDO>();

            List<AppEntityDataDO> records = GetEntityDataRecords(loggedInUser, entity);
                  

            foreach (AppEntityDataDO row in records)
            {
                if (entity.EntityDO!=null)
                {
                    // The field list is read again for each row; all rows get the same fields,
                    // sorted by Name.
                    row.Fields = database.Table<FieldDO>().Where(p => p.PageControlID == entity.EntityDO.ID).OrderBy(f => f.Name).ToList();                     
                }
                dataCollection.Add(row);
            }
            
            return dataCollection;           
        }


        public async Task<AppEntityDataDO> LoadEntityData(LoginUserDO loggedInUser, AppEntityDO entity, string primaryKey)
        {
            AppEntityDataDO result = null;

            var records = GetEntityDataRecords(loggedInUser, entity, primaryKey);


            // Only the first matching row is returned; null when no row has that key.
            if (records.Count > 0)
            {
                result = records[0];
                if (entity.EntityDO != null)
                {
                    result.Fields = database.Table<FieldDO>().Where(p => p.PageControlID == entity.EntityDO.ID).OrderBy(f => f.Name).ToList();                     
                }
            }
            

            return result;
        }


        private List<AppEntityDataDO> GetEntityDataRecords(LoginUserDO loggedInUser, AppEntityDO entity, String primaryKey = null)
        {
            // Entities that do not require login, and calls with no user, store and read their
            // rows under an empty UserID, so such data is shared across users.
            string loginID = (loggedInUser == null || !entity.RequiresLogin) ? "" : loggedInUser.LoginID;
            TableQuery<AppEntityDataDO> dataQueryResult =
                     database.Table<AppEntityDataDO>().Where(p => p.EntityID == entity.ID && p.UserID == loginID);
            if (primaryKey != null)
            {
                dataQueryResult = dataQueryResult.Where(p => p.ID == primaryKey);
            }
            return dataQueryResult.ToList();
        }


        public async Task SaveHTTPAuthCredentials(LoginUserDO loggedInUser, string userName, string password, string URL)
        {
            WebViewCredentialsDO result = await GetHTTPAuthCredentials(loggedInUser, URL);
            if (result != null)
            {
                // Passing both userName and password as null removes the saved credentials for
                // this user and URL.
                if (userName == null && password == null)
                {
                    database.Delete(result);
                }
                else
                {
                    result.Password = password;
                    result.UserName = userName;
                    database.Update(result);
                }
            }
            else if (userName != null || password != null)
            {
                result = new WebViewCredentialsDO();
                result.UserName = userName;
                result.Password = password;
                // With no signed-in user the entry is stored under an empty UserID, matching the
                // lookup in GetHTTPAuthCredentials.
                result.UserID = loggedInUser == null ? "" : loggedInUser.LoginID;
                result.URL = URL;
                database.Insert(result); 
            }
        }

        public async Task DeleteHTTPAuthCredentials(WebViewCredentialsDO cred)
        {
            database.Delete(cred);
        }

        public async Task<WebViewCredentialsDO> GetHTTPAuthCredentials(LoginUserDO loggedInUser, string URL)
        {
            WebViewCredentialsDO result = null;
            string userID = loggedInUser == null ? "" : loggedInUser.LoginID;

            result = database.Table<WebViewCredentialsDO>().Where(
                p=>p.URL.Equals(URL) && p.UserID.Equals(userID)).FirstOrDefault();
            return result;
        }

        public async Task<WebViewCredentialsDO> GetHTTPAuthCredentialsByUserName(string userName)
        {
            WebViewCredentialsDO result = null; 

            // Matches on user name alone across all URLs and users, and returns the first hit.
            result = database.Table<WebViewCredentialsDO>().Where(p => p.UserName.Equals(userName)).FirstOrDefault();
            return result;
        }


        public async Task SaveAppToDB(AppMetaDataDO metaData, bool deep = true)
        {
            // With deep false only the application row is written; assets, categories and entities
            // are left as stored.
            if (deep)
            {
                foreach (AssetDO asset in metaData.Assets)
                {
                    SaveAssets(asset);
                }
            }

            database.InsertOrReplace(metaData.Application);
            if (deep)
            {
                foreach (AppCategoryDO entity in metaData.Application.Categories)
                {
                    SaveCategories(entity);
                }
                foreach (AppEntityDO entity in metaData.Application.Entities)
                {
                    database.InsertOrReplace(entity);
                    // The entity's EntityDO is stored alongside it only when it is present.
                    if (entity.EntityDO != null)
                    {
                        database.InsertOrReplace(entity.EntityDO);
                    }
                }
            }
        }


        private void SaveAssets(AssetDO asset)
        {
            database.InsertOrReplace(asset);
            foreach (AssetVariantDO variant in asset.Variants)
            {
                database.InsertOrReplace(variant);
            }
        }

        private void SaveCategories(AppCategoryDO category)
        {
            database.InsertOrReplace(category);
            foreach (AppCategoryPageDO page in category.Pages)
            {
                database.InsertOrReplace(page);
                // Page and category permissions may be null and are then skipped.
                if (page.Permissions != null)
                {
                    foreach (PermissionDO tp in page.Permissions)
                    {
                        database.InsertOrReplace(tp);
                    }
                }
            }
            if (category.Permissions != null)
            {
                foreach (PermissionDO tp in category.Permissions)
                {
                    database.InsertOrReplace(tp);
                }
            }
        }

        public async Task SaveAppSetting(AppSettingDO appSetting)
        {
            database.InsertOrReplace(appSetting);
        }

        public async Task SaveAppSettingData(AppSettingDataDO data)
        {
            database.InsertOrReplace(data);
        }

    }
}
