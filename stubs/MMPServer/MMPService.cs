// Stands in for the MMP service: the SOAP operations the client calls, each answered from the
// state in MMPStore and the  Errors are SOAP faults with the texts the client recognises
// ("invalid app code", ": force update required").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;

namespace MMPServer
{
    public class MMPService : IMMPService
    {
        readonly MMPStore store;

        public MMPService(MMPStore store)
        {
            this.store = store;
        }

        #region App, pages, categories

        public AppMetaData getAppMetaData(string appCode, string deviceID, bool includePageList, DateTime lastRefresh, bool includeAssets, bool includeEntities)
        {
            lock (store.Sync)
            {
                if (!string.Equals((appCode ?? "").Trim(), store.App.app.appCode, StringComparison.OrdinalIgnoreCase))
                    throw new FaultException("Invalid app code: " + appCode);
                var metaData = Clone(store.App);
                // Pages marked for preloading come whole; the others as headers, fetched later
                // with getPageMetaData.
                foreach (var page in metaData.appPages.OfType<ContentPage>().Select(p => p.page).Where(p => p != null && !p.preLoad))
                {
                    page.pageLayouts = new List<PageLayout>();
                    page.actions = new List<BraraTor.MMPServiceClient.Action>();
                }
                if (!includePageList)
                    metaData.appPages = new List<AppPage>();
                if (!includeEntities)
                    metaData.appEntites = new List<Entity>();
                if (!includeAssets)
                    metaData.assets = new List<Asset>();
                return metaData;
            }
        }

