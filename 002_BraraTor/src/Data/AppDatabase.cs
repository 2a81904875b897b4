/*
 * Keeps the app's local SQLite store, reached through one shared instance whose connection comes
 * from the LocalDatabase base and is held in the database field. On creation or upgrade, every
 * mapped table is created from its DO type and forceResync is raised. The remaining methods clear
 * selected tables, save entity data and prune rows left out of a save, store push notifications,
 * find the most recently logged-in user, read notifications with their action and ordered
 * triggers, and keep per-user HTTP credentials for web views. Most async methods contain no await,
 * so they run synchronously on the caller's thread and return an already completed task.
 */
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
    public partial class AppDatabase : LocalDatabase
    {
        private BraraTor.Logging.Logger log = BraraTor.Logging.Logger.GetInstance("AppDatabase");
        /// <summary>
        /// Captured once from the base class's Connection in the constructor; every method below
        /// reads and writes through this wrapper.
        /// </summary>
        private SQLiteConnectionWrapper database;
        /// <summary>
        /// Set to true each time CreateTables runs, whether from OnCreate or OnUpgrade.
        /// </summary>
        private bool forceResync = false;

        /// <summary>
        /// Backed by AppDatabaseHolder; the setter is private, so only GetInstance assigns it.
        /// </summary>
        public static AppDatabase Instance
        {
            get { return AppDatabaseHolder.instance; }
            private set { AppDatabaseHolder.instance = value; }
        }

        /// <summary>
        /// Private, so instances come only through GetInstanceInternal; the version code passed
        /// here is the same value OnCreate uses as the target version.
        /// </summary>
        private AppDatabase()
            : base("AppDatabase.db3", AppShellConfig.Settings.VersionCode)
        { 
            database = Connection;
        }

        /// <summary>
        /// Creates the instance on the first call and returns the stored one after that; with no
        /// await inside, the returned task is already complete.
        /// </summary>
        public async static Task<AppDatabase> GetInstance()
        {
            if (AppDatabase.Instance == null)
            {
                AppDatabase.Instance = GetInstanceInternal<AppDatabase>();
            }
            return (AppDatabase)AppDatabase.Instance;
        }

        /// <summary>
        /// Deletes the rows of the twelve tables listed but keeps the tables; page, control and
        /// other layout tables created in CreateTables are left untouched.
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
            // Each table has its own try, so a failure on one is logged and the loop goes on to
            // the next.
            foreach (Type type in tableTypes)
            {
                try
                {
                    var map = database.GetMapping(type);
                    // A table whose mapping has no primary key is refused; the exception is caught
                    // below, so that table is only logged and skipped.
                    if (map.PK == null)
                    {
                        throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
                    }

                    // The table name comes from the ORM mapping of a fixed type, not from caller
                    // input; the returned row count is not used.
                    int count = database.Execute("delete from " + map.TableName, 1);
                }
                catch (Exception ex)
                {
                    log.warn(string.Format("Error deleting table {0}", type.Name), ex);
                }
            }
        }


        /// <summary>
        /// Same per-table delete pattern as OnDropDatabase, limited to pending submissions.
        /// </summary>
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
        /// Clears only the TaskDO rows, leaving settings, credentials, notifications and entity
        /// data in place.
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
        /// A new database is built as an upgrade from version 0 to the current version code.
        /// </summary>
        protected override void OnCreate(SQLiteConnectionWrapper database)
        {
            CreateTables(database, 0, AppShellConfig.Settings.VersionCode);  
        }

        /// <summary>
        /// The version numbers are passed on, but CreateTables does not read them, so every upgrade
        /// runs the full table list.
        /// </summary>
        protected override void OnUpgrade(SQLiteConnectionWrapper database, int fromVersion, int toVersion)
        {
            CreateTables(database, fromVersion, toVersion);   
        }

        /// <summary>
        /// sqlite-net's CreateTable creates a missing table and adds new mapped columns to an
        /// existing one, which lets the same list serve both first creation and upgrades.
        /// </summary>
        private void CreateTables(SQLiteConnectionWrapper database, int fromVersion, int toVersion)
        {
            // A single try covers the whole list, so an exception on one table skips every
            // CreateTable call after it.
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
                database.CreateTable(typeof(AppMetaDataDO));
                database.CreateTable(typeof(AppInfoDO));
                database.CreateTable(typeof(AppSettingDO));
                database.CreateTable(typeof(DataSourceDO));
                database.CreateTable(typeof(AppEntityDO));
                database.CreateTable(typeof(AppEntityFieldDO));
                database.CreateTable(typeof(AssetDO));
                database.CreateTable(typeof(AssetVariantDO));
                database.CreateTable(typeof(AppCategoryDO));
                database.CreateTable(typeof(AppCategoryPageDO));
                database.CreateTable(typeof(PermissionDO));
                database.CreateTable(typeof(ContentPageDO));
                database.CreateTable(typeof(NavigationPageDO));
                database.CreateTable(typeof(TabbedPageDO));
                database.CreateTable(typeof(CarouselPageDO));
                database.CreateTable(typeof(MasterDetailPageDO));
                database.CreateTable(typeof(PageDO));
                database.CreateTable(typeof(PageConnectorDO));
                database.CreateTable(typeof(ActionDO));
                database.CreateTable(typeof(TriggerDO));
                database.CreateTable(typeof(BindingDO));
                database.CreateTable(typeof(ValidationDO));
                database.CreateTable(typeof(MappingDO));
                database.CreateTable(typeof(PageLayoutDO));
                database.CreateTable(typeof(ButtonControlDO));
                database.CreateTable(typeof(DatePickerControlDO));
                database.CreateTable(typeof(ImageControlDO));
                database.CreateTable(typeof(LabelControlDO));
                database.CreateTable(typeof(ListViewControlDO));
                database.CreateTable(typeof(PickerControlDO));
                database.CreateTable(typeof(SliderControlDO));
                database.CreateTable(typeof(StepperControlDO));
                database.CreateTable(typeof(SignatureControlDO));
                database.CreateTable(typeof(SwitchControlDO));
                database.CreateTable(typeof(TimePickerControlDO));
                database.CreateTable(typeof(TextBoxControlDO));
                database.CreateTable(typeof(WebViewControlDO));
                database.CreateTable(typeof(SeparatorControlDO));
                database.CreateTable(typeof(PieChartControlDO));
                database.CreateTable(typeof(DonutChartControlDO));
                database.CreateTable(typeof(CartesianChartControlDO));
                database.CreateTable(typeof(ImagePickerControlDO));
                database.CreateTable(typeof(BarcodeScannerControlDO));
                database.CreateTable(typeof(GeoLocatorControlDO));
                database.CreateTable(typeof(UploaderControlDO));
                database.CreateTable(typeof(BoxViewControlDO));
                database.CreateTable(typeof(RepeaterControlDO));
                database.CreateTable(typeof(SegmentedControlDO));
                database.CreateTable(typeof(PagerViewDO));
                database.CreateTable(typeof(AutocompleteControlDO));
                database.CreateTable(typeof(DateTimePickerControlDO));
                database.CreateTable(typeof(PageSubformDO));
                database.CreateTable(typeof(TaskControlDO));
                database.CreateTable(typeof(UserControlDO));
            }
            catch (Exception ex)
            {
                log.warn(string.Format("Error creating table"), ex);
            }
            // Reached even when table creation failed, because the catch above does not return.
            forceResync = true;
        }


     



        /// <summary>
        /// Fetches and deletes one matching row per pass until the query finds none; loginUser is
        /// not used, so the rows of every user for this entity are removed.
        /// </summary>
        public async Task DeleteEntityData(LoginUserDO loginUser, AppEntityDO entityDO)
        {             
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

        /// <summary>
        /// Inserts the entity or replaces the row with the same key, then commits.
        /// </summary>
        public async Task SaveEntity(AppEntityDO entityDO)
        {  
            database.InsertOrReplace(entityDO);
            database.Commit();
        }

        /// <summary>
        /// Data is replaced as a whole set: every incoming row gets the same UTC stamp, and stored
        /// rows for this entity and user scope whose stamp differs are deleted. For example, stored
        /// rows A, B, C and incoming rows A, D leave A and D, while B and C are removed. When Data
        /// is null, nothing is written or pruned.
        /// </summary>
        public async Task SaveEntityData(AppEntityDO entity, LoginUserDO loggedInUser)
        {      

            // The work is awaited, so the returned task completes only after the rows are written
            // and carries any exception thrown inside to the caller.
            await Task.Factory.StartNew(() => {

                if (entity.Data != null)
                {
                    DateTime now = DateTime.Now.ToUniversalTime();

                    foreach (AppEntityDataDO row in entity.Data)
                    {
                        row.ModifiedOn = now;
                        database.InsertOrReplace(row);
                    }
                    database.Commit();

                    // Reads back after the commit, using the same user scope as
                    // GetEntityDataRecords, so the rows just written are included and keep their
                    // new stamp.
                    foreach (AppEntityDataDO row in GetEntityDataRecords(loggedInUser, entity))
                    {   
                        // Stamps are compared as formatted strings, so a stored row counts as
                        // current when its formatted time equals that of now, even if the
                        // underlying ticks differ.
                        if (!row.ModifiedOn.ToString().Equals(now.ToString()) )
                        {
                            database.Delete(row);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Same save-then-prune steps as SaveEntityData, run on the caller's thread.
        /// </summary>
        public void SaveEntityDataSync(AppEntityDO entity, LoginUserDO loggedInUser)
        {  
            if (entity.Data != null)
            {
                DateTime now = DateTime.Now.ToUniversalTime();

                foreach (AppEntityDataDO row in entity.Data)
                {
                    row.ModifiedOn = now;
                    database.InsertOrReplace(row);
                }
                database.Commit();

                foreach (AppEntityDataDO row in GetEntityDataRecords(loggedInUser, entity))
                {
                    if (!row.ModifiedOn.ToString().Equals(now.ToString()))
                    {
                        database.Delete(row);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a single data row by key; unlike SaveEntity, no Commit follows.
        /// </summary>
        public async Task UpdateEntityDataDO(AppEntityDataDO entity)
        {
            database.InsertOrReplace(entity);
        }




        /// <summary>
        /// Returns true only when no row with this ID existed. If it exists and overwrite is true,
        /// the row is updated and the result is false; if it exists and overwrite is false, nothing
        /// is written and the result is false.
        /// </summary>
        public async Task<bool> SavePushNotificationInstance(PushNotificationDO instanceDO, bool overwrite = true)
        {
            bool messageExists = database.Find<PushNotificationDO>(instanceDO.ID) != null;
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

        public async Task<LoginUserDO> GetCurrentUser(int appID)
        {
            // AppID is compared as a string, so the integer is converted before the query.
            string strAppID = appID.ToString();
            // Of several users stored for the same app, the one with the latest LastLoginTime
            // wins.
            LoginUserDO user = database.Table<LoginUserDO>().Where(p=> p.AppID == strAppID).OrderByDescending(p => p.LastLoginTime).FirstOrDefault();
            // Only the LoginID of the matched row is used; the full record comes from
            // LoadExistingUser. No stored user gives null.
            return user == null ? null : await LoadExistingUser(appID, user.LoginID);
        }

        

        /// <summary>
        /// Reads the stored row by ID only, ignoring the other fields of the argument; returns null
        /// when none is stored.
        /// </summary>
        public async Task<AppEntityDO> LoadEntity(AppEntityDO entity)
        {   
            return database.Table<AppEntityDO>().Where(p => p.ID == entity.ID).FirstOrDefault(); 
        }


        /// <summary>
        /// IDs of zero or below return null without a query; a match is returned with its action
        /// and triggers attached.
        /// </summary>
        private AppNotificationDataDO LoadAppNotification(Int32 appID, Int32 notificationID)
        {
            AppNotificationDataDO result = null;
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

        /// <summary>
        /// Loads every notification of the app, attaches each one's action, and wraps the list in
        /// an ObservableCollection.
        /// </summary>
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


        /// <summary>
        /// The action is matched by PageControlID equal to the notification ID; when none is found,
        /// Action stays null and no triggers are read.
        /// </summary>
        private void LoadNotificationActions(AppNotificationDataDO notification)
        {
            notification.Action = database.Table<NotificationActionDO>().FirstOrDefault(p => p.PageControlID == notification.ID);
            if (notification.Action != null)
            {
                // Triggers is replaced with a new collection on each call, so repeated loads do
                // not add duplicates.
                notification.Action.Triggers = new ObservableCollection<TriggerDO>();
                // Triggers come in TriggerOrder; NotificationTriggerDO rows go into a TriggerDO
                // collection, so they are added as that base type.
                foreach (NotificationTriggerDO trigger in database.Table<NotificationTriggerDO>().Where(p => p.ControlActionID == notification.Action.ID).OrderBy(t => t.TriggerOrder).ToList())
                {
                    notification.Action.Triggers.Add(trigger);
                }
            }
        }



        /// <summary>
        /// Rows are scoped by UserID: an empty string when there is no user or the entity does not
        /// require login, otherwise the user's LoginID. A non-null primaryKey narrows the result to
        /// the row with that ID.
        /// </summary>
        private List<AppEntityDataDO> GetEntityDataRecords(LoginUserDO loggedInUser, AppEntityDO entity, String primaryKey = null)
        {
            string loginID = (loggedInUser == null || !entity.RequiresLogin) ? "" : loggedInUser.LoginID;
            TableQuery<AppEntityDataDO> dataQueryResult =
                     database.Table<AppEntityDataDO>().Where(p => p.EntityID == entity.ID && p.UserID == loginID);
            if (primaryKey != null)
            {
                dataQueryResult = dataQueryResult.Where(p => p.ID == primaryKey);
            }
            return dataQueryResult.ToList();
        }


        /// <summary>
        /// With an existing entry, two null values delete it and anything else updates it; with no
        /// entry, a row is inserted only if at least one value is non-null, so two nulls and no
        /// entry change nothing.
        /// </summary>
        public async Task SaveHTTPAuthCredentials(LoginUserDO loggedInUser, string userName, string password, string URL)
        {
            WebViewCredentialsDO result = await GetHTTPAuthCredentials(loggedInUser, URL);
            if (result != null)
            {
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
                // Stored under an empty user ID when there is no logged-in user, which matches the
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

        /// <summary>
        /// Needs an exact match on both URL and user ID; the first match is returned, or null.
        /// </summary>
        public async Task<WebViewCredentialsDO> GetHTTPAuthCredentials(LoginUserDO loggedInUser, string URL)
        {
            WebViewCredentialsDO result = null;
            string userID = loggedInUser == null ? "" : loggedInUser.LoginID;

            result = database.Table<WebViewCredentialsDO>().Where(
                p=>p.URL.Equals(URL) && p.UserID.Equals(userID)).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Searches across all users by user name alone and returns the first match.
        /// </summary>
        public async Task<WebViewCredentialsDO> GetHTTPAuthCredentialsByUserName(string userName)
        {
            WebViewCredentialsDO result = null; 

            result = database.Table<WebViewCredentialsDO>().Where(p => p.UserName.Equals(userName)).FirstOrDefault();
            return result;
        }



        /// <summary>
        /// Writes the asset and then each variant by key; Variants must not be null, since the
        /// foreach would throw on it.
        /// </summary>
        private void SaveAssets(AssetDO asset)
        {
            database.InsertOrReplace(asset);
            foreach (AssetVariantDO variant in asset.Variants)
            {
                database.InsertOrReplace(variant);
            }
        }

        /// <summary>
        /// Writes the category, each page, and any page or category permissions; Pages must not be
        /// null, while both permission lists may be null. No Commit follows these writes.
        /// </summary>
        private void SaveCategories(AppCategoryDO category)
        {
            database.InsertOrReplace(category);
            foreach (AppCategoryPageDO page in category.Pages)
            {
                database.InsertOrReplace(page);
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

    }
}
