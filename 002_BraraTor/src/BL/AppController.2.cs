using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Logging;
using Newtonsoft.Json.Linq;
using XLabs;
using System.Collections.ObjectModel;
using LogType = BraraTor.Logging.LogType;
using BraraTor.Data;
using System.ServiceModel.Channels;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using BraraTor.Data.DO.DataEntities;
using BraraTor.Data.ViewModels;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Turns the submission's field values into entity rows. Matched rows are updated in place,
        /// or removed when the trigger's Operation is "Delete"; unmatched rows are inserted, and
        /// child rows are linked to their parents. Returns app entity ID -&gt; entity key -&gt;
        /// list of row guids, covering new rows and matched rows that have only a local guid, so
        /// callers can find rows that have no server key yet.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<string>>> EvaluateSubmissionEntities(PendingSubmissionDO submissionDO, TriggerDO trigger)
        {
            try
            {
                // Tracking is wrapped in an empty catch here and below so that a failed log write
                // never stops the evaluation.
                InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "1856 Starting EvaluateSubmissionEntities",
                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
            }
            catch { }
            var submission = submissionDO.SubmissionEntities;
            var submittedEntityIds = submissionDO.DataDO.entityHashCode;
            var newEntitiesAndFields = new Dictionary<int, Dictionary<int, List<string>>>();
            // Without a trigger entity there is nothing to resolve, so the result is empty, not
            // null.
            if (trigger.EntityName == null)
            {
                return newEntitiesAndFields;
            }
            var triggerAppEntityDO =
                    metaData.AppEntities.Where(ent => ent.ID == trigger.EntityName.ID).FirstOrDefault();

            // Collects every primary key value seen, under "<EntityName>_ID". The foreign key
            // fallback near the end uses these names to tell which parent field holds the key.
            Dictionary<string, List<string>> Allkeys = new Dictionary<string, List<string>>();
            // Maps each app entity ID to the first entity key it was seen under. A child looks up
            // its parent here, so parents must come earlier in the submission than their children;
            // otherwise the lookup throws and that child entity is skipped by the catch below.
            Dictionary<int, int> EntityParentMap = new Dictionary<int, int>();
            bool validAction = true;
            // Rows built so far, keyed by entity key and then by row guid. It lives across all
            // entities so children can find parent rows built in earlier passes.
            var newEntities = new Dictionary<int, Dictionary<string, AppEntityDataDO>>();
            var entityIDCounter = 0;
            var startFromNewEntityCount = false;
            KeyValuePair<AppEntityFieldDO, List<object>> primaryKey = new KeyValuePair<AppEntityFieldDO, List<object>>();
            // Entities are handled in submission order, which is what lets the parent lookups
            // above work.
            for (int entityIds = 0; entityIds < submission.Count; entityIds++)                //Loops tills all entities are traversed in selected submission
            {
                var newEntityAgainstParent = new Dictionary<int, Dictionary<string, AppEntityDataDO>>();
                var entAndFields = submission.ElementAt(entityIds);
                var appEntityDO = entAndFields.Key;

                // Holds only the rows added for this entity, so that just these are written to its
                // JSON data file.
                AppEntityDO _SaveappEntityDO = new AppEntityDO();

                var _temp = this.metaData.AppEntities.Where(ent => ent.Name == triggerAppEntityDO.Name).ToList();
                try
                {
                    var eDict = entAndFields.Value;
                    // Counts how often each entity key has come up for this entity. The count is
                    // the offset into every field's value list, so the row index is
                    // entityTotalcount[entityID] + idsCount.
                    var entityTotalcount = new Dictionary<int, int>();
                    foreach (KeyValuePair<int, List<Dictionary<AppEntityFieldDO, List<object>>>> kvp in eDict)
                    {
                        var entityID = kvp.Key;
                        var count = 0;
                        if (!entityTotalcount.Keys.Contains(entityID))
                        {
                            entityTotalcount.Add(entityID, 0);
                            if (!newEntityAgainstParent.Keys.Contains(entityID))
                            {
                                newEntityAgainstParent[entityID] = new Dictionary<string, AppEntityDataDO>();
                            }
                            if (!newEntities.Keys.Contains(entityID))
                            {
                                newEntities[entityID] = new Dictionary<string, AppEntityDataDO>();
                                startFromNewEntityCount = false;
                            }
                            else if (entityID == 0)
                            {
                                entityIDCounter++;
                                startFromNewEntityCount = true;
                                count = 0 - entityIDCounter;
                                newEntities[count] = new Dictionary<string, AppEntityDataDO>();
                            }
                        }
                        else
                        {
                            entityTotalcount[entityID]++;
                        }
                        // Only the first entity key per app entity is kept, so a child always
                        // links against that key.
                        if (!EntityParentMap.Keys.Contains(appEntityDO.ID))
                        {
                            EntityParentMap.Add(appEntityDO.ID, entityID);
                        }
                        foreach (var dict in kvp.Value)                                      //Loops in traversing individual entity
                        {
                            // Keeps the first primary key field found. If the row has none,
                            // primaryKey keeps its value from an earlier row.
                            foreach (KeyValuePair<AppEntityFieldDO, List<object>> idKv in dict)
                            {
                                if (idKv.Key.IsPrimaryKey)
                                {
                                    primaryKey = idKv;
                                    break;
                                }
                            }
                            // Starts at 1 and grows to the longest field value list seen, so the
                            // loop runs once for each submitted row.
                            var itemCount = 1;
                            for (int idsCount = 0; idsCount < itemCount; idsCount++)
                            {
                                var guid = "";
                                bool IsDelete = trigger.Data["Operation"].ToString() == "Delete";
                                if ((primaryKey.Key != null) && (primaryKey.Value != null) && (primaryKey.Value[entityTotalcount[entityID] + idsCount] != null))
                                {
                                    // Clones skip primary key matching and are always inserted as
                                    // new rows.
                                    if (((KeyValuePair<string, object>)primaryKey.Value[entityTotalcount[entityID] + idsCount]).Value != null && (submissionDO.isClone == false))
                                    {
                                        string pkName = appEntityDO.Name + "_ID";
                                        KeyValuePair<string, object> pkValue = (KeyValuePair<string, object>)primaryKey.Value[entityTotalcount[entityID] + idsCount];
                                        // Every key value is recorded, whether or not a matching
                                        // row exists.
                                        if (Allkeys.Keys.Contains(pkName))
                                        {
                                            Allkeys[pkName].Add(pkValue.Value.ToString());
                                        }
                                        else
                                        {
                                            List<string> temp = new List<string>();
                                            temp.Add(pkValue.Value.ToString());
                                            Allkeys.Add(pkName, temp);
                                        }

                                        string primaryKeyField = primaryKey.Key.GetFieldNameWithoutBrackets();

                                        // A row matches on its primary key field or on its local
                                        // guid, so rows not yet given a server key can still be
                                        // updated.
                                        var existingEntity = (from x in appEntityDO.Data
                                                             where ((x.Data.ContainsKey(primaryKeyField) && x.Data[primaryKeyField].ToString() == pkValue.Value.ToString())
                                                                   || (x.Data.ContainsKey("guid") && (string)x.Data["guid"] == pkValue.Value.ToString()))
                                                              select x).FirstOrDefault();
                                        if (existingEntity != null)
                                        {
                                            if (IsDelete)
                                            {
                                                if (existingEntity.Data.ContainsKey(primaryKeyField))
                                                {
                                                    // Records the key together with a hash of the
                                                    // submitted fields, taken before those fields are
                                                    // overwritten below. Dictionary.Add throws if the
                                                    // same key is submitted twice for this entity.
                                                    if (!submittedEntityIds.ContainsKey(appEntityDO.ID))
                                                    {
                                                        submittedEntityIds.Add(appEntityDO.ID, new Dictionary<int, KeyValuePair<int, List<string>>>());
                                                    }
                                                    var fieldsList =
                                                        (from x in dict
                                                         select x.Key.GetFieldNameWithoutBrackets()).ToList();

                                                    submittedEntityIds[appEntityDO.ID].Add(Convert.ToInt32((existingEntity.Data[primaryKeyField])), new KeyValuePair<int, List<string>>(existingEntity.GenerateHashCode(fieldsList), fieldsList));
                                                }
                                                // The row is removed locally; the key recorded above
                                                // is what still identifies the delete.
                                                appEntityDO.Data.Remove(existingEntity);
                                                continue;
                                            }
                                            else
                                            {
                                                if (existingEntity.Data.ContainsKey(primaryKeyField))
                                                {
                                                    if (!submittedEntityIds.ContainsKey(appEntityDO.ID))
                                                    {
                                                        submittedEntityIds.Add(appEntityDO.ID, new Dictionary<int, KeyValuePair<int, List<string>>>());
                                                    }
                                                    var fieldsList =
                                                    (from x in dict
                                                     select x.Key.GetFieldNameWithoutBrackets()).ToList();

                                                    submittedEntityIds[appEntityDO.ID].Add(Convert.ToInt32((existingEntity.Data[primaryKeyField])), new KeyValuePair<int, List<string>>(existingEntity.GenerateHashCode(fieldsList), fieldsList));
                                                    // Marks this entity as having updated server rows.
                                                    submissionDO.EntityIDList.Add(appEntityDO.ID);
                                                }
                                                else
                                                {
                                                    // A matched row without a server key is listed by
                                                    // guid, the same way new rows are, so children can
                                                    // still link to it.
                                                    Dictionary<int, List<string>> parent;
                                                    newEntitiesAndFields.TryGetValue(appEntityDO.ID, out parent);
                                                    if (parent == null)
                                                    {
                                                        parent = new Dictionary<int, List<string>>();
                                                        newEntitiesAndFields[appEntityDO.ID] = parent;
                                                    }
                                                    List<string> entityGUIDList;
                                                    parent.TryGetValue(entityID, out entityGUIDList);
                                                    if (entityGUIDList == null)
                                                    {
                                                        entityGUIDList = new List<string>();
                                                        parent[entityID] = entityGUIDList;
                                                    }
                                                    entityGUIDList.Add((string)existingEntity.Data["guid"]);
                                                }
                                            }
                                            // Overwrites every submitted non-key field. itemCount
                                            // grows here too, so longer value lists yield more
                                            // rows.
                                            foreach (var dictItem in dict)
                                            {
                                                var field = dictItem.Key;
                                                if (!field.IsPrimaryKey)
                                                {
                                                    KeyValuePair<string, object> value = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
                                                    // The value's key is the row guid used to index
                                                    // newEntities; the last field read sets it.
                                                    guid = (string)value.Key;
                                                    existingEntity.Data[field.GetFieldNameWithoutBrackets()] = value.Value;
                                                    if (itemCount < dictItem.Value.Count)
                                                    {
                                                        itemCount = dictItem.Value.Count;
                                                    }
                                                }
                                            }
                                            try
                                            {
                                                InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2040 entry.RebuildData",
                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
                                            }
                                            catch { }

                                            // Rebuild after all fields are written, so derived
                                            // data reflects the new values.
                                            existingEntity.RebuildData(loggedInUser, appEntityDO, existingEntity.Data);
                                            // The first row stored under a guid wins; later ones
                                            // with the same guid are not added again.
                                            if (newEntities[entityID].Keys.Contains(guid))
                                            {
                                                continue;
                                            }
                                            newEntities[entityID][guid] = existingEntity;

                                            continue;
                                        }
                                        else if (IsDelete)
                                        {
                                            continue;
                                        }
                                        // Key present but no local match: insert the row with
                                        // exactly the submitted values, key included.
                                        Dictionary<string, object> formValues = new Dictionary<string, object>();
                                        foreach (var dictItem in dict)
                                        {
                                            KeyValuePair<string, object> value = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
                                            var field = dictItem.Key;
                                            formValues[field.GetFieldNameWithoutBrackets()] = value.Value;
                                        }

                                        var insertedObject = new AppEntityDataDO(appEntityDO, loggedInUser, formValues);
                                        try
                                        {
                                            InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2062 entry.GenerateByteDataFiles",
                                            loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
                                        }
                                        catch { }
                                        insertedObject.GenerateByteDataFiles();
                                        appEntityDO.Data.Add(insertedObject);
                                        continue;
                                    }
                                }
                                // A delete never inserts a row.
                                if (IsDelete)
                                {
                                    continue;
                                }
                                Dictionary<string, object> formEntityValue = new Dictionary<string, object>();

                                // Starts every non-key, non-foreign-key field at its default or
                                // null, so fields left out of the submission still exist on the
                                // row. A default that fails to cast is logged and the field stays
                                // null.
                                foreach (var field in appEntityDO.Fields)
                                {
                                    if ((!(field.IsPrimaryKey)) && ((field.GetFieldNameWithoutBrackets()) != appEntityDO.EntityForeignKeyField))
                                    {
                                        if (!formEntityValue.ContainsKey(field.GetFieldNameWithoutBrackets()))
                                        {
                                            formEntityValue[field.GetFieldNameWithoutBrackets()] = null;
                                        }
                                        try
                                        {
                                            if (field.DefaultValue != null)
                                            {
                                                // Set the default value
                                                formEntityValue[field.GetFieldNameWithoutBrackets()] = field.GetCastedDefaultValue();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            log.debug("Setting default value: " + ex.Message);
                                        }
                                    }

                                }
                                foreach (KeyValuePair<AppEntityFieldDO, List<object>> dictItem in dict)     //Reading each field data
                                {
                                    var field = dictItem.Key;
                                    if (field.IsPrimaryKey || (field.GetFieldNameWithoutBrackets()) == appEntityDO.EntityForeignKeyField)
                                    {
                                        // For a clone, the key and foreign key values are nulled
                                        // in the submission itself, so the copy gets fresh keys.
                                        // This changes submissionDO's data.
                                        if (submissionDO.isClone)
                                        {
                                            KeyValuePair<string, object> pkValue = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
                                            KeyValuePair<string, object> newVal = new KeyValuePair<string, object>(pkValue.Key, null);
                                            dictItem.Value[entityTotalcount[entityID] + idsCount] = newVal;
                                        }
                                        continue;
                                    }
                                    // A field with fewer values than the current row index makes
                                    // the submission inconsistent. The row is dropped and the loop
                                    // for this entity is left.
                                    if (dictItem.Value.Count > idsCount)
                                    {
                                        KeyValuePair<string, object> value = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
                                        guid = (string)value.Key;
                                        formEntityValue[field.GetFieldNameWithoutBrackets()] = value.Value != null ? value.Value : null;
                                    }
                                    else
                                    {
                                        validAction = false;
                                        break;
                                    }
                                    if (itemCount < dictItem.Value.Count)
                                    {
                                        itemCount = dictItem.Value.Count;
                                    }
                                }
                                if (!validAction)
                                {
                                    break;
                                }

                                // Each inserted row gets its own guid, which is what children
                                // later store as <Parent>_guid.
                                string guidString = Guid.NewGuid().ToString();
                                formEntityValue["guid"] = guidString;
                                if (appEntityDO.ParentEntityID > -1)
                                {
                                    var parentEntity = metaData.AppEntities.Where(t => t.ID == appEntityDO.ParentEntityID).FirstOrDefault();
                                    if (parentEntity != null)
                                    {
                                        bool found = false;
                                        var entityId = EntityParentMap[appEntityDO.ParentEntityID];
                                        var parentIndex = 0;
                                        // A value key with at least three '#' parts carries the
                                        // parent row index in the third part from the end. For
                                        // example, "2#a#b" gives index "2#" and parentIndex 2.
                                        // Otherwise the child uses its own occurrence count and
                                        // the key "-1".
                                        var temp = guid.Split('#');
                                        string index = "";
                                        if (temp.Length > 2)
                                        {
                                            index = temp[temp.Length - 3];
                                            parentIndex = Convert.ToInt32(index);
                                            index += "#";
                                        }
                                        else
                                        {
                                            parentIndex = entityTotalcount[entityID];
                                            index = "-1";
                                        }
                                        Dictionary<int, List<string>> temp1;
                                        newEntitiesAndFields.TryGetValue(appEntityDO.ParentEntityID, out temp1);
                                        if (temp1 != null)
                                        {
                                            List<string> temp2;
                                            temp1.TryGetValue(entityId, out temp2);
                                            if (temp2 != null)
                                            {
                                                var tg = "";
                                                // First choice is a parent row built under that
                                                // exact index key. Failing that, the parent guid at
                                                // position parentIndex in the recorded guid list is
                                                // used.
                                                if (newEntities[entityId].Keys.Contains(index))
                                                {
                                                    tg = (newEntities[entityId][index]).Data["guid"].ToString();
                                                    found = true;
                                                }
                                                else if (parentIndex < temp2.Count)
                                                {
                                                    // tg is null only when the list is empty, and then
                                                    // no guid link is written.
                                                    tg = temp2.Count > 0 ? temp2[parentIndex] : null;
                                                    found = true;
                                                }
                                                if (tg != null)
                                                {
                                                    formEntityValue[parentEntity.Name + "_guid"] = tg;
                                                    appEntityDO.EntityForeignKeyGuidField = parentEntity.Name + "_guid";
                                                }
                                            }
                                        }
                                        // No guid link was found, so fall back to the parent's key
                                        // value. This is the first field of the parent row whose
                                        // "<Parent>_<field>" name was recorded as a primary key.
                                        // If there is none, the foreign key is an empty string.
                                        if (!found)
                                        {
                                            var fkValue = (object)"";
                                            if (newEntities[entityId].Keys.Contains(index))
                                            {
                                                foreach (var key in (newEntities[entityId][index]).Data.Keys)
                                                {
                                                    var ParentPrimaryKeyFieldName = parentEntity.Name + "_" + key;
                                                    if (Allkeys.Keys.Contains(ParentPrimaryKeyFieldName))
                                                    {
                                                        fkValue = ((newEntities[entityId][index]).Data[key]);
                                                        break;
                                                    }
                                                }
                                            }
                                            formEntityValue[appEntityDO.EntityForeignKeyField] = fkValue;
                                            // The guid field name is set even when only the key
                                            // value could be filled, so later code knows which
                                            // field links to the parent.
                                            appEntityDO.EntityForeignKeyGuidField = parentEntity.Name + "_guid";
                                        }
                                    }
                                }
                                var existingObject = new AppEntityDataDO(appEntityDO, loggedInUser, formEntityValue);
                                try
                                {
                                    InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2210 entry.GenerateByteDataFiles",
                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
                                }
                                catch { }
                                existingObject.GenerateByteDataFiles();
                                // As for updates, the first row built for a guid is kept and later
                                // duplicates are dropped.
                                if (!newEntityAgainstParent[entityID].Keys.Contains(guid))
                                {
                                    newEntityAgainstParent[entityID][guid] = existingObject;
                                    // Rows of an entity that reuses key 0 go under its own
                                    // negative key, set earlier for this pass.
                                    if (startFromNewEntityCount)
                                    {
                                        newEntities[count][guid] = existingObject;
                                    }
                                    else
                                    {
                                        newEntities[entityID][guid] = existingObject;
                                    }
                                }
                            }
                        }
                    }
                    // Rows are added in sorted guid order, so the saved order and the returned
                    // guid lists follow that sort, not the submission order.
                    foreach (var entityID in newEntityAgainstParent.Keys)                              //SAving newly added entities
                    {
                        var sortedList = newEntityAgainstParent[entityID].Keys.ToList();
                        sortedList.Sort();
                        foreach (var guid in sortedList)
                        {
                            if (appEntityDO.Data == null)
                            {
                                appEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
                            }
                            appEntityDO.Data.Add(newEntityAgainstParent[entityID][guid]);

                            if (_SaveappEntityDO.Data == null)
                            {
                                _SaveappEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
                            }
                            _SaveappEntityDO.Data.Add(newEntityAgainstParent[entityID][guid]);
                            Dictionary<int, List<string>> parent;
                            newEntitiesAndFields.TryGetValue(appEntityDO.ID, out parent);
                            if (parent == null)
                            {
                                parent = new Dictionary<int, List<string>>();
                                newEntitiesAndFields[appEntityDO.ID] = parent;
                            }
                            List<string> entityGUIDList;
                            parent.TryGetValue(entityID, out entityGUIDList);
                            if (entityGUIDList == null)
                            {
                                entityGUIDList = new List<string>();
                                parent[entityID] = entityGUIDList;
                            }
                            // Each new guid is also returned so the caller can map it to a server
                            // key later.
                            entityGUIDList.Add(newEntityAgainstParent[entityID][guid].Data["guid"].ToString());
                        }
                    }
                    // Save the json file of the entity
                    Task.Run(() => _SaveappEntityDO.GenerateJsonDataFile());
                }
                catch (Exception e)
                {
                    try
                    {
                        InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2326 EvaluateSubmissionEntitiesError: " + e.Message,
                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
                    }
                    catch { }
                    log.debug(e.Message);
                }
            }
            try
            {
                InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2330 Ending EvaluateSubmissionEntitiesError",
                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
            }
            catch { }
            return newEntitiesAndFields;

        }

        /// <summary>
        /// Passes only the progress on to subscribers; the message is not forwarded.
        /// </summary>
        private void OnAppLevelProgressUpdate(string message, float progress)
        {
            if (OnProgressUpdate != null)
                OnProgressUpdate(this, new BraraTor.UI.Pages.Models.AppProgressUpdateEventArgs(progress));

        }

        /// <summary>
        /// Logs in, then runs the trigger's plugin actions. The auth mode comes from the trigger
        /// override, or failing that from the current form's override, and defaults to username and
        /// password.
        /// </summary>
        private async Task ShowLoginPageAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);

            //Dirty code to ensure AppStart form doesn't ask for password - but rather logs in automatically. 
            Data.DO.AuthenticationMode authenticationMode = Data.DO.AuthenticationMode.UsernameandPassword;
            if (!trigger.OverrideAttributes.TryGetValue("authenticationMode", out object authValue))
            {
                if (metaData.CurrentForm.OverrideAttributes.TryGetValue("AuthenticationMode", out Data.DO.AttributeOverrideDO value))
                {
                    authValue = value.DefaultValue.ToString();
                }
            }
            if (authValue != null)//checking if the authentication value is not null
            {
                string authMode = authValue.ToString();
                if (!String.IsNullOrWhiteSpace(authMode))
                {
                    // The special mode value maps to no-auth; any other non-blank value must be an
                    // exact AuthenticationMode name, or Enum.Parse throws.
                    if (authMode == AppConstants.TrickedAuthMode)
                    {
                        authenticationMode = Data.DO.AuthenticationMode.NoAuthMode;
                    }
                    else authenticationMode = (Data.DO.AuthenticationMode)Enum.Parse(typeof(Data.DO.AuthenticationMode), authMode);
                }
            }

            if (!Validate(context, actionArgs))
            {
                return;
            }
            LoginController logCon = new LoginController(log, db, metaData, loggedInUser, dataContext, LocaleText.Default.GetString("InvalidUser"), null, null, null);
            string userName = context.Data.ContainsKey("userName") ? (string)context.Data["userName"] : null;
            string password = context.Data.ContainsKey("password") ? (string)context.Data["password"] : null;
            // These modes don't prompt for credentials, so fixed placeholder values are passed to
            // Login.
            if (authenticationMode == Data.DO.AuthenticationMode.NoAuthMode || authenticationMode == Data.DO.AuthenticationMode.GpsAuthentication 
                || authenticationMode == Data.DO.AuthenticationMode.USB_Authentication)
            {
                userName = "Username";
                password = "Password";
            }
            // A failed login leaves loggedInUser unchanged.
            if (!(await logCon.Login(userName, password)))
              return;
            loggedInUser = logCon.LoggedInUser;
            // If a plugin action fails, the app is marked uninitialised so its start-up can run
            // again.
            if (!await ExecutePluginActionList(trigger, OnAppLevelProgressUpdate, context))
            {
                app.initialized = false;
                return;
            }
        }

        /// <summary>
        /// Hands the form data to the receiving page, then waits until the catalog's current
        /// content is the shown detail and the drawer is closed.
        /// </summary>
        private async Task ShowCategoryPageAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);
            if (!Validate(context, actionArgs))
            {
                return;
            }
            // The page on actionArgs itself takes priority over the one on its inner args.
            if (actionArgs.receivedPage != null)
            {
                actionArgs.receivedPage.ReceiveData(context.Data);
            }
            else if (actionArgs.args.receivedPage != null)
            {
                actionArgs.args.receivedPage.ReceiveData(context.Data);
            }
            int callCount = 0;
            // Polls up to 500 times with a 10 ms delay, roughly 5 s or more, and then gives up
            // quietly rather than blocking for good.
            while (((!(object.Equals(MasterCatalogPage.Instance.CurrentContent, app.DetailPage.Detail))) || app.DetailPage.IsPresented) && (callCount < 500))
            {
                if (!app.DetailPage.IsPresented)
                {
                    app.DetailPage.IsPresented = true;
                }
                MasterCatalogPage.Instance.CurrentContent = app.DetailPage.Detail;
                callCount++;
                await Task.Delay(10);
            }
        }

        /// <summary>
        /// Builds and shows the landing page after login, but only when actionArgs asks for it.
        /// </summary>
        private async Task ExtractUserParamsIfRequired(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            var app = (App)(Application.Current);
            if (actionArgs.extractLoginParams)
            {
                AttributeOverrideDO noDemoLoginAttr = null;
                Page landingPage = null;
                // Demo users, triggers without overrides and triggers with NoDemoLogin set to true
                // get the configured landing page. Everyone else gets the catalog drawer page.
                if (trigger.OverrideAttributes == null || loggedInUser.Demo || ((trigger.OverrideAttributes.ContainsKey(AppConstants.NoDemoLogin) && (noDemoLoginAttr = trigger.OverrideAttributes[AppConstants.NoDemoLogin] as AttributeOverrideDO) != null && (bool)noDemoLoginAttr.DefaultValue)))
                {
                    MasterCatalogPage.Instance.IsPresented = false;
                    object landingPageString;
                    // A trigger without landingPageName shows an alert and leaves the current page
                    // in place.
                    if (!trigger.OverrideAttributes.TryGetValue("landingPageName", out landingPageString))
                    {
                        await app.DisplayAlert(LocaleText.Default.GetString("NoLandingPageDefined"), LocaleText.Default.GetString("NoLandingPageDefined"), LocaleText.Default.GetString("OK"));
                        return;
                    }

                    // The override may be an AttributeOverrideDO or a plain string. Both branches
                    // map the same names to the same pages; only the first offers "Settings".
                    if ((landingPageString as AttributeOverrideDO) != null)
                    {
                        if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Contact")
                            landingPage = new ContactSync(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Settings")
                            landingPage = new SettingsPage();
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Notifications")
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.AllNotifications, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("All Notifications");
                                
                                if (this.loggedInUser.IsMunicipalityUser)
                                {
                                    landingHomePage.AddToTabs("Municipality Events");
                                }
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Search")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "Community")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }
                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == "MyCommunity")
                        {
                            var landingHomePage = new LandingHomePage("My Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("My Community");
                                landingHomePage.AddToTabs("Followed Content");
                                landingHomePage.AddToTabs("Followed Users");
                            }
                            landingPage = landingHomePage;
                        }
                        else if (((AttributeOverrideDO)landingPageString).DefaultValue.ToString() == AppConstants.LandingPageSurvey)
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.referatAndSurvey, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.Survey);
                            landingHomePage.AddToTabs(AppConstants.referatAndSurvey);
                            landingPage = landingHomePage;
                        }
                    }
                    else
                    {
                        if (((string)landingPageString) == "Contact")
                            landingPage = new ContactSync(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                        else if (((string)landingPageString) == "Notifications")
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.AllNotifications, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("All Notifications");
                                
                                if (this.loggedInUser.IsMunicipalityUser)
                                {
                                    landingHomePage.AddToTabs("Municipality Events");
                                }
                            }

                            landingPage = landingHomePage;
                        }

                        else if (((string)landingPageString) == "Search")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.AllNotifications);
                            if (this.loggedInUser.Demo)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                        }
                        else if (((string)landingPageString) == "Community")
                        {
                            var landingHomePage = new LandingHomePage("Community", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("Ny samfund");
                                landingHomePage.AddToTabs("Seneste nyt");
                                landingHomePage.AddToTabs("Inspiration");
                            }

                            landingPage = landingHomePage;
                            
                        }
                        else if (((string)landingPageString) == "MyCommunity")
                        {
                            var landingHomePage = new LandingHomePage("MyCommunity", this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            if (this.loggedInUser.IsCommunityUser)
                            {
                                landingHomePage.AddToTabs("My Community");
                                landingHomePage.AddToTabs("Followed Content");
                                landingHomePage.AddToTabs("Followed Users");
                            }

                            landingPage = landingHomePage;
                        }
                        else if ((string)landingPageString == AppConstants.LandingPageSurvey)
                        {
                            var landingHomePage = new LandingHomePage(AppConstants.referatAndSurvey, this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                            landingHomePage.AddToTabs(AppConstants.Survey);
                            landingHomePage.AddToTabs(AppConstants.referatAndSurvey);
                            landingPage = landingHomePage;
                        }
                    }
                }
                else
                {
                    landingPage = new DrawerCatalogPage(this.metaData, this.log, this.db, this.loggedInUser, this.dataContext);
                    MasterCatalogPage.Instance.SideBarText = LocaleText.Default.GetString("DataBrowser");
                }

                // The page is set up before it becomes the detail page, so its navigation is the
                // one stored in dataContext.
                landingPage.DisableRedirection = true;
                this.dataContext.Navigation = landingPage.Navigation;
                MasterCatalogPage.Instance.IntializeMenu(metaData, loggedInUser, db, log);
                // Both are set to the same page so the comparison in ShowCategoryPageAction sees
                // them as equal.
                app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = landingPage;
                MasterCatalogPage.Instance.IsPresented = true;
                NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, false);
               

            }
        }

        /// <summary>
        /// Drafts and sync pages go through StatusViewHelper. Its page is used as both the detail
        /// and the catalog's current content, so the two stay equal.
        /// </summary>
        private async Task ShowDraftsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            StatusViewHelper.Current.PushPage(LocaleText.Default.GetString("Drafts"), new DraftsPage(), new DraftsPage());
            app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = StatusViewHelper.Current.Page;
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
        }

        private async Task ShowSyncAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            {
                MasterCatalogPage.Instance.IsPresented = false;
                var app = (App)Application.Current;
                StatusViewHelper.Current.PushPage(LocaleText.Default.GetString("Sync"), new SyncStatusPage(), new SyncStatusPage());
                app.DetailPage.Detail = MasterCatalogPage.Instance.CurrentContent = StatusViewHelper.Current.Page;
                NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
            }
        }

        /// <summary>
        /// Unlike drafts and sync, the settings and notifications pages don't update
        /// CurrentContent, so the catalog's content and the detail page differ afterwards.
        /// </summary>
        private async Task ShowSettingsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            app.DetailPage.Detail = new SettingsPage();
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, true);
        }

        private async Task ShowNotificationsAction(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            MasterCatalogPage.Instance.IsPresented = false;
            var app = (App)Application.Current;
            app.DetailPage.Detail = new NotificationsPage();
            NavigationPage.SetHasNavigationBar(app.DetailPage.Detail, false);
        }
    }
}
