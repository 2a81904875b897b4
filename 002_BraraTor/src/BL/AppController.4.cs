using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.IO;
using System.Xml.Serialization;
using System.ServiceModel;


using BraraTor;
using BraraTor.UI;
using BraraTor.Error;
using BraraTor.Helpers;
using BraraTor.Data.DO;
using BraraTor.Data.Bindings;
using BraraTor.Data.BINDERS;
using BraraTor.Settings;
using Miracle.Expressions;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using System.Text;
using BraraTor.Localization;
using BraraTor.Transport;
using BraraTor.MMPServiceClient;
using XLabs;
using XLabs.Ioc;
using System.Linq;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Walks one node of the nested submission tree and swaps a temporary guid for the server
        /// primary key of the matching row in entity. A node whose value is not a list is left
        /// unchanged. Returns true if a swap happened here or anywhere below.
        /// </summary>
        private bool NavigateSubmissionData2(KeyValuePair<int, object> keyValue, AppEntityDO entity)
        {
            bool found = false;
            object value = keyValue.Value;
            if (value is List<KeyValuePair<int, object>>)
            {
                List<KeyValuePair<int, object>> list = value as List<KeyValuePair<int, object>>;
                bool foundGuid = false;
                string pkID = "";
                // Only the last matching leaf in this list is remembered, so if several leaves
                // match, only that one is replaced.
                KeyValuePair<int, object> removeKeyValue = new KeyValuePair<int, object>();
                foreach (KeyValuePair<int, object> item in list)
                {
                    if (item.Value is string)
                    {
                        // Leaf strings are treated as guids and looked up in the entity's local
                        // rows by their "guid" field. The cast throws if a row's "guid" value is
                        // not a string.
                        AppEntityDataDO entityData = entity.Data.Where(x => x.Data.ContainsKey("guid") && ((string)(x.Data["guid"])) == ((string)item.Value)).FirstOrDefault();
                        // The swap happens only when the row exists and its primary key field has
                        // a non-null value. Otherwise the guid leaf stays in place.
                        if (entityData != null && entity.GetPrimaryKey() != null && entityData.Data != null && entityData.Data.ContainsKey(entity.GetPrimaryKey()) && entityData.Data[entity.GetPrimaryKey()] != null)
                        {
                            pkID = entityData.Data[entity.GetPrimaryKey()].ToString();
                            foundGuid = true;
                            removeKeyValue = item;
                            found = true;
                        }
                    }
                    else
                    {
                        // Non-string leaves are searched recursively, so nested lists at any depth
                        // are rewritten in place.
                        bool child = NavigateSubmissionData2(item, entity);
                        if (!found)
                            found = child;
                    }
                }
                // Removal waits until the loop has finished, because changing the list during the
                // foreach would make the enumerator throw.
                if (foundGuid == true)
                {
                    list.Remove(removeKeyValue);
                    // The new pair keeps the key of the removed leaf, so the field index is
                    // preserved. The entry moves to the end of the list, so order is not kept.
                    if (pkID != "")
                        list.Add(new KeyValuePair<int, object>(removeKeyValue.Key, pkID));
                }
            }
            return found;
        }
        /// <summary>
        /// Replaces every occurrence of guidToReplace with pkID in a top-level submission entry,
        /// searching nested key/value lists as well. Returns true if any replacement was made.
        /// </summary>
        private bool NavigateSubmissionData(KeyValuePair<int, List<object>> keyValue, string guidToReplace, string pkID)
        {
            bool found = false;
            List<object> value = keyValue.Value;
            bool foundGuid = false;
            foreach (object item in value)
            {
                if (item is string)
                {
                    if ((string)item == guidToReplace)
                    {
                        foundGuid = true;
                    }
                }
                else if (item is List<KeyValuePair<int, object>>)
                {
                    foreach (KeyValuePair<int, object> child in (item as List<KeyValuePair<int, object>>))
                    {
                        // Calls the string overload, which replaces by value and does not look
                        // anything up in an entity.
                        bool found2 = NavigateSubmissionData2(child, guidToReplace, pkID);
                        if (!found) found = found2;
                    }
                }
            }
            if (foundGuid == true)
            {
                // List.Remove drops only the first equal string, so if the guid appears twice, one
                // copy stays. The pkID is added at the end.
                value.Remove(guidToReplace);
                value.Add(pkID);
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Value-based form of the walker above: every nested leaf equal to guidToReplace is
        /// replaced by pkID, keeping its key.
        /// </summary>
        private bool NavigateSubmissionData2(KeyValuePair<int, object> keyValue, string guidToReplace, string pkID)
        {
            bool found = false;
            object value = keyValue.Value;
            if (value is List<KeyValuePair<int, object>>)
            {
                List<KeyValuePair<int, object>> list = value as List<KeyValuePair<int, object>>;
                bool foundGuid = false;
                KeyValuePair<int, object> removeKeyValue = new KeyValuePair<int, object>();
                foreach (KeyValuePair<int, object> item in list)
                {
                    if (item.Value is string)
                    {
                        if ((string)item.Value == guidToReplace)
                        {
                            foundGuid = true;
                            removeKeyValue = item;
                            found = true;
                        }
                    }
                    else
                    {
                        bool child = NavigateSubmissionData2(item, guidToReplace, pkID);
                        if (!found) found = child;
                    }
                }
                // As in the other overload, only the last matching leaf in this list is replaced,
                // and it moves to the end.
                if (foundGuid == true)
                {
                    list.Remove(removeKeyValue);
                    list.Add(new KeyValuePair<int, object>(removeKeyValue.Key, pkID));
                }
            }

            return found;
        }

        /// <summary>
        /// Deletes data of submitted child entities from the client DB.
        /// </summary>
        /// <param name="submissionDO">The submissiondo.</param>
        private async void DeleteEntityDataOfPendingSubmission(PendingSubmissionDO submissionDO)
        {
            // For each entity in the pending submission, collects the local rows to delete into
            // deleteEntityDO. Nothing is removed from the database here. The method is async void,
            // so callers cannot await it, and any exception goes to the synchronization context.
            foreach (KeyValuePair<int, List<int>> childEntityParentRow in submissionDO.pendingDataSubmit)
            {
                AppEntityDO entity = metaData.AppEntities.FirstOrDefault(e => e.ID == childEntityParentRow.Key);
                AppEntityDataDO parentEntityData = null;
                List<AppEntityDataDO> childRows;
                // Entities that have child entities are handled here. Positive submission types
                // find their children through the parent row's "guid". Other types use the row ids
                // stored in the submission.
                if (metaData.AppEntities.Any(e => e.ParentEntityID == entity.ID))
                {
                    if (submissionDO.submissionType > 0)
                    {
                        // Single throws if the parent entity or row is not present exactly once.
                        parentEntityData = metaData.AppEntities.Single(e => e.ID == submissionDO.AppEntityID).Data.Single(d => d.ID == submissionDO.AppEntityDataID);
                        childRows = entity.Data.Where(d => d.Data.ContainsKey(entity.EntityForeignKeyField) &&
                            d.Data[entity.EntityForeignKeyField].ToString() == parentEntityData.Data["guid"].ToString()).ToList();
                    }
                    else
                        childRows = entity.Data.Where(d => childEntityParentRow.Value.Contains(d.ID)).ToList();
                }
                else
                {
                    // For entities without children, a negative submission type finds the parent
                    // row by FieldName and RefFieldValue. For any other type, parentEntityData
                    // stays null, so the lookup below throws a NullReferenceException.
                    if (submissionDO.submissionType < 0)
                        parentEntityData = metaData.AppEntities.SelectMany(e => e.Data).FirstOrDefault(x => x.Data.ContainsKey(submissionDO.FieldName)
                            && x.Data[submissionDO.FieldName].ToString() == submissionDO.RefFieldValue);
                    else
                        childEntityParentRow.Value.Contains(submissionDO.AppEntityDataID);

                    // The parent row's ParentRefField value is expected to hold a
                    // List<AppEntityDataDO>. The cast throws if it holds anything else.
                    childRows = parentEntityData.Data.Where(x => x.Key == entity.ParentRefField &&
                        x.Value.ToString() == submissionDO.RefFieldValue).SelectMany(f => ((List<AppEntityDataDO>)f.Value)).ToList();
                }

                foreach (AppEntityDataDO childData in childRows)
                {
                    AppEntityDataDO deleteData = entity.Data.FirstOrDefault(d => d.ID == childData.ID);
                    // If a row id is not found in entity.Data, a null entry is added here.
                    deleteEntityDO.Data.Add(deleteData);
                }
            }
        }

        /// <summary>
        /// Submits the data to remote server
        /// </summary>
        /// <returns>Task representing the background call</returns>
        private async Task<bool> SubmitData(PendingSubmissionDO submissionDO, bool isBackground = false, bool deleteOnCompletion = true,
            Action<string, float> OnProgressUpdate = null, bool retainSubmission = false, bool ignoreForceUpdateError = true)
        {
            // SubmitData returns false right away when PrepareData marks the submission invalid.
            // Even then, the finally block still runs, so the pending submission is deleted if
            // deleteOnCompletion is set.
            bool success = true;
            Task<Stream[]> sendFilesTask = null;
            IrisClient client = null;
            try
            {
                using (InsightsFacade.TrackTime("SubmitDataToServer"))
                {
                    // PrepareData takes the progress callback by ref, so it can replace the
                    // callback the file upload below receives.
                    await submissionDO.PrepareData(ref OnProgressUpdate, dataContext).ConfigureAwait(false);
                    success = submissionDO.isValid;
                    if (success == false)
                    {
                        return false;
                    }
                    client = GetServiceClient();
                    if (isBackground) client.parameters.Add(IrisClient.SendBackgroundParameter, true);
                    // File upload runs in parallel with the entity submit. Its streams are awaited
                    // only when the submission stays valid, and again in finally so they can be
                    // disposed.
                    sendFilesTask = Task.Run(() => client.SendFiles(submissionDO.files.Select(d => d.file).ToArray(), OnProgressUpdate));

                    SubmitEntityResult res = client.SubmitEntityData(LoggedInUser.Username, LoggedInUser.Password, submissionDO.submissionData,
                        submissionDO.submissionFileData, submissionDO.submissionType, submissionDO.deviceIMEI, submissionDO.deviceStamp);

                    // A server app update is applied without waiting for it. The submission is
                    // cancelled with an exception only when ignoreForceUpdateError is false, and
                    // that exception is not caught here, so it reaches the caller.
                    if (res.appUpdate != null)
                        {
                            // Process the update, but throw an error on sucess to cancel the submission
                            LoadAppFromServer(res.appUpdate, (m, b) => { } );
                            if (!ignoreForceUpdateError)
                                throw new UpdateRequiredException("App was updated. Please restart the app", new AppUpdateException(Strings.update_available, new Exception()));
                        }
                        
                       submissionDO.isValid = res.success == true;

                    // Temporary guids are swapped for server keys only on a successful submit that
                    // changed data.
                    if (submissionDO.isValid && submissionDO.isModified)
                    {
                        UpdateClientEntities(res);
                    }
                    // Any entity report makes the submission invalid, even after a successful
                    // submit.
                    submissionDO.isValid = (res.entityReports == null || res.entityReports.Count == 0);

                    // With auto-preload, reported rows are rebuilt from the server's clean data
                    // and opened in a new workbench page. Marking the submission invalid stops the
                    // file sync step and the redirect below. entity and entityData are used
                    // without a null check, so a missing id throws.
                    if (res.entityReports != null && submissionDO.descriptor.isAutoPreload() == true)
                    {
                        Workbench wb = new Workbench(submissionDO.descriptor, new Link(submissionDO.previewData), new PageContext(metaData));
                        List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();
                        foreach (EntityReport report in res.entityReports)
                        {
                            AppEntityDO entity = metaData.AppEntities.FirstOrDefault(e => (e.ID == report.entityID));
                            AppEntityDataDO entityData = entity.Data.SingleOrDefault(e => (e.ID == report.entityDataID));
                            entityData.RebuildData(LoggedInUser, entity, ((object)report.cleanData) as JsonObject);
                            items.Add(new PageContext.ContextItem(entityData, entity.ID));

                        }
                        wb.context.Push(items);
                        var newPage = Bind.Data<WorkbenchPage>(wb);

                        submissionDO.isValid = false;
                        ShowNavigationPage(newPage);
                    }

                    // File results are read only for a valid submission whose files are not yet
                    // synced. Awaiting the file task rethrows its exception, which only the two
                    // catches below handle.
                    if (submissionDO.isValid == true && submissionDO.FileSyncStatus == FileSyncStatus.NotSynced)
                    {
                        // send data could be null if files fail to send
                        Stream[] sendData = sendFilesTask != null ? await sendFilesTask : null;

                        submissionDO.ReadPushPopData(sendData);



                        dataContext.SetEntityData(submissionDO.saveEntityDO, submissionDO.saveEntityDO.Data);



                        submissionDO.isValid = true;
                    }

                    success = submissionDO.isValid;
                }
            }
            catch (AuthenticationException ex)
            {
                BeginInvokeOnMainThread(() => ErrorHandler.HandleError(ex));
                success = false;
            }
            catch (CommunicationException ex)
            {
                BeginInvokeOnMainThread(() => ErrorHandler.HandleError(ex));
                success = false;
            }
            finally
            {
                // The pending record is removed even when the submit failed, unless
                // retainSubmission is set. Negative submission types also queue their child rows
                // for deletion.
                if (deleteOnCompletion == true && !retainSubmission)
                {
                    if (submissionDO.submissionType < 0)
                    {
                        DeleteEntityDataOfPendingSubmission(submissionDO);
                    }
                    dataContext.DeletePendingSubmission(submissionDO);
                }
                if (client != null)
                {
                    client.KillHttpClient();
                }
                // The redirect runs on the main thread and only after a successful auto-preload
                // submit with a redirect page id of zero or more.
                if (success == true && submissionDO.descriptor.isAutoPreload() == true && submissionDO.redirectPageID >= 0)
                {
                    BeginInvokeOnMainThread(() => { CreatePage(submissionDO.redirectPageID); });
                }

                if (deleteOnCompletion == true)
                {
                    // Awaiting a task inside finally works here because the method is async. A
                    // faulted upload is skipped, so its files are not deleted.
                    if (sendFilesTask != null && sendFilesTask.IsFaulted == false)
                    {
                        Stream[] data = await sendFilesTask;
                        foreach (Stream stm in data)
                        {
                            if (stm != null)
                            {
                                stm.Dispose();
                            }
                        }
                        foreach (var i in submissionDO.files)
                        {
                            File.Delete(i.file);
                        }
                    }
                }
                // Removes the background flag so the client's parameters do not keep it.
                if (client != null)
                    client.parameters.Remove(IrisClient.SendBackgroundParameter);
            }
            return success;
        }


        /// <summary>
        /// Generate formatted stack trace for the provided exception
        /// </summary>
        /// <param name="ex">Exception for which stack trace to be generated</param>
        /// <returns>formatted string containing stack trace for the exception</returns>
        private string GenerateStackTrace(Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(ex.StackTrace);

            if (ex.InnerException != null)
            {
                sb.AppendLine("Inner Exception message : " + ex.InnerException.Message);
                sb.AppendLine("Inner Exception Stacktrace : " + ex.InnerException.StackTrace);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Handling guids
        /// </summary>
        /// <param name="submitEntityResult"></param>
        private void UpdateClientEntities(SubmitEntityResult submitEntityResult)
        {
            // UpdateClientEntities applies the server result ids to local rows. Each row is
            // matched by "guid", or by "ID" when the result has no guid. The primary key is set to
            // the parsed result id, which throws if resultId is not an integer.
            if (submitEntityResult.entityResult != null)
            {
                foreach (EntityResult entityResult in submitEntityResult.entityResult)
                {
                    // Every result is matched against the entity id of the whole result, not a
                    // per-result id.
                    AppEntityDO appEntity = metaData.AppEntities
                               .Where(e => e.ID == submitEntityResult.entityId).FirstOrDefault();

                    if (appEntity != null)
                    {
                        AppEntityDataDO appEntityData = null;
                        if (entityResult.guid != null)
                        {
                            appEntityData = appEntity.Data
                            .Where(e => (e.Data.ContainsKey("guid") && e.Data["guid"].ToString().Equals(entityResult.guid))).FirstOrDefault();
                        }
                        else
                        {
                            appEntityData = appEntity.Data
                               .Where(e => (e.Data.ContainsKey("ID") && e.Data["ID"].ToString().Equals(entityResult.resultId))).FirstOrDefault();
                        }
                        if (appEntityData != null)
                        {
                            AppEntityFieldDO field = appEntity.Fields.Where(x => x.IsPrimaryKey).FirstOrDefault();

                            if (field != null)
                            {
                                appEntityData.Data[field.GetFieldNameWithoutBrackets()] = int.Parse(entityResult.resultId);
                                // The old state of the row is cloned into the delete set before it
                                // is rebuilt. The rebuilt row is then added to the save set, so
                                // the local store swaps old for new.
                                deleteEntityDO.Data.Add(appEntity.Data.FirstOrDefault(f => f.ID == appEntityData.ID).Clone());
                                appEntityData.RebuildData(loggedInUser, appEntity, appEntityData.Data);
                                saveEntityDO.Data.Add(appEntity.Data.FirstOrDefault(f => f.ID == appEntityData.ID));
                                var append = appEntity;
                                BeginInvokeOnMainThread(() => { dataContext.SetEntityData(append, append.Data); });
                            }
                            // Child rows that pointed at the parent's guid through a foreign key
                            // field are switched to the parent's ParentRefField value, which now
                            // holds the server key.
                            List<AppEntityDO> childAppEntities = metaData.AppEntities.Where(e => e.ParentEntityID == appEntityData.EntityID).ToList();
                            if (childAppEntities != null && childAppEntities.Count > 0)
                            {
                                foreach (AppEntityDO childEntity in childAppEntities)
                                {
                                    List<AppEntityDataDO> childAppEntityDataList = null;
                                    if (appEntityData.Data.ContainsKey("guid"))
                                    {
                                        // When a guid foreign key field exists, a child matches on
                                        // either that field or the normal foreign key field. Blank
                                        // values never match.
                                        if (childEntity.EntityForeignKeyGuidField != null)
                                        {
                                            childAppEntityDataList = (from e in childEntity.Data
                                                                      where (e.Data.ContainsKey(childEntity.EntityForeignKeyGuidField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyGuidField])) && e.Data[childEntity.EntityForeignKeyGuidField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      || (e.Data.ContainsKey(childEntity.EntityForeignKeyField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyField])) && e.Data[childEntity.EntityForeignKeyField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      select e).ToList();
                                        }
                                        else if (childEntity.EntityForeignKeyField != null)
                                        {
                                            childAppEntityDataList = (from e in childEntity.Data
                                                                      where (e.Data.ContainsKey(childEntity.EntityForeignKeyField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyField])) && e.Data[childEntity.EntityForeignKeyField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      select e).ToList();
                                        }
                                    }

                                    if (childAppEntityDataList != null && childAppEntityDataList.Count > 0)
                                    {
                                        foreach (AppEntityDataDO childAppEntityData in childAppEntityDataList)
                                        {
                                            childAppEntityData.Data[childEntity.EntityForeignKeyField] = appEntityData.Data[childEntity.ParentRefField];
                                            childAppEntityData.RebuildData(loggedInUser, childEntity, childAppEntityData.Data);
                                        }
                                        // The loop variable is copied before it goes into the
                                        // lambda, so the main-thread call sees this child entity.
                                        var x1 = childEntity;
                                        BeginInvokeOnMainThread(() => { dataContext.SetEntityData(x1, x1.Data); });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sub-entity results are processed recursively in the same way.
            if (submitEntityResult.subEntities != null && submitEntityResult.subEntities.Count > 0)
            {
                foreach (var subEntity in submitEntityResult.subEntities)
                {
                    UpdateClientEntities(subEntity);
                }
            }
        }


        private string UnWrapExceptionMessage(Exception ex)
        {
            // A server fault reports its full message. Any other exception reports only its
            // top-level message.
            if (ex is ServerFaultException)
            {
                return (ex as ServerFaultException).FullMessage;
            }
            return ex.Message;
        }

        private static string GenerateFileName(int appID, string name, string type)
        {
            // A null or empty name gives null. A null type throws when Trim is called.
            if (!string.IsNullOrEmpty(name))
                return string.Format(DOCUMENT_NAME, appID, name.Trim(), type.Trim());
            return null;
        }

        private string GetTriggerName(string triggerName)
        {
            string text = string.Empty;
            switch (triggerName)
            {
                case "downloadservice":
                    text = Strings.loader_downloadservice;
                    break;
                case "emailpdf":
                    text = Strings.loader_emailpdf;
                    break;
                case "submitdata":
                    text = Strings.loader_submitdata;
                    break;
                case "submitlogin":
                    text = Strings.loader_submitlogin;
                    break;
                case "uploadservice":
                    text = Strings.loader_uploadservice;
                    break;
                case "getdata":
                    text = Strings.loader_getdata;
                    break;
                case "registeruser":
                    text = Strings.loader_register;
                    break;
                case "forgotpassword":
                    text = Strings.loader_forgotpassword;
                    break;
                case "changepassword":
                    text = Strings.loader_changepassword;
                    break;
                default:
                    break;
            }

            // "submitlogin" always gives null, so no loader text is shown for login. Unknown
            // triggers give an empty string.
            if (triggerName != "submitlogin")
                return text;
            else
                return null;
        }

        /// <summary>
        /// A string is stored as is. A Node is spread into context items. Anything else is stored
        /// as serialized text. The ANY scope sets plain values and pushes only node items. Other
        /// scopes always push one new context frame.
        /// </summary>
        private async Task SetVariableToScope(PageContext context, string dataKey, object data, string scope)
        {
            if (scope == PageContext.ANY)
            {
                if (data is string)
                    context.Set((string)dataKey, data);
                else if (data is Node)
                {
                    List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();

                    await ((Node)data).RecursiveAddItems(items);
                    context.Push(items);
                }
                else
                    context.Set((string)dataKey, ParserUtils.SerializeObject(data));
            }
            else
            {
                List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();
                if (data is string)
                {
                    items.Add(new PageContext.ContextItem((string)dataKey, data));
                }
                else if (data is Node)
                {

                    await ((Node)data).RecursiveAddItems(items);


                }
                else
                {
                    items.Add(new PageContext.ContextItem((string)dataKey, ParserUtils.SerializeObject(data)));
                }
                context.Push(items);
            }
        }

        #region Public Methods


        /// <summary>
        /// Evaluation errors of any kind are swallowed, and the method returns null.
        /// </summary>
        internal static object Expression(string expression, ActionArgs args, bool monitor = false, object context = null)
        {
            try
            {
                ExpressionData data = BuildExpressionData(expression, args, monitor);
                return ExpressionEngine.Eval<object>(context, data);
            }
            catch (Exception)
            {
                //ignore
            }
            return null;
        }

        /// <summary>
        /// On an error or a null result, the expression text itself is returned. The cast throws
        /// InvalidCastException when T cannot hold a string.
        /// </summary>
        internal static T ExpressionWithFallback<T>(string expression, ActionArgs args, bool monitor = false, object context = null)
        {
            try
            {
                ExpressionData data = BuildExpressionData(expression, args, monitor);
                T _return = ExpressionEngine.Eval<T>(context, data);
                if (_return != null)
                    return _return;
            }
            catch (Exception)
            {
                //ignore
            }
            return (T)(object)expression;
        }

        internal static ExpressionData BuildExpressionData(string expression, ActionArgs args, bool monitor = false)
        {

            // The nearest binding context among the control and its ancestors is added as an extra
            // context, unless it is already present. List views also add the row data, which is
            // pushed last.
            Element root = args.UIControl;
            object diagContext = null;
            while (root != null)
            {
                if (root.BindingContext != null)
                {
                    diagContext = root.BindingContext;
                    break;
                }
                root = root.Parent;
            }
            ExpressionData data = new ExpressionData(expression, (MiracleBindingContext)args.PageContext,
                (MiracleBindingContext)args.PageContext.Global, false, true);
            data.MonitorExpression = monitor;
            if (diagContext != null && !data.Contexts.Contains(diagContext))
                data.Contexts.Push(diagContext);
            if (args.UIControl is MiracleListView && args.Data != null)
                data.Contexts.Push(args.Data);
            return data;
        }

        public PageDO FindPage(int PageID)
        {
            // Inner break leaves only the inner loop, so a later match in another app page
            // overrides an earlier one. Returns null when no page matches.
            PageDO page = null;
            foreach (AppPageDO appPage in metaData.AppPages)
            {
                foreach (PageDO child in appPage.Children)
                {
                    if (child.PageID == PageID)
                    {
                        page = child;
                        break;
                    }
                }
            }

            return page;
        }

        public Page GetCategoryPage()
        {
            using (InsightsFacade.TrackTime("ShowCategoryPage"))
            {
                var catPage = (CategoryPage)PageFactory.GetCategoryPage(metaData, metaData.AppCategories, HandleCategoryClick, UpdateCategoriesFromServer, NotificationsClickHandler,
                    DraftsClickHandler, SyncOptionsClickHandler, SettingsClickHandler, TaskClickHandler, uiTaskScheduler);
                catPage.ChildSelected += CategoryChildSelected;
                catPage.OnShowPendingSubmissions += syncPage_OnShowPendingSubmissions;
                return catPage;
            }
        }

        private void InitializeAppProgressBar()
        {
            if (InitializeProgressBar != null)
            {
                InitializeProgressBar(this, null);
            }
        }

        public async Task ShowPendingPage(AppEntityDO entityDO, ObservableCollection<PendingSubmissionDO> pendingSubmissionDOs, bool showSubmitted = false)
        {
            await ReloadEntity(entityDO);
            PendingSubmissionsPage bookmarksPage =
                PageFactory.GetPendingSubmissionsPage(entityDO, pendingSubmissionDOs, SubmissionQueuePage_GetPageDO,
                SubmissionQueuePage_GetPendingSubmissionDO, this.metaData, _showSubmitted: showSubmitted);
            this.ShowNavigationPage(bookmarksPage);
        }

        private async Task ReloadEntity(AppEntityDO entityDo)
        {
            // Clears the entity's rows and reloads them from the server with a 5000 timeout. For
            // anonymous or logged-out users, nothing happens. Rows are rebuilt off the UI thread.
            // The cache is cleared for this entity afterwards.
            if (LoggedInUser != null && LoggedInUser.IsLoggedIn == true)
            {
                var client = GetServiceClient(5000);
                AppEntityDataDO[] fetchData = client.GetEntityData(loggedInUser.Username, loggedInUser.Password, entityDo.ID, "", -1);
                entityDo.Data.Clear();

                if (fetchData != null)
                {
                    await Task.Factory.StartNew(() =>
                    {
                        foreach (AppEntityDataDO data in fetchData)
                        {
                            data.RebuildData(loggedInUser, entityDo, data.Data);
                            entityDo.Data.Add(data);
                        }
                    });
                }
                dataContext.BlowCache(entityDo.ID);
            }
        }

        private PageDO SubmissionQueuePage_GetPageDO(int pageID)
        {
            return metaData.FindPage(pageID);
        }

        public void UpdateLogin(Action<float, string> progressUpdate, Action<Exception> FailHandler, Action<bool, MMPServiceClient.LoginUserInfo> SuccessHandler)
        {
            // Anonymous or logged-out users succeed at once with null user info. A caller must
            // handle that null.
            if (LoggedInUser.IsAnonymous || !loggedInUser.IsLoggedIn)
            {
                SuccessHandler(true, null);
                return;
            }
            if (Reachability.IsServerReachable())
            {
                IrisClient client;
                try
                {
                    client = GetServiceClient();

                    ConnectorSubmitDataSource loginData = client.ReadLoginDetails(loggedInUser.LoginDetails);
                    MMPServiceClient.LoginUserInfo userInfo = null;
                    // The refresh runs without being awaited. Success or failure is reported later
                    // on the UI scheduler, so callers return before the handlers run.
                    Task.Run(async () =>
                    {
                        try
                        {
                            userInfo = await client.UpdateLoginDataAsync(loginData, progressUpdate);
                        }
                        catch (Exception ex)
                        {
                            throw new AuthenticationException(Strings.authentication_error, ex);
                        }
                    })
                        .ContinueWith((task) =>
                        {
                            if (task.IsFaulted)
                            {
                                FailHandler(task.Exception.InnerException);
                            }
                            else
                            {
                                SuccessHandler(true, userInfo);
                            }
                        }, uiTaskScheduler);
                }
                catch (Exception ex)
                {
                    FailHandler(new AuthenticationException(Strings.authentication_error, ex));
                }
            }
            else
            {
                // Throws to the caller instead of calling FailHandler when the server cannot be
                // reached.
                throw new NotConnectedException("You must be connected to the internet in order to update your profile");
            }
        }

        public Page UpdateApp()
        {
            using (InsightsFacade.TrackTime("UpdateApp"))
            {
                return UpdateApp(null);
            }
        }

        public Page UpdateApp(LoadingPage appLoad)
        {
            if (appLoad == null)
            {
                appLoad = PageFactory.GetAppLoadingPage();
            }

            appLoad.UpdateProgress(0.1f, Strings.update_init);
            string errorMessage = "";

            // The update runs in the background while the loading page is returned at once. A new
            // package replaces the metadata, the save and delete buffers, and the data context,
            // and then reloads business data.
            Task.Run(async () =>
            {
                IrisClient client = GetServiceClient(15000);
                AppPackageDO appPackage = null;

                try
                {
                    appPackage = await client.UpdateAppAsync(metaData.AppID, metaData.version,
                        (progress, message) =>
                        {
                            if (!Double.IsNaN(progress))
                                appLoad.UpdateProgress((float)progress, message);
                            else
                                appLoad.UpdateMessage(message);
                        });
                }
                catch (Exception ex)
                {
                    throw new AppUpdateException(Strings.update_error, ex);
                }
                return appPackage;
            })
                .ContinueWith<Task>((task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {
                            // Two levels are unwrapped: the aggregate, then the AppUpdateException
                            // wrapper. The message stays empty unless the inner exception is a
                            // server fault.
                            Exception exp = task.Exception.InnerException.InnerException;
                            if (exp!=null && exp is ServerFaultException)
                            {
                                errorMessage = (exp as ServerFaultException).FullMessage;
                            }
                            appLoad.NotifyError(new AppUpdateException(errorMessage, task.Exception.InnerException));
                        }
                        else
                        {
                            if (task.Result != null)//update was completed
                            {
                                metaData = DataSerializer.Load<AppMetaDataDO>(task.Result.data);
                                saveEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                deleteEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                dataContext = new DataContext(metaData);
                                LoadAppBusinessData(appLoad);
                            }
                            else
                            {
                                appLoad.UpdateProgress(1, Localization.Strings.update_finished);
                                appLoad.NotifyError(new AppUpdateException(Localization.Strings.update_not_available, new Exception()));
                            }
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        throw new AppUpdateException(Strings.update_error, ex);
                    }
                }, uiTaskScheduler);

            return appLoad;

        }

        public Page LoadAppBusinessData(bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
        {
            using (InsightsFacade.TrackTime("LoadAppBusinessData"))
            {
                return LoadAppBusinessData(null, allowReLogin, forceShowCategory, navigationPageID);
            }
        }

        public Page LoadAppBusinessData(LoadingPage appLoad, bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
        {
            if (appLoad == null)
            {
                appLoad = PageFactory.GetAppLoadingPage();
            }

            appLoad.UpdateProgress(0.1f, Strings.progress_init);
            string errorMessage = "";

            // UpdateLogin completes without being awaited, so userInfo is often still null at the
            // next step and is then fetched again from the server.
            Task.Run(async () =>
            {
                IrisClient client;

                MMPServiceClient.LoginUserInfo userInfo = null;
                if (LoggedInUser.IsLoggedIn)
                {
                    UpdateLogin((progress, message) =>
                    {
                        // Login progress is mapped into the 0.01 to 0.25 part of the bar. For
                        // example, progress 0.5 shows as 0.13.
                        appLoad.UpdateProgress(0.01f + 0.24f * progress, message);
                    }, (ex) =>
                    {
                        errorMessage = UnWrapExceptionMessage(ex);
                    }, (success, info) =>
                    {
                        userInfo = info;
                    });

                    appLoad.UpdateProgress(0.4f, Strings.logged_in);
                }
                else
                {
                    appLoad.UpdateProgress(0.4f, Strings.anonymous_user);
                }

                try
                {
                    client = GetServiceClient();
                    if (Reachability.IsServerReachable())
                    {
                        // When the server cannot be reached, userInfo can stay null. The remote
                        // config call below is skipped in that case.
                        userInfo = (userInfo == null) ? client.GetUserInfo(loggedInUser.Username, loggedInUser.Password) : userInfo;
                    }
                    else
                    {
                        errorMessage = Strings.network_error;
                    }
                    appLoad.UpdateProgress(0.5f, Strings.progress_user_info);


                    var data = await Task.Run(async () =>
                    {
                        try
                        {
                            if (Reachability.IsServerReachable())
                            {
                                OSInfo oSInfo = new OSInfo();
                                RemoteConfig remoteConfig = await client.GetRemoteAppMetaDataAsync(deviceIMEI, appID, userInfo.UserID, oSInfo.VersionNumber, oSInfo.DeviceModel, loggedInUser.Username);
                                loggedInUser.IsMasterAdminEnabled = remoteConfig.MasterAdminEnabled;
                                metaData.ApplyRemoteConfig(remoteConfig);

                                appLoad.UpdateProgress(0.7f, Strings.progress_remote_config);


                                loggedInUser.SetPrintToPDFDisable(metaData.PrintToPDFDisable);
                            }
                        }
                        catch (MaximumRegistrationReachedException ex)//swapping not allowed
                        {
                            throw ex;
                        }
                        catch (Exception ex)
                        {
                            // Remote config errors are ignored except for registration limits and
                            // version mismatch (message id 1005). Business data is still
                            // downloaded afterwards.
                            if (ex is BraraTor.Error.ServerFaultException)
                            {
                                if ((ex as ServerFaultException).MessageID == 1005) //version_mismatch_error
                                {
                                    throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, ex);
                                }
                            }
                        }

                        MMPDownloadApi mmpDownloadApi = new MMPDownloadApi();
                        return await mmpDownloadApi.GetAppBusinessData(metaData, this.deviceStamp, loggedInUser);
                    });
                    fetchData = data.Item1;
                    keyVars = data.Item2;
                    appLoad.UpdateProgress(0.9f, Strings.progress_business_data);
                }
                catch (MaximumRegistrationReachedException ex)
                {
                    throw ex;
                }
                catch (ServerFaultException ex)
                {
                    if (ex.MessageID == 1005) //version_mismatch_error
                    {
                        throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, ex);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = UnWrapExceptionMessage(ex);
                    throw ex;
                }

                return errorMessage;
            })
                .ContinueWith<Task>(async (task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {

                            if (task.Exception.InnerException is ServerFaultException && (task.Exception.InnerException as ServerFaultException).MessageID == 1005) //version_mismatch_error
                            {
                                throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, task.Exception.InnerException);
                            }
                            else
                            {
                                appLoad.NotifyError(task.Exception.InnerException);
                            }
                        }
                        else
                        {
                            // A user with a TotalDays of zero forces a restart instead of loading
                            // pages, when re-login is allowed.
                            if (allowReLogin && loggedInUser.TotalDays == 0)
                            {
                                appLoad.UpdateProgress(1, Localization.Strings.update_finished);
                                appLoad.RestartApp();
                                return;
                            }

                            if (task.Result != null)
                            {
                                if (String.IsNullOrWhiteSpace(errorMessage))
                                    errorMessage = task.Result;
                                else if (task.Result != null)
                                    errorMessage += "\n" + task.Result;
                            }
                            dataContext = new DataContext(metaData);

                            Boolean isCacheSubmissionDataStatus = false;

                            if (fetchData != null)
                            {
                                // The cached-data flag stays false when nothing was fetched, so a
                                // logged-in user then sees the offline data warning.
                                isCacheSubmissionDataStatus = await dataContext.SaveAppDataAsync(fetchData).ConfigureAwait(false);
                                await Task.Run(() =>
                                {
                                    loggedInUser.Save();
                                });
                            }

                            if (string.IsNullOrEmpty(loggedInUser.Username) == false && LoggedInUser.IsLoggedIn == true)
                            {
                                if (isCacheSubmissionDataStatus == false)
                                {
                                    errorMessage = Strings.offline_data_not_cached + " " + errorMessage;
                                }
                            }

                            appLoad.UpdateProgress(1, Localization.Strings.update_finished);

                            // With no error and no forced category page, the normal start path
                            // runs and the method returns.
                            if (string.IsNullOrWhiteSpace(errorMessage) && !forceShowCategory)
                            {
                                appLoad.StartApp();
                                appLoad.Next();
                                return;
                            }

                            Page catPage;
                            catPage = metaData.OpenCategoryOnStartup ? GetCategoryPage() : appLoad.NextCategory();

                            if (!String.IsNullOrWhiteSpace(errorMessage))
                                ErrorHandler.HandleError(new DataRefreshException(errorMessage));
                            else if (navigationPageID != -1)
                            {

                                Page page = CreatePage(navigationPageID, null, async (args, entityDO, dataDO) =>
                                {
                                    if (args.KeyVariable != null && args.KeyVariable.Action != null)
                                    {//key variables/actions
                                        await new ActionParser(args.KeyVariable.Action, this.metaData, args.PageContext).Execute(args.UIControl, dataDO);
                                    }
                                });

                                if (page != null)
                                {
                                    // navPage is created but never shown.
                                    NavigationPage navPage = new NavigationPage(catPage);
                                    NavigationPage.SetHasBackButton(navPage, false);

                                    ShowNavigationPage(page, false, false);
                                }
                                else
                                    ShowNavigationPage(catPage);
                            }
                            else
                            {
                                ShowNavigationPage(catPage);
                            }
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        appLoad.NotifyError(ex);
                        return;
                    }
                }, uiTaskScheduler);

            return appLoad;

        }

        public Page LoadAppFromServer(bool forceUpdate = false)
        {
            using (InsightsFacade.TrackTime("LoadAppFromServer"))
            {
                return LoadAppFromServer(null, forceUpdate);
            }
        }

        public Page LoadAppFromServer(IntroPage appIntro, bool forceUpdate = false)
        {
            if (appIntro == null)
            {
                appIntro = PageFactory.GetAppIntroPage();
            }

            // A failure restarts the app with the error. A success stores the metadata and shows
            // the disclaimer, and its accept action starts loading business data.
            LoadAppFromServer(appIntro.updateProgress, (errorMessage) =>
            {
                App.StartApp(true, errorMessage);
            }, (appMetaData, errorMessage) =>
            {
                metaData = appMetaData;
                App.Dispatcher.BeginInvokeOnMainThread(async () =>
                {
                    var page = new DisclaimerPage(() =>
                    {
                        InitializeProgressBar += (sender, o) =>
                        {
                            App.progress.AutoRestore = true;
                            App.progress.IsProgressVisible = true;
                            App.progress.Message = Strings.progress_validation;
                        };
                        LoadAppBusinessData(favoredPageID);
                    }, (DisclaimerAndPrivacyPolicyDO)metaData.GetBundle(LanguageResources.DISCLAIMER_BUNDLE));

                    ShowNavigationPage(page);
                });

            }, null, forceUpdate);

            return appIntro;
        }

        public Task<AppMetaDataDO> ReloadAppFromServer(Action<float, string> progressUpdate)
        {
            var tcs = new TaskCompletionSource<AppMetaDataDO>();

            // The current metadata is backed up once and cleared while the reload runs. It is
            // restored on failure. On success it is replaced with the metadata from the user info,
            // which throws if info is null.
            if (bkpMeta == null)
            {
                bkpMeta = metaData;
                metaData = null;
            }

            UpdateLogin(progressUpdate, (exception) =>
            {
                metaData = bkpMeta;
                bkpMeta = null;
                tcs.SetException(exception);
            }, (success, info) =>
            {
                bkpMeta = null;
                metaData = info.metaData;

                tcs.SetResult(metaData);
            });

            return tcs.Task;
        }

        private void LoadAppFromServer(Action<float, string> updateProgress, Action<string> FailHandler, Action<AppMetaDataDO, string> SuccessHandler, AppMetaDataDO oldMetaData = null, bool forceLoad = false)
        {
            string errorMessage = "";
            Task.Run(async () =>
            {
                try
                {
                    appID = Int32.Parse(AppSettings.App_ID);
                    return await new MMPDownloadApi().GetDefaultAppMetaDataAsync(devicePlatform, loggedInUser.Id, appID, versionNumber, buildNumber);
                }
                catch (BraraTor.Error.ApplicationException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    InsightsFacade.ReportException(ex, GetStackTrace(ex), null);
                    throw new BundleDataException(Strings.bundle_download_error, ex);
                }
            })
                .ContinueWith((task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {
                            AggregateException aggException = task.Exception as AggregateException;
                            if (aggException.InnerException != null)
                            {
                                if (aggException.InnerException is ServerFaultException)
                                {
                                    if ((aggException.InnerException as ServerFaultException).MessageID == 1005) //version_mismatch_error
                                    {
                                        throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, aggException.InnerException);
                                    }
                                    else if ((aggException.InnerException as ServerFaultException).MessageID == 1029) //app_updation_in_progress
                                    {
                                        throw new AppUpdatingException((aggException.InnerException as ServerFaultException).FullMessage, aggException.InnerException);
                                    }
                                    else
                                    {
                                        throw new BundleDataException(Strings.bundle_download_error, aggException.InnerException);
                                    }
                                }
                                else
                                {
                                    throw new BundleDataException(Strings.bundle_download_error, aggException.InnerException);
                                }
                            }
                            else
                            {
                                throw new BundleDataException(Strings.bundle_download_error, aggException);
                            }
                        }

                        AppPackageDO bundle = task.Result;
                        AppMetaDataDO doc = DataSerializer.Load<AppMetaDataDO>(bundle.data);

                        // A stored expiry value is decrypted with the app id in hex (8 digits) as
                        // the key. When nothing is stored, it defaults to 30 days.
                        var peID = App.properties["PushExpirationDays"] as string;

                        if (peID != null)
                        {
                            peID = Encryptor.Decrypt(Int32.Parse(AppSettings.App_ID).ToString("X8"), peID);
                            doc.PushExpirationDays = Int32.Parse(peID);
                        }
                        else
                        {
                            doc.PushExpirationDays = 30;
                        }

                        // The change summary is shown only for forced or detected metadata or UI
                        // changes.
                        if (doc.ForceUpdate() || forceLoad || (oldMetaData != null && (doc.metaDataUpdated != oldMetaData.metaDataUpdated || doc.uiUpdated != oldMetaData.uiUpdated)))
                        {
                            updateProgress(0.1f, Strings.progress_update + Environment.NewLine + doc.summaryOfChanges);
                        }
                        else
                        {
                            updateProgress(0.1f, Strings.progress_init);
                        }
                        SuccessHandler(doc, null);
                    }
                    catch (Exception ex)
                    {
                        // The caught exception is dropped. FailHandler gets errorMessage, which is
                        // never set, so it is always empty.
                        FailHandler(errorMessage);
                    }
                }, uiTaskScheduler);
        }

        private async Task ShowNavigationPage(Page page, bool modal = false, bool AsMainPage = false)
        {
            //workaround due to xamarin forms bug
            if (Device.OS == TargetPlatform.iOS && page is NavigationPage)
            {
                NavigationPage npage = page as NavigationPage;
                // On iOS, a navigation page whose root is not a category or loading page restarts
                // the app with that page. The empty loop blocks the thread until a root page
                // exists.
                if (npage.RootPage != null && (npage.RootPage is CategoryPage || npage.RootPage is LoadingPage))
                { }
                else
                {
                    while (npage.RootPage == null)
                    { }
                    App.RestartApp(npage);
                    return;
                }
            }
            //end of workaround
            if (modal)
            {
                // Modal pages are pushed without being awaited and do not change the tracked
                // navigation.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page);
                return;
            }
            SetMainPage(page);
        }

        #endregion


        private void SetMainPage(Page page)
        {
            using (InsightsFacade.TrackTime("ShowPage"))
            {
                if (page is NavigationPage)
                {
                    navigation = page.Navigation;
                }
                else
                {
                    navigation = null;
                }

                // The category appearing handler is attached to a new category page and removed
                // from the outgoing one, so handlers do not pile up.
                if (page is CategoryPage)
                {
                    page.Appearing += CategoryPage_Appearing;
                }
                else if (App.MainPage is CategoryPage)
                {
                    App.MainPage.Appearing -= CategoryPage_Appearing;
                }

                App.SetMainPage(page);

                InitializeAppProgressBar();
            }
        }
    }
}
