// Out of the build (README): the other version's copies of AppDatabase methods, moved out of
// the built AppDatabase files, where the copy that fits the DOs and the callers is built.
using BraraTor.BL;
using BraraTor.Config;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.DO;
using BraraTor.Data.NetData;
using BraraTor.Data.Shared;
using BraraTor.Data;
using BraraTor.Security;
using Miracle.Collections;
using Miracle.Expressions;
using Newtonsoft.Json;
using SQLite.Net.Async;
using SQLite.Net.Interop;
using SQLite.Net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System;
using XLabs.Ioc;

namespace BraraTor.Data
{
    public partial class AppDatabase : LocalDatabase
    {
        // ---- from AppDatabase.cs ----
        public async Task SaveUser(LoginUserDO loginUser)
        {
            // No await runs in this method, so the user row and then each role row are written
            // before the returned task completes, replacing any stored row with the same key.
            database.InsertOrReplace(loginUser);
            foreach (LoginUserRoleDO role in loginUser.Roles)
            {
                database.InsertOrReplace(role);
            }
        }

        /// <summary>
        /// Looks up the one user row stored for this app and login, then attaches every role row
        /// whose UserID equals that login. Roles are matched on login, not on app.
        /// </summary>
        public async Task<LoginUserDO> LoadExistingUser(Int32 appID, string loginID)
        {
            var user = database.Table<LoginUserDO>().Where(p => p.AppID == appID && p.LoginID == loginID).FirstOrDefault();            
            user.Roles = database.Table<LoginUserRoleDO>().Where(p => p.UserID == loginID).ToList();
            return user; 
        } 

        /// <summary>
        /// Removes the user row and then each of its role rows, one delete per row.
        /// </summary>
        public async Task DeleteLoggedInUser(LoginUserDO loginUser)
        {
            database.Delete(loginUser);
            foreach (LoginUserRoleDO role in loginUser.Roles)
            {                
                database.Delete(role);
            }
        }

        /// <summary>
        /// Returns true only when the notification was not stored before and has now been inserted.
        /// An existing row is updated only when overwrite is true; with overwrite false it is left
        /// untouched and the result is false.
        /// </summary>
        public async Task<bool> SaveAppNotificationInstance(PushNotificationDO instanceDO, bool overwrite = true)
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

        /// <summary>
        /// Same rule as the PushNotificationDO overload, for app notification instances: new rows
        /// give true, and existing ones are updated only with overwrite set.
        /// </summary>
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

        /// <summary>
        /// Stores or replaces the notification payload row on its own; instances that refer to it
        /// are saved separately.
        /// </summary>
        public async Task SaveAppNotification(AppNotificationDataDO notificationDO)
        {
            database.InsertOrReplace(notificationDO);            
        }

        /// <summary>
        /// Fills the push's defaults and then writes the template, the push and the notification,
        /// in that order, all as insert-or-replace.
        /// </summary>
        public async Task SavePushNotification(PushNotificationDO notificationDO)
        { 
      
            // A push without a topic is stored under topic 0.
            if (notificationDO.Push.TopicID == null)
                notificationDO.Push.TopicID = 0;
      

            // When the push has no template, an empty one is created. Its title and subtitle are
            // copied from the push only if the notification does not open the app on push, so with
            // OpenAppOnPush set the new template stays blank.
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

            database.InsertOrReplace(notificationDO.Push.Template);
            database.InsertOrReplace(notificationDO.Push);
            database.InsertOrReplace(notificationDO);
        }   

        /// <summary>
        /// Returns the first user flagged as anonymous, across all apps, or null when none is
        /// stored.
        /// </summary>
        public async Task<LoginUserDO> GetAnonymousUser()
        {
            return database.Table<LoginUserDO>().Where(p => p.IsAnonymousUser).FirstOrDefault();
        }

        /// <summary>
        /// Returns the logged-in user of this app with its roles, or null when no user of the app
        /// is flagged as logged in or that user's session has expired.
        /// </summary>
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


