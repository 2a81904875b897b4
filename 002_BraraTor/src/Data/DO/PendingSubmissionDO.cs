/*
 * Builds one queued form submission from a live page, stores it, and later turns the stored values
 * into the payload sent to a connector. The constructor stamps identity and creation time, then
 * Initialize walks the page's controls and collects values. Control values and file references go
 * into DataDO, attributes into DataDO.DataAttributes, and entity-field mappings into
 * SubmissionEntities. The page context and entity list are held only while Initialize runs, so the
 * helpers that read them work only inside that call. Serialize saves DataDO through
 * MiracleFileDatabase and RebuildData reloads it. ReBuildSubmitDataSource converts DataDO into a
 * ConnectorSubmitDataSource tree of ControlData, and Clone copies a submission under a new ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;
using Newtonsoft.Json;
using System.Threading.Tasks;
using BraraTor.Data.Models;
using System.Linq;
using BraraTor.Data.DO.Utils;
using BraraTor.UI.Controls;
using System.Collections.ObjectModel;
using BraraTor.Logging;
using XLabs.Ioc;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.Bindings;

namespace BraraTor.Data.DO
{
    public class PendingSubmissionDO
    {
        /// <summary>
        /// Shared logger; in this class it is written to only when a file cannot be loaded for
        /// inline upload.
        /// </summary>
        private static Logger log = Logger.GetInstance("PendingSubmissionDO");
        /// <summary>
        /// Cache behind PartialList, filled lazily from PartialListString on first read.
        /// </summary>
        private List<string> partialListField;
        /// <summary>
        /// Set at the start of Initialize and cleared at its end. doesControlHavePrimaryKeyMappings
        /// and PopulateControlValueInSubmissionEntities read ControlDOs from it, so they need
        /// Initialize to be running.
        /// </summary>
        private PageContext _context;
        /// <summary>
        /// Entity definitions available during Initialize; GetAppEntityDOFromContext returns null
        /// whenever this is unset.
        /// </summary>
        private ObservableCollection<AppEntityDO> _entities;
        /// <summary>
        /// Set whenever a file value is recorded. Together with hasData it decides DataType at the
        /// end of Initialize, and Clone copies both flags.
        /// </summary>
        private bool hasFile;
        /// <summary>
        /// Set whenever a non-null value is recorded in DataDO.Data.
        /// </summary>
        private bool hasData;

        /// <summary>
        /// Properties without [Ignore] are SQLite.Net columns and those marked [Indexed] get an
        /// index. The constructors set ID from DateTime.Now.Ticks, and the same ID keys the
        /// separately stored DataDO.
        /// </summary>
        [PrimaryKey]
        public long ID { get; set; }

        [Indexed]
        public int AppID { get; set; }

        [Indexed]
        public string EntityName { get; set; }

        [Indexed]
        public string EntityInstanceID { get; set; }

        [Indexed]
        public int EntityID { get; set; }

        [Indexed]
        public int PageID { get; set; }

        public int PageVersion { get; set; }

        public string PageTitle { get; set; }

        public int ConnectorID { get; set; }

        /// <summary>
        /// Set by the constructors; Clone sets CreatedOn and UpdatedOn to the same instant.
        /// </summary>
        public DateTime CreatedOn { get; set; }

        public DateTime QueuedOn { get; set; }

        public DateTime UpdatedOn { get; set; }

        public DateTime SyncedOn { get; set; }
        /// <summary>
        /// HasFatalError and FatalError, like the other status and retry fields below, are copied
        /// by Clone only for non-draft clones.
        /// </summary>
        public bool HasFatalError { get; set; }
        public string FatalError { get; set; }
        public bool Synced { get; set; }

        public bool Draft { get; set; }

        public float Progress { get; set; }

        /// <summary>
        /// FatalRetryCount and NextRetryAfter are not read in this class except to be copied by
        /// Clone.
        /// </summary>
        public int FatalRetryCount { get; set; }

        public DateTime NextRetryAfter { get; set; }

        public string LoginID { get; set; }

        public int ServiceID { get; set; }

        public int TriggerID { get; set; }

        public int ActionID { get; set; }

        public int PageControlID { get; set; }

        /// <summary>
        /// Copied by Clone only when the clone is not forced to be a draft.
        /// </summary>
        public string FormRequestToken { get; set; }

        /// <summary>
        /// Worked out at the end of Initialize from hasFile and hasData.
        /// </summary>
        public SubmissionType DataType { get; set; }

        /// <summary>
        /// Not stored, so a row read back from the database always has false here.
        /// </summary>
        [Ignore]
        public bool SendInDraft { get; set; }

        public bool SupportTicketCreate { get; set; }
        /// <summary>
        /// Stored JSON text behind the errorDetail property.
        /// </summary>
        public string errorDetailInJson { get; set; }

        [Ignore]
        public Dictionary<string, object> errorDetail
        {
            // Each read deserializes anew and returns a new dictionary, so changing the returned
            // dictionary does not change errorDetailInJson; assign it back through the setter
            // instead. Null, empty or whitespace JSON gives null.
            get
            {
                if (string.IsNullOrWhiteSpace(errorDetailInJson))
                    return null;
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(errorDetailInJson);
            }
            set
            {
                // Assigning null stores the JSON text "null", which the getter deserializes back
                // to null.
                errorDetailInJson = JsonConvert.SerializeObject(value);
            }
        }

        public string StackTrace { get; set; }

        /// <summary>
        /// Used by Clone and by SQLite.Net when reading rows. Column values are assigned after the
        /// constructor runs, so a stored TrackingID replaces the one generated here.
        /// </summary>
        public PendingSubmissionDO()
        {
            isClone = false;
            if (this.TrackingID == null)
                this.TrackingID = Guid.NewGuid().ToString().Replace("-", string.Empty); 
        }

        /// <summary>
        /// Sent as trackingID in the connector data source built by ReBuildSubmitDataSource.
        /// </summary>
        public string TrackingID { get; set; }

        public string Logs { get; set; }

        /// <summary>
        /// Stored JSON form of EntityIDList, written by SaveEntityIDList and read by
        /// LoadEntityIDList.
        /// </summary>
        public string EntityIDListString { get; set; }

        /// <summary>
        /// PendingFilesCount, CompletedFilesCount and FilesCount are recomputed by UpdateCounts
        /// from DataDO's file dictionaries.
        /// </summary>
        public int PendingFilesCount { get; set; }

        public int CompletedFilesCount { get; set; }

        public int FilesCount { get; set; }

        /// <summary>
        /// Saves EntityIDList into EntityIDListString for serialization purposes.
        /// </summary>
        public void SaveEntityIDList()
        {
            // A null or empty list leaves any previously saved string as it was, so emptying the
            // list does not clear the stored value.
            if (this.EntityIDList != null && this.EntityIDList.Count > 0)
            {
                EntityIDListString = DOUtils.SerializeJSON(this.EntityIDList);
            }
        }

        /// <summary>
        /// Loads EntityIDList saved inside EntityIDListString after deserialization.
        /// </summary>
        public void LoadEntityIDList()
        {
            // With no saved string, EntityIDList is left unchanged; because that property is not a
            // column, it stays null on a freshly read row.
            if (this.EntityIDListString != null)
            {
                this.EntityIDList = DOUtils.DeserializeJSON<List<int>>(this.EntityIDListString);
            }
        }

        /// <summary>
        /// Sent as forceSubmit in the data source. It is not stored, so it must be set again after
        /// the row is reloaded.
        /// </summary>
        [Ignore]
        public bool ForceSubmit { get; set; }

        /// <summary>
        /// Not stored and not read in this class.
        /// </summary>
        [Ignore]
        public bool IsReloadEntity { get; set; }

        /// <summary>
        /// Editing, Submitting and isClone are stored columns. isClone is set by Clone and makes
        /// values mapped to primary-key fields come out as null during population.
        /// </summary>
        public bool Editing { get; set; }

        public bool Submitting { get; set; }

        public bool isClone { get; set; }

        // Data Objects
        [Ignore]
        public PendingSubmissionDataDO DataDO { get; set; }

        //different entities submission
        [Ignore]
        public List<int> EntityIDList { get; set; }

        /// <summary>
        /// Builds a new submission from the current page. ID and AppID must be set before
        /// Initialize, because Initialize copies both into the new DataDO. pageContext is
        /// dereferenced when actionItem is null, and again inside Initialize.
        /// </summary>
        public PendingSubmissionDO(ObservableCollection<AppEntityDO> entities, LoginUserDO loggedInUser, PageContext pageContext,
                                 ControlDO controlDO, ActionDO actionItem, TriggerDO trigger, AppEntityDO entityDO, AppEntityDataDO entityDataDO,
                                 Dictionary<string, View> controls, Dictionary<string, object> formData, RepeaterContext repContext = null)
        {
            // TrackingID has no initializer, so here it is always null and a new value is
            // generated.
            if (this.TrackingID == null)
                this.TrackingID = Guid.NewGuid().ToString().Replace("-", string.Empty);

            var createdDate = DateTime.Now;
            // A null user leaves LoginID null.
            string loginId = loggedInUser == null ? null : loggedInUser.LoginID;


            this.ID = createdDate.Ticks;
            this.AppID = actionItem != null ? actionItem.AppID : pageContext.AppID;
            this.CreatedOn = createdDate;
            this.LoginID = loginId;

            Initialize(entities, pageContext, controlDO, actionItem, trigger, entityDO, entityDataDO, controls, formData, true, repContext);
        }


        /// <summary>
        /// Rebuilds SubmissionEntities, EntityIDList and DataDO from scratch, so earlier collected
        /// values are dropped. pageContext must supply PageDO with at least one layout, plus
        /// UIPage. controls must hold a view for every top-level control identifier in that layout,
        /// or the indexer throws KeyNotFoundException.
        /// </summary>
        public void Initialize(ObservableCollection<AppEntityDO> entities, PageContext pageContext,
                               ControlDO controlDO, ActionDO actionItem, TriggerDO trigger, AppEntityDO entityDO, AppEntityDataDO entityDataDO,
                               Dictionary<string, View> controls, Dictionary<string, object> formData, bool serialize,
                               RepeaterContext repContext = null)
        {
            _context = pageContext;
            _entities = entities;

            // Per entity definition, keyed by instance index, a list of instances, each mapping
            // fields to the values collected for them.
            SubmissionEntities = new Dictionary
                <AppEntityDO,
                        Dictionary
                        <int,
                            List
                            <Dictionary
                            <AppEntityFieldDO, List<object>>>>>();

            //Populate Platform Values
            if (trigger != null)
            {
                this.ConnectorID = trigger.ConnectorID;
                this.EntityName = trigger.EntityName;
                this.ServiceID = trigger.ServiceID;
                this.TriggerID = trigger.ID;
            }

            // Both the action and the control are needed; if either is missing, ActionID and
            // PageControlID stay as they were.
            if (controlDO != null && actionItem != null)
            {
                this.ActionID = actionItem.ID;
                this.PageControlID = controlDO.ID;
            }

            this.PageID = actionItem != null ? actionItem.PageID : pageContext.PageDO.PageID;
            this.PageTitle = pageContext.UIPage.Title;
            this.PageVersion = pageContext.PageDO.Version;
            this.EntityIDList = new List<int>();
            // Draft is copied at this moment, so setting Draft afterwards does not change
            // DataDO.isDraft.
            this.DataDO = new PendingSubmissionDataDO
            {
                ID = ID,
                AppID = AppID,
                isDraft = Draft,
                PendingFiles = new Dictionary<int, List<FileData>>(),
                CompletedFiles = new Dictionary<int, List<FileData>>(),
                Data = new Dictionary<int, List<object>>(),
                DataAttributes = new Dictionary<int, List<object>>(),
                DataGuid = new Dictionary<int, Dictionary<int, List<string>>>(),
                entityHashCode = new Dictionary<int, Dictionary<int, KeyValuePair<int, List<string>>>>()
            };

            if (entityDO != null)
            {
                this.EntityID = entityDO.ID;
            }

            if (entityDataDO != null)
            {
                this.EntityInstanceID = entityDataDO.ID;
            }

            //Set by the designer
            this.PartialSubmission = trigger != null ? trigger.GetParam<bool>("Partial", false) : false;
            this.PartialList = trigger != null ? trigger.GetJSONParam<List<string>>("PartialIdentifiers") : null;

            // Only the first layout's top-level controls are visited; children of compound
            // controls are reached by recursion in PopulateControlValues. Without a repeater
            // context the row index is -1, meaning no specific row.
            foreach (ControlDO item in pageContext.PageDO.PageLayouts[0].PageControls)
            {
                View controlView = controls[item.Identifier];
                PopulateControlValues(controlView, controls, item.ID, false, -1, false, repContext == null ? -1 : repContext.Index);
            }

            // Incoming form data is kept as-is alongside the collected values.
            if (formData != null)
            {
                this.DataDO.FormDataIn = formData;
            }

            // Examples: a file and a value gives MixedData; a file with no value gives FileData;
            // otherwise, including when nothing was collected, NormalData.
            DataType = (hasFile && hasData) ? SubmissionType.MixedData : ((hasFile) ? SubmissionType.FileData : SubmissionType.NormalData);
            // Recounts files from PendingFiles so the stored counts match what was just collected.
            UpdateCounts();
            // From here on GetAppEntityDOFromContext returns null and the context-based helpers
            // cannot be used until Initialize runs again.
            _context = null;
            _entities = null;
        }

        /// <summary>
        /// Handles one control: records its attributes, skips it if its visibility flags rule it
        /// out, and then either records its value or recurses into its children. id is the key in
        /// controls whose view is this same instance; if there is none it is null, and then it
        /// never matches PartialList.
        /// </summary>
        public void PopulateControlValues(View controlView, Dictionary<string, View> controls, int controlID,
                                          bool isRepeater = false, int templateControlID = -1, bool includeInPartial = false,
                                          int repeaterIndex = -1)
        {
            var id = controls.FirstOrDefault(x => x.Value == controlView).Key;

            // Recursive calls always pass false here, so only an outside caller can switch to the
            // template control ID.
            if (isRepeater)
            {
                controlID = templateControlID;
            }

            // Attributes are gathered before the visibility check, so even a control that is
            // skipped below can add attribute entries.
            if (controlView is IMiracleBindableObject)
            {
                this.PopulateBindableControlValueIfNecessary(controlView, controlID);
            }

            if (controlView is IMiracleBindableObject)
            {
                IMiracleBindableObject control = controlView as IMiracleBindableObject;
                // Skipped only when IsHidden and IsVisible are both false. For example,
                // IsHidden=true with IsVisible=false is still collected, while IsHidden=false with
                // IsVisible=false returns here.
                if (!control.IsHidden && !control.IsVisible)
                    return;
            }

            if (controlView is IMiracleEditableControl)
            {
                // For a partial submission, an editable control is collected if a parent container
                // was listed or its own identifier is in PartialList. Otherwise only a repeater
                // evaluator with a row index of 0 or more is read, and only for that row.
                if (PartialSubmission)
                {
                    if (includeInPartial || (PartialList != null && PartialList.Contains(id)))
                    {
                        hasData = true;
                        PopulateEditableControlValue(controlView, controlID);
                    }
                    else
                    {
                        if (controlView is IMiracleRepeaterObjectEvaluator)
                        {
                            if (repeaterIndex >= 0)
                            {
                                if (PartialList != null)
                                    this.PopulateEditableControlValue(controlView, controlID, repeaterIndex);
                            }
                        }
                    }
                }
                else
                {
                    // Without partial submission every editable control that passed the visibility
                    // check is read.
                    this.PopulateEditableControlValue(controlView, controlID);
                }
            }
            else if ((controlView is IMiracleCompoundObject) && (!(controlView is IMiracleRepeaterObject)))
            {
                includeInPartial = includeInPartial || (PartialSubmission && (PartialList != null && PartialList.Contains(id)));

                foreach (var item in ((IMiracleCompoundObject)controlView).ChildControls)
                {
                    PopulateControlValues(item.Value, controls, item.Key, false, -1, includeInPartial, repeaterIndex);
                }
            }
        }

        /// <summary>
        /// Collects per-control attributes: IsPdfVisible if it changed and
        /// IsControlHiddenAndNotPost is false, a repeater's child attributes under "Value", and a
        /// user control's selected connector users. Only non-empty sets are appended, one
        /// dictionary per visit, under DataDO.DataAttributes[controlID]. ToControlData later looks
        /// for the "Value" key in them.
        /// </summary>
        private void PopulateBindableControlValueIfNecessary(View controlView, int controlID)
        {
            Dictionary<string, object> controlAttributes = new Dictionary<string, object>();
            var bindableControl = controlView as IMiracleBindableObject;

            if (bindableControl != null && !IsControlHiddenAndNotPost(controlView as IMiracleBindableObject))
            {
                if (bindableControl.IsPdfVisiblePropertyChanged)
                {
                    controlAttributes["IsPdfVisible"] = bindableControl.IsPdfVisible;
                }
            }

            if (controlView is IMiracleRepeaterObjectEvaluator)
            {
                object data = ((IMiracleRepeaterObjectEvaluator)controlView).GetChildAttributes();

                controlAttributes["Value"] = data;
            }

            //User Control - Adding Connector Users to the control Attribute collection
            if (controlView is MiracleUserControl)
            {
                controlAttributes["SelectedConnectorUsers"] = ((MiracleUserControl)controlView).SelectedConnectorUsers;
            }

            if (controlAttributes.Count > 0)
            {
                if (this.DataDO.DataAttributes.ContainsKey(controlID))
                {
                    this.DataDO.DataAttributes[controlID].Add(controlAttributes);
                }
                else
                {
                    this.DataDO.DataAttributes.Add(controlID,
                        new List<object>() { controlAttributes });
                }
            }
        }

        /// <summary>
        /// True only for a non-null control whose IsHidden and IsVisible are both false, the same
        /// test that makes PopulateControlValues skip a control.
        /// </summary>
        private bool IsControlHiddenAndNotPost(IMiracleBindableObject control)
        {
            return control != null && (!control.IsHidden && !control.IsVisible);
        }

        /// <summary>
        /// Reads one control's value and files it into DataDO.Data, DataDO.PendingFiles and
        /// SubmissionEntities. A repeater evaluator gets the current entity list before it is read.
        /// </summary>
        private void PopulateEditableControlValue(View controlView, int controlID, int repeaterIndex = -1)
        {
            var editableControl = controlView as IMiracleEditableControl;
            if (controlView is IMiracleRepeaterObjectEvaluator)
            {
                ((IMiracleRepeaterObjectEvaluator)controlView).Entities = _entities;
            }

            object value = null;
            // A negative row index reads the whole control; otherwise only that repeater row is
            // read, filtered by PartialList.
            if (repeaterIndex < 0)
            {
                value = editableControl.GetValue();
            }
            else
            {
                value = ((IMiracleRepeaterObjectEvaluator)controlView).GetValue(repeaterIndex, PartialList);
            }

            // Setting it to nothing for cloning purpose instead of removing
            if (doesControlHavePrimaryKeyMappings(controlView) && isClone)
                value = null;

            // Values are appended per control ID, so visiting the same control twice leaves two
            // entries in its list.
            if ((DataDO != null) && (value != null))
            {
                // Repeater values are nested lists of (control ID, value) pairs; they are walked
                // first so that files inside rows are copied and queued.
                if (controlView is IMiracleRepeaterObjectEvaluator)
                {
                    var repeaterData = value as List<KeyValuePair<int, object>>;
                    IterateRepeaterDataForFileData(repeaterData);
                }

                if (value is FileData)
                {
                    FileData fileData = value as FileData;

                    // A private file that still holds an open stream is written into the app file
                    // system under the 36-character Guid string plus the original extension, for
                    // example "<guid>.jpg" for "photo.jpg". The path and size are then updated and
                    // the stream dropped, so the stored FileData points at a file rather than a
                    // stream.
                    if (fileData.IsPrivate && fileData.Stream != null)
                    {
                        fileData.IsPrivate = false;

                        IFileSystem fileSystem = XLabs.Ioc.Resolver.Resolve<IFileSystem>();

                        string uniqueFileName = Guid.NewGuid().ToString() + System.IO.Path.GetExtension(fileData.FilePath);
                        // Both using blocks dispose their streams, including the source stream,
                        // which is why Stream is set to null afterwards.
                        using (Stream imageStream = fileData.Stream)
                        using (Stream outputStream = fileSystem.OpenWrite(uniqueFileName, false))
                        {
                            imageStream.CopyTo(outputStream);
                            imageStream.Flush();
                            outputStream.Flush();
                        }

                        fileData.UniqueFileName = uniqueFileName;
                        fileData.FilePath = fileSystem.GetFilePath(uniqueFileName, false, false);
                        fileData.FileSize = fileSystem.GetFileSize(uniqueFileName, false);
                        fileData.Stream = null;
                    }

                    // A file value is listed in PendingFiles and also kept in Data under the same
                    // control ID.
                    if (DataDO.PendingFiles.ContainsKey(controlID))
                    {
                        DataDO.PendingFiles[controlID].Add(value as FileData);
                    }
                    else
                    {

                        DataDO.PendingFiles.Add(controlID, new List<FileData>() { value as FileData });
                    }
                    hasFile = true;

                    if (DataDO.Data.ContainsKey(controlID))
                    {
                        DataDO.Data[controlID].Add(value);
                    }
                    else
                    {

                        DataDO.Data.Add(controlID, new List<object>() { value });
                    }
                    hasData = true;
                }
                else
                {
                    if (DataDO.Data.ContainsKey(controlID))
                    {
                        DataDO.Data[controlID].Add(value);
                    }
                    else
                    {

                        DataDO.Data.Add(controlID, new List<object>() { value });
                    }
                    hasData = true;
                }
            }
            else if ((DataDO != null) && (value == null) && controlView is IMiracleNullableControl)
            {
                if (DataDO.Data.ContainsKey(controlID))
                {
                    DataDO.Data[controlID].Add(value);
                }
                else
                {

                    DataDO.Data.Add(controlID, new List<object>() { value });
                }
            }


            // Non-repeater values are added to the entity fields they are mapped to. A repeater's
            // own SubmissionEntities are merged in instead: an entity not yet present adopts the
            // repeater's dictionary itself, and for one already present the repeater's index keys
            // overwrite entries with the same key.
            if (!(controlView is IMiracleRepeaterObjectEvaluator))
            {
                PopulateControlValueInSubmissionEntities(controlView, value);
            }
            else
            {
                var repeater = (IMiracleRepeaterObjectEvaluator)controlView;
                foreach (var entity in repeater.SubmissionEntities)
                {
                    var entityDO = entity.Key;

                    Dictionary<int, List<Dictionary<AppEntityFieldDO, List<object>>>> dataOfEntityDO = null;
                    this.SubmissionEntities.TryGetValue(entityDO, out dataOfEntityDO);
                    if (dataOfEntityDO == null)
                        this.SubmissionEntities[entityDO] = entity.Value;
                    else
                    {
                        foreach (var data in entity.Value)
                        {
                            dataOfEntityDO[data.Key] = data.Value;
                        }
                    }
                }
                // Clearing these leaves this submission as the only holder of the merged data and
                // stops the repeater from reusing it.
                repeater.SubmissionEntities = null;
                repeater.Entities = null;
            }
        }

        /// <summary>
        /// Finds the ControlDO whose key equals the view's AutomationId; First throws
        /// InvalidOperationException if there is none. Returns true at the first mapping whose
        /// field is a primary key of an entity found in _entities.
        /// </summary>
        private bool doesControlHavePrimaryKeyMappings(View controlView)
        {
            var control = _context.ControlDOs.Where(p => p.Key == controlView.AutomationId).First().Value;
            if (control != null && control.Mappings != null)
            {
                foreach (MappingDO mappingDO in control.Mappings)
                {
                    AppEntityDO entity = GetAppEntityDOFromContext(mappingDO.entityIDField);

                    if (entity != null)
                    {
                        AppEntityFieldDO fieldDO = entity.Fields.FirstOrDefault(p => p.ID == mappingDO.fieldIdField);
                        if (fieldDO != null && fieldDO.IsPrimaryKey)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks nested repeater pairs at any depth. Each file is copied like a top-level private
        /// file and queued in PendingFiles under its own child control ID rather than the
        /// repeater's. Data is not touched here, because the caller stores the whole repeater
        /// value.
        /// </summary>
        private void IterateRepeaterDataForFileData(List<KeyValuePair<int, object>> repeaterData)
        {
            foreach (var data in repeaterData)
            {
                if (data.Value is List<KeyValuePair<int, object>>)
                {
                    IterateRepeaterDataForFileData(data.Value as List<KeyValuePair<int, object>>);
                }
                else if (data.Value is FileData)
                {
                    FileData fileData = data.Value as FileData;

                    if (fileData.IsPrivate && fileData.Stream != null)
                    {
                        fileData.IsPrivate = false;

                        IFileSystem fileSystem = XLabs.Ioc.Resolver.Resolve<IFileSystem>();

                        string uniqueFileName = Guid.NewGuid().ToString() + System.IO.Path.GetExtension(fileData.FilePath);
                        using (Stream imageStream = fileData.Stream)
                        using (Stream outputStream = fileSystem.OpenWrite(uniqueFileName, false))
                        {
                            imageStream.CopyTo(outputStream);
                            imageStream.Flush();
                            outputStream.Flush();
                        }

                        fileData.UniqueFileName = uniqueFileName;
                        fileData.FilePath = fileSystem.GetFilePath(uniqueFileName, false, false);
                        fileData.FileSize = fileSystem.GetFileSize(uniqueFileName, false);
                        fileData.Stream = null;
                    }

                    if (DataDO.PendingFiles.ContainsKey(data.Key))
                    {
                        DataDO.PendingFiles[data.Key].Add(data.Value as FileData);
                    }
                    else
                    {

                        DataDO.PendingFiles.Add(data.Key, new List<FileData>() { data.Value as FileData });
                    }
                    hasFile = true;
                }
            }

        }


        /// <summary>
        /// For every mapping of the control, ensures SubmissionEntities[entity][0] holds one
        /// instance and appends ("-1", value) to the mapped field's list. Non-repeater values
        /// therefore always land in the first instance at index 0. Mappings is enumerated directly,
        /// and a mapping whose field is not on the entity creates the structure but adds no value.
        /// </summary>
        private void PopulateControlValueInSubmissionEntities(View controlView, object value)
        {
            foreach (MappingDO mappingDO in _context.ControlDOs.Where(p => p.Key == controlView.AutomationId).First().Value.Mappings)
            {
                AppEntityDO entityDO = GetAppEntityDOFromContext(mappingDO.entityIDField);
                if (entityDO != null)
                {
                    AppEntityFieldDO fieldDO = entityDO.Fields.FirstOrDefault(p => p.ID == mappingDO.fieldIdField);

                    Dictionary<int, List<Dictionary<AppEntityFieldDO, List<object>>>> dataOfEntityDO = null;
                    SubmissionEntities.TryGetValue(entityDO, out dataOfEntityDO);
                    if (dataOfEntityDO == null)
                    {
                        dataOfEntityDO = new Dictionary<int, List<Dictionary<AppEntityFieldDO, List<object>>>>();
                        this.SubmissionEntities[entityDO] = dataOfEntityDO;
                    }

                    List<Dictionary<AppEntityFieldDO, List<object>>> entityInstances = null;
                    dataOfEntityDO.TryGetValue(0, out entityInstances);
                    if (entityInstances == null)
                    {
                        entityInstances = new List<Dictionary<AppEntityFieldDO, List<object>>>();
                        dataOfEntityDO[0] = entityInstances;
                    }
                    Dictionary<AppEntityFieldDO, List<object>> entityInstance = null;


                    if (entityInstances.Count <= 0)
                    {
                        entityInstance = new Dictionary<AppEntityFieldDO, List<object>>();
                        entityInstances.Add(entityInstance);
                    }
                    else
                    {
                        entityInstance = entityInstances.ElementAt(0);
                    }

                    // Two controls mapped to the same field give that field two pairs, in visiting
                    // order.
                    if (fieldDO != null && !entityInstance.Keys.Contains(fieldDO))
                    {
                        entityInstance[fieldDO] = new List<object>();
                    }
                    KeyValuePair<string, object> submissionEntField;
                    //if cloning is happening then setting PK value to nothing instead of removing control value.
                    if (isClone && fieldDO != null && fieldDO.IsPrimaryKey)
                        submissionEntField = new KeyValuePair<string, object>("-1", null);
                    else
                        submissionEntField = new KeyValuePair<string, object>("-1", value);

                    if (fieldDO != null)
                        entityInstance[fieldDO].Add(submissionEntField);
                }
            }
        }

        /// <summary>
        /// Returns the first entity with a matching ID; null if none matches or if called outside
        /// Initialize.
        /// </summary>
        private AppEntityDO GetAppEntityDOFromContext(int entityID)
        {
            if (_entities != null)
                return _entities
                    .Where(x => x.ID == entityID).FirstOrDefault();

            return null;
        }

        /// <summary>
        /// Writes DataDO to the file database, then refreshes EntityIDListString. The row for this
        /// object itself is not written here.
        /// </summary>
        public async Task Serialize()
        {
            if (DataDO != null)
            {
                await MiracleFileDatabase.GetInstance().SavePendingSubmissionDataDO(DataDO);
            }

            this.SaveEntityIDList();
        }

        /// <summary>
        /// Loads DataDO only when AppID and ID are both non-zero and DataDO is missing, or when
        /// force is true. A null result leaves the current DataDO in place; a successful load also
        /// refreshes the file counts.
        /// </summary>
        public async Task RebuildData(bool force = false)
        {
            if (AppID != 0 && ID != 0 && (DataDO == null || force))
            {
                PendingSubmissionDataDO temp = await MiracleFileDatabase.GetInstance().LoadPendingSubmissionDataDO(AppID, ID);
                if (temp != null)
                {
                    DataDO = temp;

                    UpdateCounts();
                }
            }
        }

        /// <summary>
        /// Turns one control's stored list into a ControlData. Repeater pair lists and attribute
        /// dictionaries with a "Value" pair list become childValues; everything else is converted
        /// by GetObjectValue into controlValue. For example, Data[12] = ["abc"] gives controlID 12
        /// with controlValue ["abc"] and no children. An attribute dictionary without "Value", such
        /// as one holding only IsPdfVisible, is added to controlValue unchanged.
        /// </summary>
        private ControlData ToControlData(List<object> data, int controlID, bool inlineFiles)
        {
            ControlData control = new ControlData();
            control.controlID = controlID;
            control.controlValue = new List<object>();
            control.childValues = new List<ControlData>();

            foreach (var obj in data)
            {
                if (obj != null && obj is List<KeyValuePair<int, object>>)
                {
                    foreach (var child in obj as List<KeyValuePair<int, object>>)
                    {
                        if (child.Value != null && child.Value is List<object>)
                        {
                            // A child holding a plain list recurses into this overload, and one
                            // holding a pair list into the other.
                            control.childValues.Add(ToControlData(child.Value as List<object>, child.Key, inlineFiles));
                        }
                        else if (child.Value != null && child.Value is List<KeyValuePair<int, object>>)
                        {
                            control.childValues.Add(ToControlData(child.Value as List<KeyValuePair<int, object>>, child.Key, inlineFiles));
                        }
                        else
                        {
                            control.childValues.Add(new ControlData()
                            {
                                controlID = child.Key,
                                controlValue = new List<object>() { this.GetObjectValue(child.Key, child.Value, inlineFiles) }
                            });
                        }
                    }
                }
                else if (obj != null && obj is Dictionary<string, object> && (obj as Dictionary<string, object>).ContainsKey("Value"))
                {
                    var value = (obj as Dictionary<string, object>)["Value"];

                    if (value is List<KeyValuePair<int, object>>)
                    {
                        foreach (var child in value as List<KeyValuePair<int, object>>)
                        {
                            if (child.Value != null && child.Value is Dictionary<string, object>
                                && (child.Value as Dictionary<string, object>).ContainsKey("Value")
                                && (child.Value as Dictionary<string, object>)["Value"] is List<KeyValuePair<int, object>>)
                            {
                                control.childValues.Add(ToControlData((child.Value as Dictionary<string, object>)["Value"] as List<KeyValuePair<int, object>>, child.Key, inlineFiles));
                            }
                            else
                            {
                                control.childValues.Add(new ControlData()
                                {
                                    controlID = child.Key,
                                    controlValue = new List<object>() { this.GetObjectValue(child.Key, child.Value, inlineFiles) }
                                });
                            }
                        }
                    }
                }
                else
                {
                    object value = this.GetObjectValue(controlID, obj, inlineFiles);
                    control.controlValue.Add(value);
                }
            }

            // GetObjectValue can add to PendingFiles while converting, so the counts are refreshed
            // after each conversion.
            UpdateCounts();
            return control;
        }

        /// <summary>
        /// Pair-list form: each pair becomes a child ControlData keyed by its control ID. A nested
        /// pair list becomes a child node whose own children are built one level here and deeper by
        /// recursion.
        /// </summary>
        private ControlData ToControlData(List<KeyValuePair<int, object>> data, int controlID, bool inlineFiles)
        {
            ControlData control = new ControlData();
            control.controlID = controlID;
            control.controlValue = new List<object>();
            control.childValues = new List<ControlData>();

            foreach (KeyValuePair<int, object> obj in data)
            {
                if (obj.Value != null && obj.Value is List<KeyValuePair<int, object>>)
                {
                    ControlData child = new ControlData();
                    child.childValues = new List<ControlData>();
                    child.controlID = obj.Key;
                    foreach (var itemToAdd in obj.Value as List<KeyValuePair<int, object>>)
                    {
                        if (itemToAdd.Value != null && itemToAdd.Value is List<KeyValuePair<int, object>>)
                        {
                            child.childValues.Add(ToControlData(itemToAdd.Value as List<KeyValuePair<int, object>>, itemToAdd.Key, inlineFiles));
                        }
                        else
                        {
                            child.childValues.Add(new ControlData()
                            {
                                controlID = itemToAdd.Key,
                                controlValue = new List<object>() { this.GetObjectValue(itemToAdd.Key, itemToAdd.Value, inlineFiles) }
                            });
                        }
                    }
                    control.childValues.Add(child);
                }
                else if (obj.Value is KeyValuePair<int, object>)
                {
                    // A value that is itself a pair is returned unchanged by GetObjectValue, so
                    // controlValue holds the whole pair while controlID comes from the inner
                    // pair's key.
                    var value = this.GetObjectValue(obj.Key, obj.Value, inlineFiles);
                    control.childValues.Add(new ControlData()
                    {
                        controlID = ((KeyValuePair<int, object>)obj.Value).Key,
                        controlValue = new List<object>() { value }
                    });
                }
                else if (obj.Value != null && obj.Value is Dictionary<string, object>
                        && (obj.Value as Dictionary<string, object>).ContainsKey("Value"))
                {
                    // Same "Value" handling as the list overload: the children are added directly
                    // to this node rather than under a node of their own.
                    var value = (obj.Value as Dictionary<string, object>)["Value"];

                    if (value is List<KeyValuePair<int, object>>)
                    {
                        foreach (var child in value as List<KeyValuePair<int, object>>)
                        {
                            if (child.Value != null && child.Value is Dictionary<string, object>
                                && (child.Value as Dictionary<string, object>).ContainsKey("Value")
                                && (child.Value as Dictionary<string, object>)["Value"] is List<KeyValuePair<int, object>>)
                            {
                                control.childValues.Add(ToControlData((child.Value as Dictionary<string, object>)["Value"] as List<KeyValuePair<int, object>>, child.Key, inlineFiles));
                            }
                            else
                            {
                                control.childValues.Add(new ControlData()
                                {
                                    controlID = child.Key,
                                    controlValue = new List<object>() { this.GetObjectValue(child.Key, child.Value, inlineFiles) }
                                });
                            }
                        }
                    }
                }
                else
                {

                    var value = this.GetObjectValue(obj.Key, obj.Value, inlineFiles);
                    control.childValues.Add(new ControlData()
                    {
                        controlID = obj.Key,
                        controlValue = new List<object>() { value }
                    });
                }
            }

            UpdateCounts();
            return control;
        }

        /// <summary>
        /// Converts one stored value for sending. A FileData becomes "FileName,base64" when
        /// inlineFiles is true, or just the file name otherwise. A List&lt;object&gt; becomes a
        /// CustomList, and anything else is returned as-is.
        /// </summary>
        public object GetObjectValue(int controlID, object value, bool inlineFiles)
        {
            object convertedObjectValue = new object();
            if (value is FileData)
            {
                FileData file = value as FileData;
                string fileData = "";
                if (inlineFiles)
                {
                    var filesystem = Resolver.Resolve<IFileSystem>();
                    string filePath = file.FilePath;
                    // With no open stream, the file is loaded from FilePath; a null path or a
                    // failed load is logged and throws FileNotFoundException. For example,
                    // FileName "a.txt" with contents "hi" gives "a.txt,aGk=".
                    if (file.Stream == null)
                    {
                        using (System.IO.Stream imageStream = (filePath != null ? filesystem.Load(filePath, false) : null))
                        {
                            if (imageStream == null)
                            {
                                log.error("Could not find file: " + filePath);
                                throw new System.IO.FileNotFoundException("Could not read the specified file for upload");
                            }
                            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                            {
                                imageStream.CopyTo(m);
                                fileData = Convert.ToBase64String(m.ToArray());
                                m.Flush();
                            }

                            imageStream.Flush();
                        }
                    }
                    else
                    {
                        // An open stream is read from its current position into memory and is not
                        // disposed here.
                        using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                        {
                            file.Stream.CopyTo(m);
                            fileData = Convert.ToBase64String(m.ToArray());
                            m.Flush();
                        }
                    }

                    if (fileData != null)
                    {
                        convertedObjectValue = file.FileName + "," + fileData;
                    }
                    else
                    {
                        convertedObjectValue = file.FileName;
                    }
                }
                else
                {
                    // In non-inline mode the file is queued again for separate upload. That
                    // happens when its control has no completed files, or when no completed file
                    // anywhere shares its name, and is how ReBuildSubmitDataSource refills the
                    // PendingFiles it cleared.
                    convertedObjectValue = file.FileName;

                    if (DataDO != null)
                    {
                        var isCompleted = CheckCompletedFile(file);
                        if (!DataDO.CompletedFiles.ContainsKey(controlID) || isCompleted)
                        {
                            if (DataDO.PendingFiles.ContainsKey(controlID))
                            {
                                DataDO.PendingFiles[controlID].Add(file);
                            }
                            else
                            {
                                DataDO.PendingFiles.Add(controlID, new List<FileData>() { file });
                            }
                        }
                    }

                    hasFile = true;
                }
            }
            else if (value is List<object>)
            {
                convertedObjectValue = this.ToCustomList(value as List<object>);
            }
            else
            {
                convertedObjectValue = value;
            }

            return convertedObjectValue;
        }

        /// <summary>
        /// Returns false if any completed file under any control has the same FileName, and true
        /// otherwise. For example, with CompletedFiles {5:["a.jpg"]}, "a.jpg" gives false and
        /// "b.jpg" gives true. The break ends only the inner loop, but the result cannot turn back
        /// to true.
        /// </summary>
        private bool CheckCompletedFile(FileData fd)
        {
            bool isCompleted = true;
            foreach (var completedfiles in DataDO.CompletedFiles)
            {
                foreach (var filedata in completedfiles.Value)
                {
                    if (filedata.FileName == fd.FileName)
                    {
                        isCompleted = false;
                        break;
                    }
                }
            }
            return isCompleted;
        }

        /// <summary>
        /// Wraps each item in a CustomObject and turns nested lists into nested CustomLists. Items
        /// are not passed through GetObjectValue, so values inside lists are not converted.
        /// </summary>
        private CustomList ToCustomList(List<object> obj)
        {
            CustomList outputList = new CustomList();
            outputList.list = new List<CustomObject>();

            foreach (object item in obj)
            {
                object convertedItem = item;
                if (item is List<object>)
                {
                    convertedItem = this.ToCustomList(item as List<object>);
                }
                outputList.list.Add(new CustomObject() { data = convertedItem });
            }

            return outputList;
        }

        /// <summary>
        /// Returns the cached DataSource unless it is null or a rebuild is forced. DataDO is loaded
        /// first if missing; if it is still null, the existing cache, possibly null, is returned.
        /// </summary>
        public async Task<ConnectorSubmitDataSource> ReBuildSubmitDataSource(bool bForceRebuild = false, bool inlineFiles = false)
        {
            if (bForceRebuild || DataSource == null)
            {
                await RebuildData();

                if (DataDO != null)
                {
                    if (DataDO.PendingFiles != null)
                    {
                        // PendingFiles is emptied so that, without inlineFiles, GetObjectValue
                        // refills it from the files actually found in Data. With inlineFiles the
                        // files are embedded and PendingFiles stays empty.
                        DataDO.PendingFiles.Clear();
                    }

                    List<ControlData> outData = new List<ControlData>();

                    // One ControlData per control key, in dictionary enumeration order; attributes
                    // are converted the same way into a separate list.
                    foreach (int key in DataDO.Data.Keys)
                    {
                        ControlData controlData = this.ToControlData(DataDO.Data[key], key, inlineFiles);
                        outData.Add(controlData);
                    }

                    var dataAttributes = new List<ControlData>();
                    foreach (int key in DataDO.DataAttributes.Keys)
                    {
                        ControlData controlData = this.ToControlData(DataDO.DataAttributes[key], key, inlineFiles);
                        dataAttributes.Add(controlData);
                    }

                    // DataGuid and entityHashCode are handed over as the same dictionary
                    // instances, not copies.
                    DataSource = new ConnectorSubmitDataSource()
                    {
                        appID = AppID,
                        connectorID = ConnectorID,
                        data = outData,
                        dataAttribute = dataAttributes,
                        entityGuid = DataDO.DataGuid,
                        entityName = EntityName,
                        pageID = PageID,
                        forceSubmit = this.ForceSubmit,
                        trackingID = this.TrackingID,
                        pageVersion = PageVersion,
                        entityHash = DataDO.entityHashCode
                    };
                }
            }

            return DataSource;
        }

        /// <summary>
        /// Recounts files from DataDO. With DataDO null the previous counts, such as those read
        /// from the row, are kept. For example, PendingFiles {5:[a,b],7:[c]} and CompletedFiles
        /// {5:[d]} give 3, 1 and 4.
        /// </summary>
        public void UpdateCounts()
        {
            if (DataDO != null)
            {
                PendingFilesCount = 0;
                CompletedFilesCount = 0;

                if (DataDO.PendingFiles != null && DataDO.PendingFiles.Values != null)
                {
                    foreach (List<FileData> values in DataDO.PendingFiles.Values)
                    {
                        PendingFilesCount += values.Count;
                    }
                }

                if (DataDO.CompletedFiles != null && DataDO.CompletedFiles.Values != null)
                {
                    foreach (List<FileData> values in DataDO.CompletedFiles.Values)
                    {
                        CompletedFilesCount += values.Count;
                    }
                }

                FilesCount = PendingFilesCount + CompletedFilesCount;
            }
        }

        //For loading the data if the submission is in queue
        [Ignore]
        public ConnectorSubmitDataSource DataSource { get; set; }

        /// <summary>
        /// Not stored and not read in this class.
        /// </summary>
        [Ignore]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Stored flag set from the trigger in Initialize; PartialListString below is the stored
        /// JSON form of PartialList.
        /// </summary>
        public bool PartialSubmission { get; set; }

        public string PartialListString { get; set; }

        //Different Entities data from repeater control
        [Ignore]
        public Dictionary<AppEntityDO, Dictionary<int, List<Dictionary<AppEntityFieldDO, List<object>>>>> SubmissionEntities { get; set; }

        /// <summary>
        /// The first read with a non-empty string deserializes it and caches the result, so later
        /// direct changes to PartialListString are not seen by the getter. Assigning null stores
        /// the text "null", and each later read deserializes that back to null.
        /// </summary>
        [Ignore]
        public List<string> PartialList
        {
            get
            {
                if (partialListField == null && !string.IsNullOrEmpty(PartialListString))
                {
                    partialListField = JsonConvert.DeserializeObject<List<string>>(PartialListString);
                }

                return partialListField;
            }
            set
            {
                partialListField = value;
                PartialListString = JsonConvert.SerializeObject(partialListField);
            }
        }

        /// <summary>
        /// Creates a copy with a new ticks-based ID and TrackingID, and sets isClone so that any
        /// later population nulls primary-key values. With asDraft the clone is a draft, and
        /// status, error and retry fields keep their defaults; otherwise they are copied.
        /// </summary>
        internal async Task<PendingSubmissionDO> Clone(bool asDraft)
        {
            var clonedSubmissionDO = new PendingSubmissionDO();
            var createdDate = DateTime.Now;
            string loginId = LoginID;

            clonedSubmissionDO.isClone = true;
            clonedSubmissionDO.ID = createdDate.Ticks;
            clonedSubmissionDO.AppID = this.AppID;
            clonedSubmissionDO.EntityName = this.EntityName;
            clonedSubmissionDO.EntityInstanceID = this.EntityInstanceID;
            clonedSubmissionDO.EntityID = this.EntityID;
            clonedSubmissionDO.PageID = this.PageID;
            clonedSubmissionDO.PageVersion = this.PageVersion;
            clonedSubmissionDO.PageTitle = this.PageTitle;
            clonedSubmissionDO.ConnectorID = this.ConnectorID;
            clonedSubmissionDO.CreatedOn = createdDate;
            clonedSubmissionDO.UpdatedOn = createdDate;
            clonedSubmissionDO.LoginID = loginId;
            clonedSubmissionDO.ServiceID = this.ServiceID;
            clonedSubmissionDO.TriggerID = this.TriggerID;
            clonedSubmissionDO.ActionID = this.ActionID;
            clonedSubmissionDO.PageControlID = this.PageControlID;
            clonedSubmissionDO.DataType = this.DataType;
            clonedSubmissionDO.PartialSubmission = this.PartialSubmission;
            clonedSubmissionDO.PartialList = this.PartialList;
            clonedSubmissionDO.hasFile = this.hasFile;
            clonedSubmissionDO.hasData = this.hasData;
            if (asDraft)
                clonedSubmissionDO.Draft = true;
            else
            {
                clonedSubmissionDO.Draft = this.Draft;
                clonedSubmissionDO.FormRequestToken = this.FormRequestToken;
                clonedSubmissionDO.Submitting = this.Submitting;
                clonedSubmissionDO.SyncedOn = this.SyncedOn;
                clonedSubmissionDO.HasFatalError = this.HasFatalError;
                clonedSubmissionDO.FatalError = this.FatalError;
                clonedSubmissionDO.StackTrace = this.StackTrace;
                clonedSubmissionDO.Synced = this.Synced;
                clonedSubmissionDO.Progress = this.Progress;
                clonedSubmissionDO.FatalRetryCount = this.FatalRetryCount;
                clonedSubmissionDO.NextRetryAfter = this.NextRetryAfter;
            }
            // Ensures this submission's DataDO is loaded before it is shared.
            await this.RebuildData();
            // The clone's DataDO refers to the same Data, DataGuid, FormDataIn, PendingFiles and
            // CompletedFiles instances as this one, so changes through either are seen by both.
            // DataAttributes and entityHashCode are left unset.
            clonedSubmissionDO.DataDO = new PendingSubmissionDataDO()
            {
                ID = clonedSubmissionDO.ID,
                AppID = clonedSubmissionDO.AppID,
                isDraft = clonedSubmissionDO.Draft,
                Data = this.DataDO.Data,
                DataGuid = this.DataDO.DataGuid,
                FormDataIn = this.DataDO.FormDataIn,
                PendingFiles = this.DataDO.PendingFiles,
                CompletedFiles = this.DataDO.CompletedFiles
            };
            return clonedSubmissionDO;
        }
    }
}
