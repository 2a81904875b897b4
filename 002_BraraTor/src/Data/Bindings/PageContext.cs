/*
 * Per-page binding context that holds the page's controls, actions, submission, trigger statuses
 * and three local scopes: In, Out and Var. Many properties read and write straight through to a
 * shared DataContext passed to the constructor. For a fixed list of property names, that context's
 * PropertyChanged events are raised again from this page. Expression lookups by key reach only the
 * Var dictionary. Dispose removes the event handler and empties and releases the page's
 * collections, so the page must not be used after it.
 */
using Miracle.Expressions;
using BraraTor.BL;
using BraraTor.Data.DO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace BraraTor.Data.Bindings {

    public class PageContext : MiracleBindingContext, IDisposable {

        private BraraTorDevice device;

        /// <summary>
        /// Signature of the ControlPropertyChanged event, which OnControlPropertyChanged raises.
        /// </summary>
        public delegate void ControlPropertyChangedEvent(ControlDO controlDO, View control, string propertyName);

        /// <summary>
        /// Stays null when the parameterless constructor is used. The forwarding properties
        /// dereference it without a check, so they need the constructor that takes a DataContext.
        /// </summary>
        protected DataContext global = null;

        private ImageSource defaultProfilePicture;

        private ImageSource appIcon;

        private TriggerStatusList triggerStatus;

        private bool pageModified;

        public event ControlPropertyChangedEvent ControlPropertyChanged;

        public virtual int AppID { get; set; }

        public virtual Page UIPage { get; set; }

        public virtual PageDO PageDO { get; set; }

        public virtual Dictionary<string, ControlDO> ControlDOs { get; set; }

        public virtual Dictionary<string, View> Controls { get; set; }

        public virtual Dictionary<string, List<View>> RepeatedControls { get; set; }

        public virtual Dictionary<int, List<ActionDO>> Actions { get; set; }

        public virtual PendingSubmissionDO SubmissionDO { get; set; }

        public virtual bool IsModal { get; set; }

        public virtual bool ReadOnly { get; set; }

        public virtual bool IsControlAssociatedWithEntity { get; set; }



        public virtual DataContext Global {
            get { return this.global; }
        }

        public virtual BraraTorDevice Device {
            get { return this.device; }
        }

        /// <summary>
        /// Setters that raise PropertyChanged compare references and notify only on an actual
        /// change, so assigning the same object twice raises nothing.
        /// </summary>
        public virtual ImageSource DefaultProfilePicture {
            get { return this.defaultProfilePicture; }
            set {
                if (this.defaultProfilePicture != value) {
                    this.defaultProfilePicture = value;
                    this.RaisePropertyChanged(this, new PropertyChangedEventArgs("DefaultProfilePicture"));
                }
            }
        }

        public virtual ImageSource AppIcon {
            get { return this.appIcon; }
            set {
                if (this.appIcon != value) {
                    this.appIcon = value;                   
                    this.RaisePropertyChanged(this, new PropertyChangedEventArgs("AppIcon"));
                }
            }
        }

        public virtual TriggerStatusList TriggerStatus {
            get { return this.triggerStatus; }
            set {
                if (this.triggerStatus != value) {
                    this.triggerStatus = value;
                    this.RaisePropertyChanged(this, new PropertyChangedEventArgs("TriggerStatus"));
                }
            }
        }

        /// <summary>
        /// These scopes belong to this page and are not shared through global. Var starts as an
        /// empty dictionary.
        /// </summary>
        private SubContext inContext = new SubContext("In");
        private SubContext outContext = new SubContext("Out");
        private DictionaryContext<object> var = new DictionaryContext<object>(new Dictionary<string, object>());
   


        public PageContext() {
            this.device = BraraTorDevice.GetInstance();
            this.triggerStatus = new TriggerStatusList();
        }

        /// <summary>
        /// Subscribing makes global's event hold a reference to this page until Dispose removes the
        /// handler.
        /// </summary>
        public PageContext(DataContext global) : this() {

            this.global = global;
            if (global != null) {
                global.PropertyChanged += global_PropertyChanged;
            }
        }


        public virtual SubContext In {
            get { return this.inContext; }
          
        }

        public virtual SubContext Out {
            get { return this.outContext; }
           
        }


        public virtual DictionaryContext<object> Var {
            get { return this.var; }
          
        }


        /// <summary>
        /// These properties store nothing locally. Their setters raise no event here, so change
        /// notifications for them reach page bindings only through global_PropertyChanged.
        /// </summary>
        public virtual DictionaryContext<ObservableCollection<EntityContext>> Entity {
            get { return this.global.Entity; }
            set { this.global.Entity = value; }
        }

        public virtual object Login {
            get { return this.global.Login; }
            set { this.global.Login = value; }
        }

        public virtual bool HasNewNotifications {
            get { return this.global.HasNewNotifications; }
            set { this.global.HasNewNotifications = value; }
        }

        public virtual ObservableCollection<AppNotificationInstanceDO> NewNotifications {
            get { return this.global.NewNotifications; }
            set { this.global.NewNotifications = value; }
        }

        public virtual ObservableCollection<AppNotificationInstanceDO> Notifications {
            get { return this.global.Notifications; }
            set { this.global.Notifications = value; }
        }

        public virtual bool HasPendingSubmissions {
            get { return this.global.HasPendingSubmissions; }
            set { this.global.HasPendingSubmissions = value; }
        }

        public virtual Dictionary<string, ObservableCollection<PendingSubmissionDO>> PendingSubmissions {
            get { return this.global.PendingSubmissions; }
            set { this.global.PendingSubmissions = value; }
        }

        public virtual DictionaryContext<AppSettingDataDO> AppSettingsData {
            get { return this.global.AppSettingsData; }
            set { this.global.AppSettingsData = value; }
        }

        public virtual AppMetaDataDO AppData {
            get { return this.global.AppData; }
            set { this.global.AppData = value; }
        }

        public virtual DictionaryContext<object> Settings {
            get { return this.global.Settings; }
            set { this.global.Settings = value; }
        }

        public virtual bool HasDraftSubmissions {
            get { return this.global.HasDraftSubmissions; }
            set { this.global.HasDraftSubmissions = value; }
        }

        public virtual ObservableCollection<PendingSubmissionDO> DraftSubmissions {
            get { return this.global.DraftSubmissions; }
            set { this.global.DraftSubmissions = value; }
        }

        public virtual bool PageModified {
            get { return pageModified; }
            set {
                if (pageModified != value) {
                    pageModified = value;
                    RaisePropertyChanged(this, new PropertyChangedEventArgs("PageModified"));
                }
            }
        }


        /// <summary>
        /// Merges the argument into the existing In object instead of replacing it, so bindings
        /// that hold In keep the same instance. Keys in In that the argument lacks are kept,
        /// because CopyFrom only adds and overwrites.
        /// </summary>
        public virtual void SetIn(SubContext context) {
            // Only modifications will be performed in In Context
            this.In.CopyFrom(context);
            // Therefore raise 'In' event but not underlying conceptual "SelectedItem" or any key event
            RaisePropertyChanged(this, new PropertyChangedEventArgs("In"));
        }

        // Reflect DataContext changes

        private void global_PropertyChanged(object sender, PropertyChangedEventArgs e) {

            // Matching is by prefix, so a name such as "EntityData" also passes, while changes to
            // AppData and Settings are not forwarded. The same event args are raised again with
            // this page as the sender.
            if (e.PropertyName.StartsWith("Entity") ||
                e.PropertyName.StartsWith("Login") ||
                e.PropertyName.StartsWith("Notifications") ||
                e.PropertyName.StartsWith("HasNewNotifications") ||
                e.PropertyName.StartsWith("NewNotifications") ||
                e.PropertyName.StartsWith("HasPendingSubmissions") ||
                e.PropertyName.StartsWith("PendingSubmissions") ||
                e.PropertyName.StartsWith("AppSettingsData") ||
                e.PropertyName.StartsWith("HasDraftSubmissions") ||
                e.PropertyName.StartsWith("DraftSubmissions")
            ) {
                RaisePropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Lists only Var's keys; In, Out and the forwarded properties are reached as properties,
        /// not keys.
        /// </summary>
        protected override IEnumerable<string> GetKeys() {
           
            return Var.Keys;
        }

        /// <summary>
        /// Resolves the key/indexer; resolved is set to false if it is not found.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="resolved"></param>
        /// <returns></returns>
        protected override object ResolveIndexer(string key, out bool resolved, object setValue = null, bool doSet = false) {
            /*
             * The idea of this ResolveIndexer? can return
             * null but resolved as true
             * and the calling expression will not evaluate this context as false
             * 
             */  

            if (setValue != null || doSet) {
                // A write happens when a non-null value is given or doSet is true, so storing null
                // requires doSet. Control then falls through to the lookup below, which returns
                // the stored value.
                resolved = true;
                Var[key] = setValue;
            }

            if (Var.ContainsKey(key)) {
                resolved = true;
                return Var[key];
            }
            // An unknown key gives null with resolved false. A key that holds null gives null with
            // resolved true, so callers can tell the two apart.
            resolved = false;

            return null;
        }



        /// <summary>
        /// Unsubscribes first so global no longer calls into this page. Collections are cleared
        /// before their fields are nulled, so any other holder of the same dictionaries sees them
        /// empty. Afterwards In, Out and Var return null, and the control methods would dereference
        /// null dictionaries.
        /// </summary>
        public virtual void Dispose() {
            if (global != null) {
                global.PropertyChanged -= global_PropertyChanged;

            }

            device = null;
            defaultProfilePicture = null;

            if (triggerStatus != null) {
                triggerStatus.Clear();
            }
           
            triggerStatus = null;            

            if (inContext != null) {
                inContext.Dispose();
            }
            inContext = null;

            if (outContext != null) {
                outContext.Dispose();
            }
            outContext = null;

            if (var != null) {
                var.Clear();
            }
                
            var = null;

            PageDO = null;
            if (ControlDOs != null) {
                ControlDOs.Clear();
            }
            ControlDOs = null;

            if (Controls != null) {
                Controls.Clear();
            }
            Controls = null;

            if (RepeatedControls != null) {
                RepeatedControls.Clear();
            }
            RepeatedControls = null;


            if (Actions != null) {
                Actions.Clear();
            }
            Actions = null;

            SubmissionDO = null;            
        }

        /// <summary>
        /// Overwrites any earlier entry with the same identifier. Controls and ControlDOs are never
        /// created by this class, so they must be assigned before the first call.
        /// </summary>
        public virtual void AddControl(string _identifier, View _view, ControlDO _controlDO) {           
            Controls[_identifier] = _view;
            ControlDOs[_identifier] = _controlDO;
        }

        /// <summary>
        /// Keeps a list of views per identifier, creating it on first use. Adding the same view
        /// twice stores it twice.
        /// </summary>
        public virtual void AddRepeatedControl(string _identifier, View _view, ControlDO _controlDO) {
            
            if (RepeatedControls.ContainsKey(_identifier)) {
                RepeatedControls[_identifier].Add(_view);
            }
            else {
                List<View> views = new List<View>();
                views.Add(_view);                
                RepeatedControls.Add(_identifier, views);
            }
        }

        /// <summary>
        /// Removes by identifier only; _view and _controlDO are ignored, and an absent identifier
        /// leaves both dictionaries unchanged.
        /// </summary>
        public virtual void RemoveControl(string _identifier, View _view, ControlDO _controlDO) {
        
            Controls.Remove(_identifier);                 
            ControlDOs.Remove(_identifier);           
        }

        /// <summary>
        /// Removes one occurrence of the view and drops the identifier once its list is empty, so
        /// the dictionary keeps only identifiers that still have views. A null RepeatedControls is
        /// tolerated here.
        /// </summary>
        public virtual void RemoveRepeatedControl(string _identifier, View _view, ControlDO _controlDO) {
            if (RepeatedControls != null) {
                if (RepeatedControls.ContainsKey(_identifier)) {

                    RepeatedControls[_identifier].Remove(_view);

                    if (RepeatedControls[_identifier].Count == 0) {
                        RepeatedControls.Remove(_identifier);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public virtual void OnControlPropertyChanged(ControlDO controlDO, View control, string propertyName) {
            if (ControlPropertyChanged != null) {
                ControlPropertyChanged(controlDO, control, propertyName);
            }
        }

        /// <summary>
        /// A dictionary scope with an extra SelectedItem that notifies on change. The name is only
        /// passed on by Clone.
        /// </summary>
        public class SubContext :  DictionaryContext<object>, IDisposable {
            private string name;
            private object selectedItem;

            public SubContext(string name) {
                this.name = name;
            }

            public object SelectedItem {
                get { return this.selectedItem; }
                set {
                    if (this.selectedItem != value) {
                        this.selectedItem = value;
                        RaisePropertyChanged(this, new PropertyChangedEventArgs("SelectedItem"));
                    }
                }
            }

            /// <summary>
            /// A null argument is ignored. SelectedItem is set through its setter, so it raises its
            /// own notification when it changes.
            /// </summary>
            public void CopyFrom (SubContext subContext ) {
                if (subContext != null) {
                    SelectedItem = subContext.SelectedItem;
                    foreach(string key in subContext.Keys) {
                        this[key] = subContext[key];
                    }
                }
            }

            /// <summary>
            /// Creates a new dictionary with the same values, so reference-type values are shared
            /// between the original and the clone.
            /// </summary>
            public SubContext Clone() {
                SubContext subContext = new SubContext(this.name);
                subContext.SelectedItem = SelectedItem;

                foreach (string key in base.Keys) {
                    subContext[key] = this[key];
                }

                return subContext;
            }

            /// <summary>
            /// Clears SelectedItem without raising a notification, then empties the entries.
            /// </summary>
            public void Dispose() {
                selectedItem = null;
                Clear();
            }

        }
    }
}
