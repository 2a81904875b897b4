/*
 * Saves a form submission locally and, unless it is a draft or deferred, sends it to the server at
 * once. Before saving a real submission it can fold the entity rows the form carries into the
 * in-memory entity data, so that rows of child entities can be linked to rows of their parents.
 * SaveOrSubmitDataAction reuses or creates a PendingSubmissionDO from the page context and may
 * call EvaluateSubmissionEntities. It then rebuilds the submit data, checks the attachment limits,
 * stores the submission with db.SavePendingSubmission, submits it if the server is reachable, and
 * reloads the pending list. Steps write tracking events to the local db, and a failure in that
 * tracking is ignored. Its finally block removes the submission data whenever the result is false.
 */
using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Controls;
using Miracle.Collections;
using Miracle.Expressions;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;

namespace BraraTor.BL
{
	public partial class AppController
	{

		/// <summary>
		/// Returns true after a draft save, after a deferred (submitLater) save, or when SubmitData
		/// reports success. Returns false when SubmitData reports failure. Any exception is
		/// rethrown after the finally block has run.
		/// </summary>
		async public Task<bool> SaveOrSubmitDataAction(ActionArgs actionArgs, TriggerDO trigger,
			                             PageContext context, bool saveAsDraft,
			                             bool submitLater = false, 
			                             Action<string, float> OnProgressUpdate = null, 
			                             bool retainSubmission = false)
		{
			// Declared outside the try so that the catch and finally blocks can reach it. It stays
			// null only if the failure happens before a submission is taken or built.
			PendingSubmissionDO submissionDO = null;
			// Serves both as the return value and as the keep-or-remove flag read in finally. It
			// starts true, so a draft that runs to the end keeps its data.
			bool _finally = true;
			// Set only in the catch block. It forces the context refresh in finally even for
			// drafts and deferred saves.
			bool throwException = false;
			try
			{
				AppEntityDO _appEntityDO = null;
				AppEntityDataDO _appEntityDataDO = null;
				Dictionary<string, object> _ExtraData = null;
				// The selected item can take three shapes. An EntityContext supplies the entity
				// and its row, while a plain dictionary or a DictionaryContext supplies extra
				// data. Any other type leaves all three values null.
				if (context.In.SelectedItem != null)
				{
					if (context.In.SelectedItem is EntityContext)
					{
						EntityContext _entityContext = context.In.SelectedItem as EntityContext;
						_appEntityDO = _entityContext.EntityDO;
						_appEntityDataDO = _entityContext.EntityDataDO;
					}
					else if (context.In.SelectedItem is Dictionary<string, object>)
					{
						_ExtraData = context.In.SelectedItem as Dictionary<string, object>;
					}
					else if (context.In.SelectedItem is DictionaryContext<object>)
					{
						// The DictionaryContext's Source is cast directly. A Source that is not a
						// Dictionary<string, object> throws, and the outer catch rethrows the
						// error.
						_ExtraData = (Dictionary<string, object>)(context.In.SelectedItem as DictionaryContext<object>).Source;
					}
				}

				ControlDO _ControlDO = null;
				ActionDO _ActionDO = null;

				// With no actionArgs, the control and action stay null and no repeater context is
				// passed to a new submission.
				if (actionArgs != null)
				{
					_ControlDO = actionArgs.Control;
					_ActionDO = actionArgs.Action;
				}

				// A submission already held by the context, such as a draft being edited, is
				// reinitialised in place rather than recreated.
				if (context.SubmissionDO != null)
				{
					submissionDO = context.SubmissionDO;
					submissionDO.FormRequestToken = null;//this is causing problem when editing a submission which was created with a request link
					submissionDO.Initialize(metaData.AppEntities, context, _ControlDO, _ActionDO, trigger, _appEntityDO, _appEntityDataDO, context.Controls, _ExtraData, true);
					try
					{
						// Each tracking call is wrapped in an empty catch, so a logging failure
						// can never stop the save.
						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
														"1704 submissionDO.Initialized",
														loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
					}
					catch { }
				}
				else
				{
					// A new submission is stored on the context only for a draft, so a later save
					// of that draft reuses the same object. For a real submission the context
					// stays null. That null is later passed to SubmitData to mark the submission
					// as new, and it decides whether QueuedOn is stamped.
					submissionDO = new PendingSubmissionDO(metaData.AppEntities, loggedInUser,
																context, _ControlDO, _ActionDO, trigger, _appEntityDO,
																_appEntityDataDO, context.Controls, _ExtraData,
	                                                            actionArgs == null? null : actionArgs.PageContext as RepeaterContext);
					//outside _layoutController.Context as it is subset of page context
					if (saveAsDraft)
						context.SubmissionDO = submissionDO;
                
	                try
	                {
						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                    "1713 submissionDO.Created",
	                                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
	                }
	                catch { }
				}

				//set entity data available in local db (install+update) in order to determine sequence of dependent entities 
				if (!saveAsDraft && metaData.EnableLocalEntitySync)
				{
					// Only real submissions are evaluated. The map it returns (entity ID, then
					// group key, then a list of guids) is kept in DataDO.DataGuid, and the raw
					// SubmissionEntities are dropped afterwards.
					var dict = EvaluateSubmissionEntities(submissionDO, trigger);
					submissionDO.DataDO.DataGuid = dict;
					submissionDO.SubmissionEntities = null;
				}
				
				try
				{
					await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
													"1723 ReBuildSubmitDataSource",
													loggedInUser, dataContext.AppData,submissionDO.PageTitle, submissionDO.PageVersion);
				}
				catch { }
                // Runs before the Draft and Editing flags are set and before the attachments in
                // DataDO.PendingFiles are counted.
                await submissionDO.ReBuildSubmitDataSource(true);

				submissionDO.Draft = saveAsDraft;
				submissionDO.Editing = false;
				submissionDO.UpdatedOn = DateTime.Now;
				// A limit of -1 means no limit on the count. The count and total size are gathered
				// in the block below.
				int attachmentLimit = -1;
				int attachmentsCount = 0;
				long attachmentsSize = 0;

				// The count limit comes from the "maxPageImages" page setting. Any error here,
				// such as a non-numeric value, is swallowed. The limit then stays at -1, and the
				// totals keep whatever had been added so far.
				try
				{
					var maxPageAttachmentsValue = context.Settings.Where(item => item.Key == "maxPageImages").FirstOrDefault();
					var sValue = maxPageAttachmentsValue.Value;
					if (sValue != null)
						attachmentLimit = Int32.Parse(sValue.ToString());

					// Sizes are summed over every list, signatures included. Only lists whose
					// first item is not SignatureData add to the count. Example: three 1 MB photos
					// plus one 50 KB signature give a count of 3 and about 3.05 MB.
					foreach (KeyValuePair<int, List<FileData>> pair in submissionDO.DataDO.PendingFiles)
					{
						foreach (FileData file in pair.Value.ToArray())
							attachmentsSize += file.FileSize;
						if (pair.Value.Count > 0 && !(pair.Value.FirstOrDefault() is BraraTor.UI.Controls.MiracleSignaturePad.SignatureData))
						{
							attachmentsCount += pair.Value.Count;	
						}
					}
				}
				catch { }

				// The count limit applies only to real submissions, and a count equal to the limit
				// passes. Example: with a limit of 5, five files pass and six throw.
				if (!saveAsDraft && attachmentLimit != -1 && attachmentsCount > attachmentLimit)
					throw new Exception("You can attach maximum " + attachmentLimit + " attachments");

				// Converts bytes to MB. Example: 15,728,640 bytes gives 15.0. Unlike the count
				// limit, this size check also applies to drafts, and the message rounds the size
				// to two decimals.
				var attachmentSizeMB = attachmentsSize / 1024.0 / 1024.0;

				if (attachmentSizeMB > AppShellConfig.Settings.TotalAttachmentSizeLimitInMB)
				{
					throw new Exception("Your attachment file size of " + Math.Round(attachmentSizeMB, 2) + "mb exceeds max file upload limit of " + AppShellConfig.Settings.TotalAttachmentSizeLimitInMB + "mb");
				}

				// The clone flag is cleared only after EvaluateSubmissionEntities has run. That
				// method therefore still saw the clone and skipped matching the copied primary
				// keys against existing rows.
				if (submissionDO.isClone)
				{
					submissionDO.isClone = false;
				}
                try
                {
    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                                "1759 db.SavePendingSubmission",
                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
				// The submission is stored before any network attempt.
				await db.SavePendingSubmission(submissionDO, true); //this delete all previous records before saving this submissionDO
					
				// There are three outcomes. An immediate submit takes its result from SubmitData.
				// A deferred real submission counts as success. A draft keeps the initial true.
				if (!saveAsDraft && !submitLater)
				{
					// When the server cannot be reached, a NotConnectedException is thrown. The
					// catch then sets the result to false, so finally removes the pending
					// submission data.
					if (Reachability.IsServerReachable())
					{
						// The third argument is true only for a submission that was not already on
						// the context. ConfigureAwait(false) lets the rest of this method run off
						// the UI thread, and the refresh in finally is posted through
						// BeginInvokeOnMainThread.
						_finally = await SubmitData(submissionDO, false, context.SubmissionDO == null, OnProgressUpdate, retainSubmission).ConfigureAwait(continueOnCapturedContext: false);
					}
					else
					{
						try
						{
							await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                                  "1773 You must be connected to the internet in order to submit data",
	                                                                  loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
						}
						catch { }
						throw new NotConnectedException("You must be connected to the internet in order to submit data");
					}
					// Only a new submission that submitted successfully gets its QueuedOn stamp
					// here. Because it is no longer MinValue, the block below is then skipped for
					// it.
					if (_finally && context.SubmissionDO == null)
					{
						submissionDO.QueuedOn = DateTime.Now;
					}
				}
				else if (!saveAsDraft)
				{
					_finally = true;
				}

				// Any real submission still without a QueuedOn stamp is stamped and saved again.
				// This covers deferred ones, edited ones and failed submits. Example: with
				// submitLater true, QueuedOn is set and the record is stored a second time.
				if (!saveAsDraft && submissionDO.QueuedOn == DateTime.MinValue)
				{
					submissionDO.QueuedOn = DateTime.Now; ;
	                try
	                {
	    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                                "1817 db.SavePendingSubmission",
	                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
	                }
	                catch { }
	                await db.SavePendingSubmission(submissionDO, true);
				}

                try
                {
    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                                "1820 LoadPendingSubmissions",
                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
                // The pending-submission list is reloaded on every path that returns normally.
                await LoadPendingSubmissions();

				// After a successful real submission the context is cleared, so the next save on
				// this page builds a new submission.
				if (_finally && !saveAsDraft)
					context.SubmissionDO = null;

				return _finally;
			}
			catch (Exception ex)
			{
                // If the failure came before submissionDO was assigned, reading TrackingID throws
                // here, and the empty catch absorbs it.
                try
                {
					await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                    "1828 Error SaveOrSubmitDataAction:"+ex.Message,
                                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
				_finally = false;
				throwException = true;
				// Marks the run as failed and rethrows the exception, so the finally block removes
				// the data and refreshes the context.
				throw ex;
			}
			finally
			{
				// Runs after a normal return and after an exception. Nothing is done when no
				// submission was ever obtained.
				if (submissionDO != null)
				{
					if (!_finally)
					{
                        try
                        {
    						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                    										"1839 Finally DeleteEntityDataOfPendingSubmission",
                    										loggedInUser, dataContext.AppData,submissionDO.PageTitle, submissionDO.PageVersion);
                        }
                        catch { }
						// Runs whenever the outcome is false, whether SubmitData failed or any
						// step threw.
						RemovePendingSubmissionData(submissionDO);
					}

					// The context is refreshed after an error, or after an immediate submit unless
					// retainSubmission is set. A null property name in PropertyChangedEventArgs
					// signals that all properties changed.
					if (throwException || (!saveAsDraft && !submitLater && !retainSubmission))
						BeginInvokeOnMainThread(() =>
						{
							//may be when AddMeTo submission fails - context shows wrong username as context is not updated properly
							context.RaisePropertyChanged(context, new System.ComponentModel.PropertyChangedEventArgs(null));
						});
				}
			}
		}

        /// <summary>
        /// Walks each entity in SubmissionEntities, together with its rows grouped by an integer
        /// group key. Each value in a row is a KeyValuePair whose Key is a '#'-separated string and
        /// whose Value is the field value. Existing rows in appEntityDO.Data are updated or
        /// removed, and new rows are built and appended. It also fills DataDO.entityHashCode and
        /// EntityIDList. It returns the guids of the new rows, keyed by entity ID and then by group
        /// key. An exception ends work on the current entity only.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<string>>> EvaluateSubmissionEntities(PendingSubmissionDO submissionDO, TriggerDO trigger)
        {
            try
            {
                // The tracking calls in this method are not awaited. The surrounding try only
                // catches what they throw before they return a task.
                InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "1856 Starting EvaluateSubmissionEntities",
                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
            }
            catch { }
            var submission = submissionDO.SubmissionEntities;
            var submittedEntityIds = submissionDO.DataDO.entityHashCode;
            var newEntitiesAndFields = new Dictionary<int, Dictionary<int, List<string>>>();
            // A trigger without an entity name yields an empty map, and nothing is changed.
            if (trigger.EntityName == null)
            {
                return newEntitiesAndFields;
            }
            var triggerAppEntityDO =
                    metaData.AppEntities.Where(ent => ent.Name == trigger.EntityName).FirstOrDefault();

            // Maps "<EntityName>_ID" to the primary key values seen so far. Example: an Order row
            // with key 42 gives Allkeys["Order_ID"] = ["42"]. When no parent guid is found, it
            // decides which parent field supplies the foreign key value.
            Dictionary<string, List<string>> Allkeys = new Dictionary<string, List<string>>();
            // Maps an entity ID to the first group key seen for that entity. A child uses it to
            // find its parent's bucket in newEntities.
            Dictionary<int, int> EntityParentMap = new Dictionary<int, int>();
            bool validAction = true;
            // Maps a group key to row keys and then to rows, and is shared across all entities so
            // that children can find parent rows. Negative keys hold rows from a later entity that
            // also uses group 0.
            var newEntities = new Dictionary<int, Dictionary<string, AppEntityDataDO>>();
            // Example: entity A uses group 0 and creates newEntities[0]. When entity B also uses
            // group 0, the counter becomes 1 and its rows go to newEntities[-1].
            var entityIDCounter = 0;
            var startFromNewEntityCount = false;
            KeyValuePair<AppEntityFieldDO, List<object>> primaryKey = new KeyValuePair<AppEntityFieldDO, List<object>>();
            // Entities are handled in collection order. A child whose parent has not been handled
            // yet fails the EntityParentMap lookup below with a KeyNotFoundException. The catch
            // then ends work on that child.
            for (int entityIds = 0; entityIds < submission.Count; entityIds++)                //Loops tills all entities are traversed in selected submission
            {
                // Collects this entity's new rows by group key and row key. They are appended to
                // Data only after all of the entity's rows are processed.
                var newEntityAgainstParent = new Dictionary<int, Dictionary<string, AppEntityDataDO>>();
                var entAndFields = submission.ElementAt(entityIds);
                var appEntityDO = entAndFields.Key;

                // Holds only the rows newly created for this entity, which are the ones passed to
                // SaveEntityData.
                AppEntityDO _SaveappEntityDO = new AppEntityDO();

                var _temp = this.metaData.AppEntities.Where(ent => ent.Name == triggerAppEntityDO.Name).ToList();
                try
                {
                    var eDict = entAndFields.Value;
                    // Counts how often each group key reappears. The count serves as an offset
                    // into every value list: 0 the first time, plus 1 for each repeat.
                    var entityTotalcount = new Dictionary<int, int>();
                    foreach (KeyValuePair<int, List<Dictionary<AppEntityFieldDO, List<object>>>> kvp in eDict)
                    {
                        var entityID = kvp.Key;
                        var count = 0;
                        // The first sighting of a group key creates its buckets. newEntities gets
                        // a new bucket only if no earlier entity used that key.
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
                        // Only the first group key of an entity is recorded.
                        if (!EntityParentMap.Keys.Contains(appEntityDO.ID))
                        {
                            EntityParentMap.Add(appEntityDO.ID, entityID);
                        }
                        // Each row maps a field to its list of values. The value used is the one
                        // at offset plus idsCount.
                        foreach (var dict in kvp.Value)                                      //Loops in traversing individual entity
                        {
                            // Keeps the first primary key field found. If the row has none,
                            // no key is used.
                            primaryKey = new KeyValuePair<AppEntityFieldDO, List<object>>();
                            foreach (KeyValuePair<AppEntityFieldDO, List<object>> idKv in dict)
                            {
                                if (idKv.Key.IsPrimaryKey)
                                {
                                    primaryKey = idKv;
                                    break;
                                }
                            }
                            // itemCount starts at 1 and grows to the longest value list seen on
                            // the update and insert paths. This repeats the loop once per value
                            // index. Example: fields carrying 3 values give idsCount 0, 1 and 2.
                            var itemCount = 1;
                            // validAction is reset for each row. A field with too few values
                            // clears it, which stops the remaining indexes of that row.
                            validAction = true;
                            for (int idsCount = 0; idsCount < itemCount; idsCount++)
                            {
                                var guid = "";
                                bool IsDelete = trigger.Data["Operation"].ToString() == "Delete";
                                // The match path needs a primary key field, a value list and a
                                // non-null entry at the current index. An index past the end
                                // throws, and that ends the entity.
                                if ((primaryKey.Key != null) && (primaryKey.Value != null) && (primaryKey.Value[entityTotalcount[entityID] + idsCount] != null))
                                {
                                    // Clones skip matching, so their rows are always built as new
                                    // rows further down.
                                    if (((KeyValuePair<string, object>)primaryKey.Value[entityTotalcount[entityID] + idsCount]).Value != null && (submissionDO.isClone == false))
                                    {
                                        string pkName = appEntityDO.Name + "_ID";
                                        KeyValuePair<string, object> pkValue = (KeyValuePair<string, object>)primaryKey.Value[entityTotalcount[entityID] + idsCount];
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

                                        // A row matches either by its primary key field, compared
                                        // as strings, or by its stored "guid" equal to the
                                        // submitted key value. Rows known only by guid are
                                        // therefore also found.
                                        var existingEntity = (from x in appEntityDO.Data
                                                             where ((x.Data.ContainsKey(primaryKeyField) && x.Data[primaryKeyField].ToString() == pkValue.Value.ToString())
                                                                   || (x.Data.ContainsKey("guid") && (string)x.Data["guid"] == pkValue.Value.ToString()))
                                                              select x).FirstOrDefault();
                                        if (existingEntity != null)
                                        {
                                            // For a delete, the hash of the submitted fields is
                                            // recorded under the entity ID and the integer key
                                            // before the row is removed. The primary key must
                                            // convert to an int. The same key recorded twice makes
                                            // Add throw.
                                            if (IsDelete)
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
                                                }
                                                appEntityDO.Data.Remove(existingEntity);
                                                continue;
                                            }
                                            else
                                            {
                                                // For an update of a row that has a primary key, the
                                                // hash is taken here, before the loop below
                                                // overwrites the values, so it reflects the row as
                                                // it was. The entity ID is added to EntityIDList
                                                // once per such row.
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
                                                    submissionDO.EntityIDList.Add(appEntityDO.ID);
                                                }
                                                else
                                                {
                                                    // A row matched only by guid has no server key. Its
                                                    // guid is listed with the new rows under this entity
                                                    // and group.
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
                                            // Copies every non-key value at this index into the
                                            // matched row. The loop variable guid ends as the Key
                                            // of the last such value.
                                            foreach (var dictItem in dict)
                                            {
                                                var field = dictItem.Key;
                                                if (!field.IsPrimaryKey)
                                                {
                                                    KeyValuePair<string, object> value = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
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

                                            existingEntity.RebuildData(loggedInUser, appEntityDO, existingEntity.Data);
                                            // newEntities keeps only the first row seen under each
                                            // row key, so later children can link to it. Matched
                                            // rows are not added to Data again.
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
                                        // A key value that matches no row is inserted at once,
                                        // primary key included. It is added straight to Data
                                        // without a fresh guid, without a parent link, and without
                                        // an entry in the returned map.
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
                                // Rows without a key value, and cloned rows, reach this point. A
                                // delete has nothing to do for them.
                                if (IsDelete)
                                {
                                    continue;
                                }
                                // Every field except the primary key and the foreign key starts at
                                // null, or at its cast default value. A failed cast is logged and
                                // leaves null.
                                Dictionary<string, object> formEntityValue = new Dictionary<string, object>();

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
                                // Submitted values are laid over the defaults, while key fields
                                // are skipped. For a clone, the key value at this index is
                                // replaced in the submission's own list by a pair with the same
                                // Key and a null Value.
                                foreach (KeyValuePair<AppEntityFieldDO, List<object>> dictItem in dict)     //Reading each field data
                                {
                                    var field = dictItem.Key;
                                    if (field.IsPrimaryKey || (field.GetFieldNameWithoutBrackets()) == appEntityDO.EntityForeignKeyField)
                                    {
                                        if (submissionDO.isClone)
                                        {
                                            KeyValuePair<string, object> pkValue = (KeyValuePair<string, object>)dictItem.Value[entityTotalcount[entityID] + idsCount];
                                            KeyValuePair<string, object> newVal = new KeyValuePair<string, object>(pkValue.Key, null);
                                            dictItem.Value[entityTotalcount[entityID] + idsCount] = newVal;
                                        }
                                        continue;
                                    }
                                    // A field without a value for this index marks the row
                                    // invalid. The row is not built, and the loop for this row
                                    // ends.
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

                                // The stored "guid" is always freshly generated. The guid
                                // variable, taken from the last value's Key, is only used as the
                                // bucket key.
                                string guidString = Guid.NewGuid().ToString();
                                formEntityValue["guid"] = guidString;
                                // A ParentEntityID of -1 or lower means there is no parent to
                                // link.
                                if (appEntityDO.ParentEntityID > -1)
                                {
                                    var parentEntity = metaData.AppEntities.Where(t => t.ID == appEntityDO.ParentEntityID).FirstOrDefault();
                                    if (parentEntity != null)
                                    {
                                        bool found = false;
                                        var entityId = EntityParentMap[appEntityDO.ParentEntityID];
                                        var parentIndex = 0;
                                        // Example: the key "a#2#b#c" splits into four parts, so
                                        // the parent index is 2 and the lookup key is "2#". A key
                                        // with fewer than three parts uses the repeat offset and
                                        // the lookup key "-1".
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
                                        // The first choice links through the parent's new guids.
                                        // It prefers the parent row stored under the lookup key
                                        // and otherwise takes the guid at the parent index.
                                        // Example: index 1 with the list [g0, g1] gives g1,
                                        // written to "<Parent>_guid".
                                        newEntitiesAndFields.TryGetValue(appEntityDO.ParentEntityID, out temp1);
                                        if (temp1 != null)
                                        {
                                            List<string> temp2;
                                            temp1.TryGetValue(entityId, out temp2);
                                            if (temp2 != null)
                                            {
                                                var tg = "";
                                                if (newEntities[entityId].Keys.Contains(index))
                                                {
                                                    tg = (newEntities[entityId][index]).Data["guid"].ToString();
                                                    found = true;
                                                }
                                                else if (parentIndex < temp2.Count)
                                                {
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
                                        // With no guid link, the foreign key takes the value of
                                        // the parent row's field whose "<Parent>_<field>" name
                                        // appears in Allkeys. Example: "Order_ID" present gives
                                        // the parent's ID. It falls back to an empty string.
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
                                            appEntityDO.EntityForeignKeyGuidField = parentEntity.Name + "_guid";
                                        }
                                    }
                                }
                                // Each new row gets its byte files generated. It is kept once per
                                // row key, in the negative bucket when group 0 was reused.
                                var existingObject = new AppEntityDataDO(appEntityDO, loggedInUser, formEntityValue);
                                try
                                {
                                    InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID, "2210 entry.GenerateByteDataFiles",
                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion, null);
                                }
                                catch { }
                                existingObject.GenerateByteDataFiles();
                                if (!newEntityAgainstParent[entityID].Keys.Contains(guid))
                                {
                                    newEntityAgainstParent[entityID][guid] = existingObject;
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
                    // New rows are appended in sorted row-key order using string comparison.
                    // Example: "10#x" sorts before "2#x". Their stored guids are then recorded in
                    // the returned map under this entity and group.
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
                            entityGUIDList.Add(newEntityAgainstParent[entityID][guid].Data["guid"].ToString());
                        }
                    }
                    // Save the json file of the entity
                    Task.Run(() => db.SaveEntityData(_SaveappEntityDO, loggedInUser));
                }
                catch (Exception e)
                {
                    // An error ends only the current entity. Changes already made to it and to
                    // earlier entities remain, and the loop goes on with the next entity.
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
            // Holds the guids of new rows and of rows matched only by guid. Rows inserted on the
            // key-without-match path are not included.
            return newEntitiesAndFields;

        }
	}
}