                // Roles are attached only after the session check, so an expired user never gets
                // its roles loaded.
                loggedInUser.Roles = database.Table<LoginUserRoleDO>().Where(p => p.UserID == loggedInUser.LoginID).ToList();           
                return loggedInUser;
            }
            return null;
        }

        /// <summary>
        /// Builds a new collection of the app's push notifications, newest first by SentMillisec. A
        /// negative notificationID (the default -1) selects all of them; any other value selects
        /// just that ID.
        /// </summary>
        public async Task<ObservableCollection<PushNotificationDO>> LoadAppPushNotificationInstances(int appID, Int32 notificationID = -1)
        {
            ObservableCollection<PushNotificationDO> dataCollection = new ObservableCollection<PushNotificationDO>();
            IEnumerable<PushNotificationDO> instances = null;

            instances = database.Table<PushNotificationDO>().Where(p => p.AppID == appID && (notificationID < 0 || p.ID == notificationID)).OrderByDescending(t => t.SentMillisec);

            // For each row, the push is looked up by PushID and the notification payload by
            // AppNotificationDataId within the same app. Without a payload ID, Notification is
            // left as loaded.
            foreach (PushNotificationDO instanceDO in instances)
            {
                instanceDO.Push = database.Table<PushDataDO>().Where(p => p.ID == instanceDO.PushID).FirstOrDefault();
                if (instanceDO.AppNotificationDataId != null)
                {
                    instanceDO.Notification = database.Table<AppNotificationDataDO>().Where(p => p.AppID == instanceDO.AppID && p.ID == instanceDO.AppNotificationDataId).FirstOrDefault();
                }
                dataCollection.Add(instanceDO);
            }
            
            return dataCollection;
        }

        /// <summary>
        /// Returns the push notification with this app and ID, or null. Unlike the collection
        /// loader, it does not attach Push or Notification.
        /// </summary>
        public async Task<PushNotificationDO> LoadPushNotification(int appID, Int32 notificationID)
        {
            PushNotificationDO notificationDO;

            notificationDO = database.Table<PushNotificationDO>().Where(p => p.AppID == appID && p.ID == notificationID).FirstOrDefault();


            return notificationDO;
        }

        /// <summary>
        /// Loads the app's notification instances, newest first by SentMillisec, all of them for a
        /// negative notificationID or the one matching ID otherwise, and fills each instance's
        /// Notification through LoadAppNotification.
        /// </summary>
        public async Task<ObservableCollection<AppNotificationInstanceDO>> LoadAppNotificationInstances(string loginID, int appID, Int32 notificationID = -1)
        {
            ObservableCollection<AppNotificationInstanceDO> dataCollection = new ObservableCollection<AppNotificationInstanceDO>();
            IEnumerable<AppNotificationInstanceDO> instances = null; 
            
            instances = database.Table<AppNotificationInstanceDO>().Where(p => p.AppID == appID && (notificationID < 0 || p.ID == notificationID)).OrderByDescending(t => t.SentMillisec);
            
            foreach (AppNotificationInstanceDO instanceDO in instances)
            {
                instanceDO.Notification = LoadAppNotification(instanceDO.AppID, instanceDO.AppNotificationDataID);
                dataCollection.Add(instanceDO);
            }            
            return dataCollection;
        }

        /// <summary>
        /// Returns a new collection of the entity's records from GetEntityDataRecords. The entity's
        /// own Data is only made non-null here and is not filled with these rows.
        /// </summary>
        public async Task<ObservableCollection<AppEntityDataDO>> LoadEntityData(LoginUserDO loggedInUser, AppEntityDO entity)
        {
            ObservableCollection<AppEntityDataDO> dataCollection = new ObservableCollection<AppEntityDataDO>();

            if (entity.Data == null)
                entity.Data = new ObservableCollection<AppEntityDataDO>();

            List<AppEntityDataDO> records = GetEntityDataRecords(loggedInUser, entity);
                  

            // When the entity has an EntityDO, each row gets its own freshly queried list of the
            // fields of that control, sorted by name. Without one, the rows keep whatever Fields
            // they were read with.
            foreach (AppEntityDataDO row in records)
            {
                if (entity.EntityDO!=null)
                {
                    row.Fields = database.Table<FieldDO>().Where(p => p.PageControlID == entity.EntityDO.ID).OrderBy(f => f.Name).ToList();                     
                }
                dataCollection.Add(row);
            }
            
            return dataCollection;           
        }

        /// <summary>
        /// Returns the first record that GetEntityDataRecords finds for this primary key, with its
        /// fields attached as in the collection overload, or null when there is none.
        /// </summary>
        public async Task<AppEntityDataDO> LoadEntityData(LoginUserDO loggedInUser, AppEntityDO entity, string primaryKey)
        {
            AppEntityDataDO result = null;

            var records = GetEntityDataRecords(loggedInUser, entity, primaryKey);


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

        /// <summary>
        /// Writes the app's metadata. With deep false, only the Application row is stored. With
        /// deep true, the assets come first, then the Application row, then its categories,
        /// entities and each entity's EntityDO where one is set.
        /// </summary>
        public async Task SaveAppToDB(AppMetaDataDO metaData, bool deep = true)
        {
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
                    if (entity.EntityDO != null)
                    {
                        database.InsertOrReplace(entity.EntityDO);
                    }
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

        // ---- from AppDatabase.PagesAndSettings.cs ----
        /// <summary>
        /// Reads the app from the local database first. When no row exists, it falls back to
        /// LoadApp, and it returns null only if that also gives nothing.
        /// </summary>
        public async Task<AppMetaDataDO> LoadAppFromDB(int appID, bool isBackground = false, LoginUserDO loggedInUser = null)
        {
            // The app row is read with SQL built from the integer appID. A missing row sends the
            // load down the LoadApp path below.
            AppMetaDataDO md = new Data.DO.AppMetaDataDO();
            md.App = database.Query<AppDO>("SELECT * from AppDO where AppID=" + appID).FirstOrDefault();

            // This branch uses LoadApp when the database has no row for the app. A null from it
            // makes the whole call return null. Otherwise the entities are loaded and the login
            // page, if any, is marked as the login page and given its PageID as AppPageID before
            // AppLoaded runs.
            if (md.App == null)
            {
                //DEFAULT: Get app from the web service (android, ios... default app)
                md.App = LoadApp(appID);

                if (md.App == null)
                {
                    return null;
                }

                await LoadAppEntities(md);

                if (md.LoginPage != null)
                {
                    md.LoginPage.IsLogin = true;
                    md.LoginPage.AppPageID = md.LoginPage.PageID;
                }

                AppLoaded(md);
            }
            else
            {
                // This branch handles an app row that was found. Authenticated is true when a
                // UserLookupDO row exists for the app, matched on the app's device when no user is
                // given and on the user's LoginID when one is.
                md.App.LoggedInUser = loggedInUser;

                //DEFAULT: Get app from DB
                if (loggedInUser == null)
                {
                    int deviceID = md.App.DeviceID;
                    md.App.Authenticated = database.Table<UserLookupDO>().Where(p => p.AppID == appID && p.DeviceID == deviceID).FirstOrDefault() != null;
                }
                else
                {
                    md.LoggedInUser = loggedInUser;
                    int loggedInUserID = md.LoggedInUser.LoginID;
                    md.App.Authenticated = database.Table<UserLookupDO>().Where(p => p.AppID == appID && p.UserID == loggedInUserID).FirstOrDefault() != null;
                }

                if (md.App != null)
                {
                    // Entities must be loaded before AppLoaded, so that it sees the language,
                    // device, assets and pages filled in.
                    await LoadAppEntities(md);

                    AppLoaded(md);
                }
                else return null;
            }

            return md;
        }

        private async Task LoadAppEntities(AppMetaDataDO md)
        {
            //Load Language
            md.Language = database.Table<LanguageDO>().FirstOrDefault(p => p.ID == md.App.AppDefaultLanguageID);

            //Load Device
            md.Device = database.Table<DeviceDO>().FirstOrDefault(p => p.ID == md.App.DeviceID);

            // A device with no stored row is loaded through LoadDevice with the app's DeviceID.
            if (md.Device == null)
            {
                md.Device = LoadDevice(md.App.DeviceID);
            }

            //Load App assets
            LoadAppAssets(md);

            //Load App pages
            LoadAppPages(md);

            // Page inheritance is set up last, once LoadAppPages has filled the pages it works on.
            md.InitializePageInheritance();
        }

        // ---- from AppDatabase.ControlLoading.cs ----
        public async Task SavePendingSubmission(BraraTor.Data.DO.PendingSubmissionDO submissionDO, bool serialize = true)
        {
            // Every pending submission must carry the ID of its logged-in user. A LoggedId of 0
            // throws before anything is written.
            if (submissionDO.LoggedId == 0)
                throw new Exception("Saving pending submissions must be associate with a loggedId");
            // With serialize true, the submission's collections are serialized into its stored
            // fields before the write. Callers whose data is already serialized pass false.
            if (serialize)
            {
                submissionDO.SerializeCollections();
            }
            await InsertOrUpdate(submissionDO);
        }

        public async Task DeletePendingSubmission(BraraTor.Data.DO.PendingSubmissionDO submissionDO)
        {
            await database.DeleteAsync(submissionDO);
        }

        /// <summary>
        /// Finds the page submissions whose SubmissionToken equals the Guid of one of this login's
        /// pending submissions and deletes those of form type "D" when drafts is set, or "P"
        /// otherwise. The pending rows themselves stay.
        /// </summary>
        public async Task ClearPastSubmittedPendingSubmissions(LoginUserDO login, bool drafts = false)
        {
            var instances = database.Table<BraraTor.Data.DO.PendingSubmissionDO>().Where(x => x.LoggedId == login.ID).ToList();
            var submissionGuids = instances.Select(x => x.Guid).ToList();
            var existingSubmissions = database.Table<PageSubmissionDO>().Where(x => submissionGuids.Contains(x.SubmissionToken)).ToList();
            var deleteSmissions = existingSubmissions.Where(x => x.FormType == (drafts ? "D" : "P")).ToList();

            if (deleteSmissions.Count > 0)
            {
                // All deletes run in one transaction, so either every matching page submission
                // goes or none does. For example, with drafts false and two matching tokens of
                // type "P" and one of type "D", only the two "P" rows are removed.
                database.RunInTransaction(() =>
                {
                    foreach (var item in deleteSmissions)
                    {
                        this.database.Delete(existingSubmissions.FirstOrDefault(x => x.SubmissionToken == item.SubmissionToken));
                    }
                });
            }
        }

        /// <summary>
        /// Fills result, or a new dictionary when none is passed, with one collection per entity
        /// Key. Each collection is cleared and then refilled from this login's pending rows whose
        /// IsDraft equals drafts. The rows are not split by entity, so every entity's collection
        /// gets each readable row.
        /// </summary>
        public async Task<Dictionary<string, ObservableCollection<BraraTor.Data.DO.PendingSubmissionDO>>> LoadPendingSubmissions(LoginUserDO login, IEnumerable<AppEntityDO> entities, Dictionary<string, ObservableCollection<BraraTor.Data.DO.PendingSubmissionDO>> result = null, bool drafts = false)
        {
            if (result == null)
                result = new Dictionary<string, ObservableCollection<BraraTor.Data.DO.PendingSubmissionDO>>();

            var instances = database.Table<BraraTor.Data.DO.PendingSubmissionDO>().Where(x => x.LoggedId == login.ID && x.IsDraft == drafts).ToList();
            foreach (var entity in entities)
            {
                if (!result.ContainsKey(entity.Key))
                    result.Add(entity.Key, new ObservableCollection<BraraTor.Data.DO.PendingSubmissionDO>());

                result[entity.Key].Clear();

                foreach (var instance in instances)
                {
                    // A row whose Guid is already in this entity's collection only updates that
                    // entry through UpdatePushinInfo. A new Guid is added only when the row has
                    // serialized data.
                    BraraTor.Data.DO.PendingSubmissionDO existingInstance = (BraraTor.Data.DO.PendingSubmissionDO)result[entity.Key].FirstOrDefault(x => x.Guid == instance.Guid);
                    if (existingInstance != null)
                    {
                        existingInstance.UpdatePushinInfo(instance);
                    }
                    else if (instance.DataSerialized != null && instance.DataSerialized.Length > 0)
                    {
                        // The stored bytes are read as UTF-8 JSON of a map from int to dynamic
                        // values. When a row has no UserInputData, its text is the T2 member of
                        // every value, joined with newlines.
                        var json = Encoding.UTF8.GetString(instance.DataSerialized, 0, instance.DataSerialized.Length);
                        try
                        {
                            var dataModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, dynamic>>(json, JsonSettings.SerializerSettings);
                            if (dataModel != null)
                            {
                                var submission = new PendingSubmissionDO() { LoggedId = login.ID, EntityKey = entity.Key, Name = instance.Name };
                                submission.DataModel = dataModel;
                                submission.UserInputData = instance.UserInputData ?? string.Join(Environment.NewLine, dataModel.Values.Select(x => x.T2));
                                submission.ID = instance.ID;
                                submission.Guid = instance.Guid;
                                submission.ItemCountMessage = instance.ItemCountMessage;
                                submission.PendingSubmitTime = instance.PendingSubmitTime;
                                submission.StateGuid = instance.StateGuid;
                                result[entity.Key].Add(submission);
                            }
                            else //corrupted
                            {
                                database.Delete(instance);
                            }
                        }
                        catch (Exception ex)
                        {
                            database.Delete(instance);
                            Debug.WriteLine(ex.Message);
                        }
                    }
                }
            }

            return result;
        }

        // ---- from AppDatabase.UsersTasksAndEntities.cs ----
        private async Task LoadToDictionary(LoginUserDO login, string entityName, int entityID, Dictionary<string, ObservableCollection<PendingSubmissionDO>> result, bool drafts)
        {
            // The app ID is compared as a string, and login.AppID must have a value or Value
            // throws. An entityID above -1 limits the rows to that entity.
            string appID = login.AppID.Value.ToString();

            List<PendingSubmissionDO> pendings;

            if (entityID > -1)
                pendings = await database.Table<PendingSubmissionDO>().Where(s => s.AppID == appID && s.EntityID == entityID).ToListAsync();
            else
                pendings = await database.Table<PendingSubmissionDO>().Where(s => s.AppID == appID).ToListAsync();

            // The keys of UpdateEntity submissions, sorted descending, set the group numbers of
            // non-draft rows. For example, keys "b" and "a" put rows with Key "b" in group 0 and
            // "a" in group 1, while other keys give -1.
            var keys = from p in pendings
                       where (p as PendingSubmissionDO).SubmissionType == SubmissionType.UpdateEntity
                       orderby (p as PendingSubmissionDO).Key descending
                       select (p as PendingSubmissionDO).Key;

            // Draft rows must be UpdateEntity submissions and are grouped by EntityID. Non-draft
            // rows of any type are grouped by their key's position. Only rows of the named entity
            // whose Drafted equals drafts take part.
            var records =
                from p in pendings
                where p.EntityName == entityName && p.Drafted == drafts && (drafts ? p.SubmissionType == SubmissionType.UpdateEntity : true)
                group p by drafts ? p.EntityID : keys.ToList().IndexOf(p.Key) into groupPendings
                select groupPendings;

            // Each group goes into result under its group key as text. Dictionary.Add throws when
            // result already holds that key.
            foreach (var group in records)
            {
                var c = new ObservableCollection<PendingSubmissionDO>(group);

                result.Add(group.Key.ToString(), c as ObservableCollection<PendingSubmissionDO>);
            }
        }

        /// <summary>
        /// Returns this user's pending submissions for the app with Drafted equal to drafts, from
        /// every entity when entityID is -1 and from the one entity otherwise. A failure is logged
        /// and thrown again.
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
                log.error(ex.Message, ex);
                throw ex;
            }

            return list;
        }

        /// <summary>
        /// Filters the same way as the SubmissionType overload: by app, app user and draft state,
        /// plus the entity unless entityID is -1. Errors are logged and thrown again.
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

        /// <summary>
        /// Returns the user's tasks in the app. For any taskID other than -1, all of the user's
        /// tasks are still read, and the match on TaskID is made in memory.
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
                List<TaskDO> selectList = list.Where(p => p.TaskID == taskID).ToList<TaskDO>();

                return new ObservableCollection<TaskDO>(selectList);
            }
        }

        /// <summary>
        /// Returns every stored search user of the app, in a new collection.
        /// </summary>
        public async Task<ObservableCollection<SearchUserDO>> LoadSearchUsersInstances(int appID)
        {
            return new ObservableCollection<SearchUserDO>(await database.Table<SearchUserDO>().Where(p => p.AppID == appID).ToListAsync());
        }

        // ---- from AppDatabase.MetaDataAndCredentials.cs ----
        /// <summary>
        /// Gets the notifications.
        /// </summary>
        /// <returns>The notifications.</returns>
        /// <param name="appID">App I.</param>
        /// <param name="loginID">Login I.</param>
        /// <param name="notificationID">Notification I.</param>
        public async Task<ObservableCollection<AppNotificationInstanceDO>> GetNotifications(int appID, string? loginID, int notificationID)
        {
            // An empty login is treated as no login, so the query matches instances stored with a
            // null LoginID.
            if (string.IsNullOrEmpty(loginID))
            {
                loginID = null;
            }

            // The query runs on a thread-pool task. Its result is the instances of this app, login
            // and notification ID, newest first by InstanceDate.
            return await Task.Run(()=>{

                var select = from p in this.database.Table<AppNotificationInstanceDO>()
                             where
                                    p.AppID == appID
                                    && p.LoginID == loginID
                                    && p.NotificationID == notificationID
                             orderby p.InstanceDate descending
                             select p;

                return new ObservableCollection<AppNotificationInstanceDO>(select.ToList());
            });
           
        }

    }
}