        public Page getPageMetaData(string appID, int pageID, string deviceID, DateTime lastRefresh, bool includeControls, bool includeActions)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var page = store.FindPage(pageID);
                if (page == null)
                    throw new FaultException("Invalid page ID: " + pageID);
                return Clone(page);
            }
        }

        public CategoryUpdateResult GetUpdatedCategories(int appID, string loginToken, DateTime timestamp, bool added, bool updated)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var since = timestamp;
                var categories = store.App.appCategories;
                var categoryPages = categories.SelectMany(c => c.pages).ToList();
                return Clone(new CategoryUpdateResult
                {
                    AllCategoryIDs = categories.Select(c => c.ID).ToList(),
                    CategoryAdded = added ? Added(categories, since) : new List<AppCategory>(),
                    CategoryUpdated = updated ? Updated(categories, since) : new List<AppCategory>(),
                    CategoryPagesAdded = added ? Added(categoryPages, since) : new List<CategoryPage>(),
                    CategoryPagesUpdated = updated ? Updated(categoryPages, since) : new List<CategoryPage>(),
                    AssetsAdded = added ? store.App.assets.Where(a => a.createdOn > since).ToList() : new List<Asset>(),
                    AssetsUpdated = updated ? store.App.assets.Where(a => a.createdOn <= since && a.modifiedOn > since).ToList() : new List<Asset>(),
                    Timestamp = DateTime.Now
                });
            }
        }

        public PageUpdateResult GetUpdatedPages(int appID, string loginToken, DateTime timestamp, int categoryID, bool added, bool updated)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var category = store.App.appCategories.FirstOrDefault(c => c.ID == categoryID);
                if (category == null)
                    throw new FaultException("Invalid category ID: " + categoryID);
                var since = timestamp;
                var pages = category.pages.Select(cp => store.FindPage(cp.pageID)).Where(p => p != null).Distinct().ToList();
                var pagesAdded = added ? Added(pages, since) : new List<Page>();
                var pagesUpdated = updated ? Updated(pages, since) : new List<Page>();
                Func<List<Page>, List<AppPage>> appPages = list => store.App.appPages.OfType<ContentPage>().Where(a => list.Contains(a.page)).Cast<AppPage>().ToList();
                return Clone(new PageUpdateResult
                {
                    AllCategoryPageIDs = category.pages.Select(p => p.pageID).ToList(),
                    CategoryPagesAdded = added ? Added(category.pages, since) : new List<CategoryPage>(),
                    CategoryPagesUpdated = updated ? Updated(category.pages, since) : new List<CategoryPage>(),
                    PagesAdded = pagesAdded,
                    PagesUpdated = pagesUpdated,
                    AppPagesAdded = appPages(pagesAdded),
                    AppPagesUpdated = appPages(pagesUpdated),
                    AssetsAdded = new List<Asset>(),
                    AssetsUpdated = new List<Asset>(),
                    Timestamp = DateTime.Now
                });
            }
        }

        public AppUpdateResult CheckAppUpdates(int appID, string loginToken, DateTime metaDateTimestamp, DateTime connectorsTimestamp, DateTime pagesTimestamp, DateTime assetsTimestamp, DateTime notificationsTimestamp)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                DateTime pages = Latest(store.AllPages().Select(p => p.timeStamp));
                DateTime assets = Latest(store.App.assets.Select(a => a.modifiedOn));
                DateTime notifications = Latest(store.Notifications.Select(n => store.ModifiedOn(n)));
                return new AppUpdateResult
                {
                    AllowAutoUpdates = store.App.app.allowAutoUpdates,
                    metaDataLastUpdatedOn = store.MetaDataModified,
                    metaDataUpdated = store.MetaDataModified > metaDateTimestamp,
                    connectorsLastUpdatedOn = store.RecordsModified,
                    connectorsUpdated = store.RecordsModified > connectorsTimestamp,
                    pagesLastUpdatedOn = pages,
                    pagesUpdated = pages > pagesTimestamp,
                    assetsLastUpdatedOn = assets,
                    assetsUpdated = assets > assetsTimestamp,
                    notificationsLastUpdatedOn = notifications,
                    notificationsUpdated = notifications > notificationsTimestamp
                };
            }
        }

        public List<Notification> getAppNotifications(int appID, string loginToken, DateTime timestamp)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var user = store.UserOf(loginToken);
                return Clone(store.Notifications
                    .Where(n => (!n.loginRequired || user != null) && store.ModifiedOn(n) > timestamp).ToList());
            }
        }

        #endregion

        #region Users

        public LoginUserInfo loginUser(ConnectorSubmitDataSource datasource)
        {
            lock (store.Sync)
            {
                var source = datasource;
                RequireApp(source.appID);
                string login = !string.IsNullOrEmpty(source.LoginName) ? source.LoginName : ValueByTag(source, "userid");
                string password = !string.IsNullOrEmpty(source.Password) ? source.Password : ValueByTag(source, "password");
                var user = store.FindUser(login);
                if (user == null || user.Password != password)
                    throw new FaultException("Invalid user name or password");
                return UserInfo(user);
            }
        }

        public ConnectorRegistrationResult registerUser(ConnectorSubmitDataSource datasource)
        {
            lock (store.Sync)
            {
                var source = datasource;
                RequireApp(source.appID);
                string login = ValueByTag(source, "userid");
                string password = ValueByTag(source, "password");
                if (string.IsNullOrWhiteSpace(login) || string.IsNullOrEmpty(password))
                    throw new FaultException("A user name and a password are required");
                if (store.FindUser(login) != null)
                    throw new FaultException("The user name " + login + " is already taken");
                store.Users.Add(new MMPUser
                {
                    Login = login.Trim(),
                    Password = password,
                    FirstName = ValueByTag(source, "firstname"),
                    LastName = ValueByTag(source, "lastname"),
                    Email = ValueByTag(source, "email")
                });
                return new ConnectorRegistrationResult { status = 0 };
            }
        }

        /// <summary>
        /// A known user gets a new password by e-mail (the outbox); an unknown one is refused.
        /// </summary>
        public ConnectorForgotPasswordResult userForgotPassword(ConnectorSubmitDataSource datasource, string appToken)
        {
            lock (store.Sync)
            {
                var source = datasource;
                RequireApp(source.appID);
                string login = !string.IsNullOrEmpty(source.LoginName) ? source.LoginName : ValueByTag(source, "userid");
                var user = store.FindUser(login);
                if (user == null)
                    throw new FaultException("User not found: " + login);
                if (string.IsNullOrEmpty(user.Email))
                    throw new FaultException("No e-mail address is known for " + user.Login);
                user.Password = Guid.NewGuid().ToString("N").Substring(0, 8);
                store.Outbox.Add(new MMPMail { To = user.Email, Subject = store.App.app.appName + ": new password", Body = "Your new password is " + user.Password });
                return new ConnectorForgotPasswordResult
                {
                    status = ForgotPasswordStatus.PasswordSent,
                    message = "Your new password has been sent to " + user.Email
                };
            }
        }

        public bool userChangePassword(ConnectorSubmitDataSource datasource, string loginToken)
        {
            lock (store.Sync)
            {
                var user = RequireUser(loginToken);
                var source = datasource;
                string newPassword = ValueByTag(source, "newpassword");
                if (ValueByTag(source, "password") != user.Password)
                    throw new FaultException("The current password is not correct");
                if (string.IsNullOrEmpty(newPassword))
                    throw new FaultException("The new password is empty");
                string confirm = ValueByTag(source, "confirmpassword");
                if (confirm != null && confirm != newPassword)
                    throw new FaultException("The new passwords do not match");
                user.Password = newPassword;
                return true;
            }
        }

        public LoginUserInfo updateProfile(string loginToken, ConnectorSubmitDataSource datasource)
        {
            lock (store.Sync)
            {
                var user = RequireUser(loginToken);
                var source = datasource;
                user.FirstName = ValueByTag(source, "firstname") ?? user.FirstName;
                user.LastName = ValueByTag(source, "lastname") ?? user.LastName;
                user.Email = ValueByTag(source, "email") ?? user.Email;
                var info = UserInfo(user, loginToken);
                return info;
            }
        }

        public List<SearchUser> getSearchUser(int appID, string loginToken, string searchKeyword, string fieldName)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                RequireUser(loginToken);
                var keywords = (searchKeyword ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(k => k.Trim()).ToList();
                var users = store.Users.Select(SearchUserOf).Where(u =>
                {
                    var values = fieldName == null
                        ? new[] { u.userName, u.firstName, u.lastName, u.fullName, u.email }
                        : new[] { Field(u, fieldName) };
                    return keywords.Count == 0 || keywords.Any(k => values.Any(v => v != null && v.IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0));
                }).ToList();
                return users;
            }
        }

        #endregion

        #region Data

        public EntityData getEntityData(int appID, int entityID, Dictionary<string, string> entityParams, string loginToken, Dictionary<int, int> dataHashes, Dictionary<string, string> entityFilters)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var entity = store.FindEntity(entityID);
                if (entity == null)
                    throw new FaultException("Invalid entity ID: " + entityID);
                if (entity.requiresLogin && store.UserOf(loginToken) == null)
                    throw new FaultException("Please log in to get " + entity.displayName);
                string key = MMPStore.PrimaryKey(entity);
                var hashes = dataHashes ?? new Dictionary<int, int>();
                // With the client's row hashes, only rows it lacks or holds otherwise are sent, and
                // for each row it holds that is gone, the key alone (-1 keys its rows with a blank key).
                var rows = store.Records[entity.entityID].Where(r => Matches(r, entityFilters)).Where(r =>
                {
                    int hash;
                    return key == null || !(r.TryGetValue(key, out var id) && id is int pk && hashes.TryGetValue(pk, out hash) && hash == RowHash(r, key));
                });
                var held = key == null ? new HashSet<object>() : new HashSet<object>(store.Records[entity.entityID].Select(r => r.GetValueOrDefault(key)));
                var removed = key == null ? new List<Dictionary<string, object>>()
                    : hashes.Keys.Where(pk => pk != -1 && !held.Contains(pk)).Select(pk => new Dictionary<string, object> { { key, pk } }).ToList();
                return new EntityData
                {
                    data = rows.Concat(removed).Select(r => new CustomDictionary
                    {
                        data = r.Select(kv => new CustomKeyValuePair { Key = kv.Key, Value = kv.Value }).ToList()
                    }).ToList()
                };
            }
        }

        public SubmitRequestResult submitTriggerRequest(string loginToken, ConnectorSubmitDataSource datasource, List<string> attachmentList, int pageControlID, int actionID, int triggerID, bool ignoreForceUpdateError)
        {
            return Submit(loginToken, datasource, triggerID, ignoreForceUpdateError);
        }

        public SubmitRequestResult submitData(ConnectorSubmitDataSource datasource)
        {
            return Submit(null, datasource, 0, false);
        }

        /// <summary>
        /// Stores the form's values in the entities their controls map to: a row with a known
        /// primary key is updated (or deleted, when the trigger's Operation says so), any other is
        /// added under a new key, which goes back with the client's row guid. A form older than
        /// the page on the server is refused with the force-update text.
        /// </summary>
        SubmitRequestResult Submit(string loginToken, ConnectorSubmitDataSource source, int triggerID, bool ignoreForceUpdateError)
        {
            lock (store.Sync)
            {
                RequireApp(source.appID);
                var user = store.UserOf(loginToken);
                if (!string.IsNullOrEmpty(loginToken) && user == null)
                    throw new FaultException("Your session has expired. Please log in again.");
                var page = store.FindPage(source.pageID);
                if (page == null)
                    throw new FaultException("Invalid page ID: " + source.pageID);
                if (!ignoreForceUpdateError && source.pageVersion < page.version)
                    throw new FaultException(page.pageTitle + " has changed on the server (version " + page.version + "): force update required");
                var trigger = (page.actions ?? new List<BraraTor.MMPServiceClient.Action>())
                    .Concat(MMPStore.Controls(page).SelectMany(c => c.actions ?? new List<BraraTor.MMPServiceClient.Action>()))
                    .SelectMany(a => a.triggers ?? new List<Trigger>()).FirstOrDefault(t => t.ID == triggerID);
                bool delete = TriggerParam(trigger, "Operation") == "Delete";

                var controls = MMPStore.Controls(page).ToDictionary(c => c.ID);
                var values = new Dictionary<int, Dictionary<string, object>>();
                foreach (var data in Flatten(source.data))
                {
                    Control control;
                    if (!controls.TryGetValue(data.controlID, out control) || control.mappings == null)
                        continue;
                    foreach (var mapping in control.mappings)
                    {
                        var entity = store.FindEntity(mapping.entityID);
                        var field = entity?.fields.FirstOrDefault(f => f.fieldID == mapping.fieldId);
                        if (field == null)
                            continue;
                        if (!values.ContainsKey(entity.entityID))
                            values[entity.entityID] = new Dictionary<string, object>();
                        values[entity.entityID][field.fieldName] = ToFieldType(field, data.controlValue?.FirstOrDefault());
                    }
                }
                if (values.Count == 0)
                    throw new FaultException("Nothing to save: no control of " + page.pageTitle + " is mapped to an entity");

                // A form that changes or deletes a record as the client has not seen it (its hash of
                // the record's fields differs from the record now, or it sent none) is refused with
                // the details the client offers to resolve; sent with force, it overwrites.
                foreach (var entry in values)
                {
                    var entity = store.FindEntity(entry.Key);
                    string key = MMPStore.PrimaryKey(entity);
                    object id;
                    var record = key != null && entry.Value.TryGetValue(key, out id) && id != null
                        ? store.Records[entity.entityID].FirstOrDefault(r => Equals(r.GetValueOrDefault(key), id)) : null;
                    Dictionary<int, KeyValuePair<int, List<string>>> seen;
                    KeyValuePair<int, List<string>> hash;
                    if (record != null && !source.forceSubmit && !(source.entityHash != null && source.entityHash.TryGetValue(entity.entityID, out seen)
                        && seen.TryGetValue((int)record[key], out hash) && hash.Key == FieldsHash(record, hash.Value)))
                    {
                        string detail = entity.displayName + " " + record[key] + " has changed on the server";
                        return new SubmitRequestResult
                        {
                            status = SubmitRequestStatus.Failed,
                            statusDetail = detail,
                            submitEntityResult = new SubmitEntityResult
                            {
                                entityId = entity.entityID,
                                errorResult = new EntityResult
                                {
                                    resultId = Convert.ToString(record[key], CultureInfo.InvariantCulture),
                                    statusDetail = detail,
                                    errorDetail = new Dictionary<string, string> { { "resolveButtonShow", "true" } }
                                }
                            }
                        };
                    }
                }

                var results = new List<SubmitEntityResult>();
                Dictionary<string, object> lastRecord = null;
                foreach (var entry in values)
                {
                    var entity = store.FindEntity(entry.Key);
                    if (entity.requiresLogin && user == null)
                        throw new FaultException("Please log in to save " + entity.displayName);
                    string key = MMPStore.PrimaryKey(entity);
                    var rows = store.Records[entity.entityID];
                    object id;
                    var record = key != null && entry.Value.TryGetValue(key, out id) && id != null
                        ? rows.FirstOrDefault(r => Equals(r.GetValueOrDefault(key), id)) : null;
                    if (delete)
                    {
                        if (record == null)
                            throw new FaultException("No " + entity.displayName + " record to delete");
                        rows.Remove(record);
                    }
                    else if (record != null)
                    {
                        foreach (var kv in entry.Value)
                            record[kv.Key] = kv.Value;
                    }
                    else
                    {
                        record = new Dictionary<string, object>();
                        if (key != null)
                            record[key] = rows.Select(r => r.GetValueOrDefault(key)).OfType<int>().DefaultIfEmpty(0).Max() + 1;
                        foreach (var kv in entry.Value.Where(kv => kv.Key != key))
                            record[kv.Key] = kv.Value;
                        rows.Add(record);
                    }
                    lastRecord = record;
                    results.Add(new SubmitEntityResult
                    {
                        entityId = entity.entityID,
                        entityResult = new List<EntityResult>
                        {
                            new EntityResult
                            {
                                resultId = key != null ? Convert.ToString(record.GetValueOrDefault(key), CultureInfo.InvariantCulture) : null,
                                guid = source.entityGuid != null && source.entityGuid.TryGetValue(entity.entityID, out var guids) ? guids.Values.SelectMany(g => g).FirstOrDefault() : null,
                                statusDetail = delete ? "Deleted" : "Saved"
                            }
                        }
                    });
                }
                store.RecordsModified = DateTime.Now;
                string requestToken = Guid.NewGuid().ToString("N");
                store.Submissions[requestToken] = (results[0].entityId, lastRecord);
                var result = results[0];
                result.subEntities = results.Skip(1).ToList();
                return new SubmitRequestResult
                {
                    status = SubmitRequestStatus.Success,
                    statusDetail = delete ? "Deleted" : "Saved",
                    requestToken = requestToken,
                    expiresOn = DateTime.Now.AddDays(1),
                    submitEntityResult = result
                };
            }
        }

        #endregion

        #region Tasks

        public AppTasks GetAppTasks(int appID, string loginID, string loginToken, DateTime timestamp)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var user = RequireUser(loginToken);
                var tasks = store.Tasks.Where(t => (Same(t.AssignedTo, user.Login) || Same(t.AssignedBy, user.Login))
                    && (t.ModifiedOn ?? t.CreatedOn ?? DateTime.MinValue) > timestamp).ToList();
                return new AppTasks { Tasks = Clone(tasks), Timestamp = DateTime.Now };
            }
        }

        public MMPTasksResult CreateTasks(int appID, string loginID, string loginToken, string title, string description, DateTime dueDate, string assignedTo, bool approvalTask)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var user = RequireUser(loginToken);
                var assignees = (assignedTo ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => store.FindUser(a)).ToList();
                if (string.IsNullOrWhiteSpace(title) || assignees.Count == 0 || assignees.Contains(null))
                {
                    string reason = string.IsNullOrWhiteSpace(title) ? "The task has no title" : "Unknown assignee: " + assignedTo;
                    return new MMPTasksResult { statusResult = "Failed", error = new Exception(reason) };
                }
                var now = DateTime.Now;
                foreach (var assignee in assignees)
                {
                    store.Tasks.Add(new MMPTask
                    {
                        ID = store.Tasks.Select(t => t.ID).DefaultIfEmpty(0).Max() + 1,
                        AppID = store.App.app.appID,
                        TaskName = title,
                        TaskDescription = description,
                        TaskType = approvalTask ? "Approval" : "Normal",
                        Status = "Open",
                        AssignedTo = assignee.Login,
                        AssignedBy = user.Login,
                        AssignedDate = now,
                        TargetDate = dueDate,
                        CreatedOn = now,
                        ModifiedOn = now,
                        ModifiedBy = user.Login
                    });
                }
                return new MMPTasksResult { statusResult = "Success" };
            }
        }

        public MMPTaskModifiedResult CompleteTask(int appID, int taskID, string loginID, string loginToken)
        {
            return ChangeTask(appID, taskID, loginToken, "Normal", "Complete");
        }

        public MMPTaskModifiedResult ApproveTask(int appID, int taskID, string loginID, string loginToken)
        {
            return ChangeTask(appID, taskID, loginToken, "Approval", "Approved");
        }

        public MMPTaskModifiedResult RejectTask(int appID, int taskID, string loginID, string loginToken)
        {
            return ChangeTask(appID, taskID, loginToken, "Approval", "Rejected");
        }

        /// <summary>
        /// Only the assignee changes an open task of the given type; a refusal is a "Failed" result
        /// whose error carries the reason. (An inner exception cannot go: the DataContractSerializer
        /// does not know System.Exception inside an exception's data.)
        /// </summary>
        MMPTaskModifiedResult ChangeTask(int appID, int taskID, string loginToken, string taskType, string status)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var user = RequireUser(loginToken);
                var task = store.Tasks.FirstOrDefault(t => t.ID == taskID);
                string refusal = task == null ? "No task " + taskID
                    : !Same(task.AssignedTo, user.Login) ? "The task is assigned to " + task.AssignedTo
                    : task.TaskType != taskType ? "A " + task.TaskType + " task cannot be set " + status
                    : task.Status != "Open" ? "The task is already " + task.Status
                    : null;
                if (refusal != null)
                {
                    return new MMPTaskModifiedResult
                    {
                        appID = appID,
                        taskID = taskID,
                        taskStatus = task?.Status,
                        statusResult = "Failed",
                        error = new Exception(refusal)
                    };
                }
                task.Status = status;
                task.ModifiedOn = DateTime.Now;
                task.ModifiedBy = user.Login;
                return new MMPTaskModifiedResult { appID = appID, taskID = taskID, taskStatus = status, statusResult = "Success" };
            }
        }

        #endregion

        #region Other services

        /// <summary>
        /// Writes the form (control titles and values) to the outbox for the given address.
        /// </summary>
        public bool sendPDFEMail(int appID, string emailAddress, Dictionary<string, string> data)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                if (string.IsNullOrWhiteSpace(emailAddress) || !emailAddress.Contains("@"))
                    return false;
                var controls = store.AllPages().SelectMany(MMPStore.Controls).GroupBy(c => c.ID).ToDictionary(g => g.Key, g => g.First());
                var body = new StringBuilder();
                foreach (var kv in data ?? new Dictionary<string, string>())
                {
                    int id;
                    Control control;
                    string name = int.TryParse(kv.Key, out id) && controls.TryGetValue(id, out control) ? control.title ?? control.identifier : kv.Key;
                    body.AppendLine(name + ": " + kv.Value);
                }
                store.Outbox.Add(new MMPMail { To = emailAddress.Trim(), Subject = store.App.app.appName + ": form (PDF)", Body = body.ToString() });
                return true;
            }
        }

        public bool callService(int appID, int connectorID, int serviceID, string loginToken)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                var user = RequireUser(loginToken);
                if (!store.App.app.connectors.Any(c => c.connectorID == connectorID) || serviceID <= 0)
                    throw new FaultException("Unknown service " + serviceID + " of connector " + connectorID);
                store.ServiceCalls.Add((connectorID, serviceID, user.Login));
                return true;
            }
        }

        public bool createSupportTicket(string subject, int appID, Dictionary<string, object> data, string loginToken)
        {
            lock (store.Sync)
            {
                RequireApp(appID);
                store.Tickets.Add((subject, data ?? new Dictionary<string, object>()));
                return true;
            }
        }

        #endregion

        #region Helpers

        void RequireApp(int appID)
        {
            if (appID != store.App.app.appID)
                throw new FaultException("Invalid app ID: " + appID);
        }

        void RequireApp(string appID)
        {
            int id;
            RequireApp(int.TryParse(appID, out id) ? id : -1);
        }

        MMPUser RequireUser(string loginToken)
        {
            var user = store.UserOf(loginToken);
            if (user == null)
                throw new FaultException("Your session has expired. Please log in again.");
            return user;
        }

        LoginUserInfo UserInfo(MMPUser user, string token = null)
        {
            DateTime expires = DateTime.Now.AddHours(12);
            return new LoginUserInfo
            {
                UserName = user.Login,
                FirstName = user.FirstName,
                LastName = user.LastName,
                LoginToken = token ?? store.OpenSession(user, out expires),
                LoginTokenExpireTime = expires,
                roles = user.Roles.Select(r => new UserRole { name = r }).ToList()
            };
        }

        static SearchUser SearchUserOf(MMPUser user)
        {
            return new SearchUser
            {
                userName = user.Login,
                loginId = user.Login,
                firstName = user.FirstName,
                lastName = user.LastName,
                fullName = (user.FirstName + " " + user.LastName).Trim(),
                displayName = (user.FirstName + " " + user.LastName).Trim(),
                email = user.Email,
                department = user.Department,
                position = user.Position,
                roles = user.Roles.Select(r => new UserRole { name = r }).ToList()
            };
        }

        static string Field(SearchUser user, string fieldName)
        {
            var property = typeof(SearchUser).GetProperty(fieldName, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            return property?.GetValue(user) as string;
        }

        /// <summary>
        /// The value sent for the page's control that carries the tag ("userid", "password",
        /// "newpassword", "confirmpassword", "firstname", "lastname", "email"), or null.
        /// </summary>
        string ValueByTag(ConnectorSubmitDataSource source, string tag)
        {
            var page = store.FindPage(source.pageID);
            if (page == null)
                return null;
            var ids = MMPStore.Controls(page).Where(c => c.tag == tag).Select(c => c.ID).ToList();
            var data = Flatten(source.data).FirstOrDefault(d => ids.Contains(d.controlID));
            return data?.controlValue?.FirstOrDefault()?.ToString();
        }

        static IEnumerable<ControlData> Flatten(IEnumerable<ControlData> data)
        {
            return (data ?? Enumerable.Empty<ControlData>()).SelectMany(d => new[] { d }.Concat(Flatten(d.childValues)));
        }

        static string TriggerParam(Trigger trigger, string key)
        {
            var data = trigger?.triggerValue?.data?.data;
            if (string.IsNullOrEmpty(data))
                return null;
            return JsonConvert.DeserializeObject<List<KeyValuePair<string, object>>>(data).Where(kv => kv.Key == key).Select(kv => kv.Value?.ToString()).FirstOrDefault();
        }

        /// <summary>
        /// A submitted value in the field's type ("int", "number", "date", "bool", or text).
        /// </summary>
        static object ToFieldType(EntityField field, object value)
        {
            string text = value is DateTime || value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value == null || (text != null && text.Trim() == "" && field.fieldType != "string"))
                return null;
            try
            {
                switch ((field.fieldType ?? "string").ToLowerInvariant())
                {
                    case "int":
                        return value is int ? value : int.Parse(text.Trim(), CultureInfo.InvariantCulture);
                    case "number":
                        return value is double ? value : double.Parse(text.Trim(), CultureInfo.InvariantCulture);
                    case "date":
                        return value is DateTime ? value : DateTime.Parse(text, CultureInfo.InvariantCulture);
                    case "bool":
                        return value is bool ? value : text == "1" || bool.Parse(text);
                    default:
                        return value is DateTime date ? date.ToString("s", CultureInfo.InvariantCulture) : text;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                throw new FaultException(field.fieldName + ": \"" + text + "\" is not a valid " + field.fieldType);
            }
        }

        /// <summary>
        /// The client's row hash (AppController.SyncEntityDataAsync): the byte sums of the values,
        /// XOR-ed, guid columns left out, dates by their ticks.
        /// </summary>
        static int RowHash(Dictionary<string, object> row, string key)
        {
            int hash = 0;
            foreach (var kv in row)
            {
                if (kv.Key == "guid" || kv.Key.Contains("_guid"))
                    continue;
                if (kv.Key == key && (kv.Value == null || kv.Value.ToString().Trim() == ""))
                    break;
                if (kv.Value != null)
                    hash ^= ByteSum(kv.Value is DateTime date ? date.Ticks.ToString() : kv.Value.ToString());
            }
            return hash;
        }

        /// <summary>
        /// The client's hash of a record's fields (AppEntityDataDO.GenerateHashCode): the byte sums
        /// of the values present, XOR-ed, dates by their ticks.
        /// </summary>
        static int FieldsHash(Dictionary<string, object> row, List<string> fields)
        {
            int hash = 0;
            foreach (var field in fields ?? new List<string>())
            {
                object value;
                if (row.TryGetValue(field, out value) && value != null)
                    hash ^= ByteSum(value is DateTime date ? date.Ticks.ToString() : value.ToString());
            }
            return hash;
        }

        static int ByteSum(string value)
        {
            return Encoding.UTF8.GetBytes(value).Sum(b => (int)b);
        }

        /// <summary>
        /// Filters as getdata sends them: field = value pairs, and "where" with clauses such as
        /// "Category = 'Fruit' and InStock = True".
        /// </summary>
        static bool Matches(Dictionary<string, object> row, Dictionary<string, string> filters)
        {
            if (filters == null)
                return true;
            var clauses = new List<KeyValuePair<string, string>>();
            foreach (var filter in filters)
            {
                if (!filter.Key.Equals("where", StringComparison.OrdinalIgnoreCase))
                    clauses.Add(filter);
                else if (!string.IsNullOrWhiteSpace(filter.Value))
                {
                    foreach (var clause in System.Text.RegularExpressions.Regex.Split(filter.Value, @"\s+and\s+", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        var parts = clause.Split(new[] { '=' }, 2);
                        if (parts.Length == 2)
                            clauses.Add(new KeyValuePair<string, string>(parts[0].Trim(), parts[1].Trim().Trim('\'', '"')));
                    }
                }
            }
            return clauses.All(c => string.Equals(Convert.ToString(row.GetValueOrDefault(c.Key), CultureInfo.InvariantCulture), c.Value, StringComparison.OrdinalIgnoreCase));
        }

        List<T> Added<T>(IEnumerable<T> items, DateTime since)
        {
            return items.Where(i => store.AddedOn(i) > since).ToList();
        }

        List<T> Updated<T>(IEnumerable<T> items, DateTime since)
        {
            return items.Where(i => store.AddedOn(i) <= since && store.ModifiedOn(i) > since).ToList();
        }

        static DateTime Latest(IEnumerable<DateTime> times)
        {
            return times.DefaultIfEmpty(DateTime.MinValue).Max();
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A copy through the data contract, so the answer is serialised after the lock without
        /// sharing the state.
        /// </summary>
        static T Clone<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        #endregion
    }
}
