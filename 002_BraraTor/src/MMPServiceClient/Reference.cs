namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MasterDetailPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class MasterDetailPage : BraraTor.MMPServiceClient.AppPage {
        
        private BraraTor.MMPServiceClient.Page detailPageField;
        
        private bool isGestureEnabledField;
        
        private BraraTor.MMPServiceClient.Page masterPageField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Page detailPage {
            get {
                return this.detailPageField;
            }
            set {
                if ((object.ReferenceEquals(this.detailPageField, value) != true)) {
                    this.detailPageField = value;
                    this.RaisePropertyChanged("detailPage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool isGestureEnabled {
            get {
                return this.isGestureEnabledField;
            }
            set {
                if ((this.isGestureEnabledField.Equals(value) != true)) {
                    this.isGestureEnabledField = value;
                    this.RaisePropertyChanged("isGestureEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Page masterPage {
            get {
                return this.masterPageField;
            }
            set {
                if ((object.ReferenceEquals(this.masterPageField, value) != true)) {
                    this.masterPageField = value;
                    this.RaisePropertyChanged("masterPage");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Page", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Page : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Action> actionsField;
        
        private bool activeField;
        
        private bool allowCloneField;
        
        private int appIDField;
        
        private int appPageIDField;
        
        private string backgroundColorField;
        
        private string backgroundImageField;
        
        private bool confirmOnCloseField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.PageConnector> connectorsField;
        
        private int opacityField;
        
        private int pageIDField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.PageLayout> pageLayoutsField;
        
        private string pageNameField;
        
        private int pageOrderField;
        
        private string pageTitleField;
        
        private string pageTypeField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Permission> permissionsField;
        
        private bool preLoadField;
        
        private bool showLoaderField;

        private bool autoSaveInDraftField;

        private bool showSaveDraftButtonField;

        private System.DateTime timeStampField;
        
        private int versionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Action> actions {
            get {
                return this.actionsField;
            }
            set {
                if ((object.ReferenceEquals(this.actionsField, value) != true)) {
                    this.actionsField = value;
                    this.RaisePropertyChanged("actions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                if ((this.activeField.Equals(value) != true)) {
                    this.activeField = value;
                    this.RaisePropertyChanged("active");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowClone {
            get {
                return this.allowCloneField;
            }
            set {
                if ((this.allowCloneField.Equals(value) != true)) {
                    this.allowCloneField = value;
                    this.RaisePropertyChanged("allowClone");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int appID {
            get {
                return this.appIDField;
            }
            set {
                if ((this.appIDField.Equals(value) != true)) {
                    this.appIDField = value;
                    this.RaisePropertyChanged("appID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int appPageID {
            get {
                return this.appPageIDField;
            }
            set {
                if ((this.appPageIDField.Equals(value) != true)) {
                    this.appPageIDField = value;
                    this.RaisePropertyChanged("appPageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.backgroundColorField, value) != true)) {
                    this.backgroundColorField = value;
                    this.RaisePropertyChanged("backgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backgroundImage {
            get {
                return this.backgroundImageField;
            }
            set {
                if ((object.ReferenceEquals(this.backgroundImageField, value) != true)) {
                    this.backgroundImageField = value;
                    this.RaisePropertyChanged("backgroundImage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool confirmOnClose {
            get {
                return this.confirmOnCloseField;
            }
            set {
                if ((this.confirmOnCloseField.Equals(value) != true)) {
                    this.confirmOnCloseField = value;
                    this.RaisePropertyChanged("confirmOnClose");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.PageConnector> connectors {
            get {
                return this.connectorsField;
            }
            set {
                if ((object.ReferenceEquals(this.connectorsField, value) != true)) {
                    this.connectorsField = value;
                    this.RaisePropertyChanged("connectors");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int opacity {
            get {
                return this.opacityField;
            }
            set {
                if ((this.opacityField.Equals(value) != true)) {
                    this.opacityField = value;
                    this.RaisePropertyChanged("opacity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageID {
            get {
                return this.pageIDField;
            }
            set {
                if ((this.pageIDField.Equals(value) != true)) {
                    this.pageIDField = value;
                    this.RaisePropertyChanged("pageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.PageLayout> pageLayouts {
            get {
                return this.pageLayoutsField;
            }
            set {
                if ((object.ReferenceEquals(this.pageLayoutsField, value) != true)) {
                    this.pageLayoutsField = value;
                    this.RaisePropertyChanged("pageLayouts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pageName {
            get {
                return this.pageNameField;
            }
            set {
                if ((object.ReferenceEquals(this.pageNameField, value) != true)) {
                    this.pageNameField = value;
                    this.RaisePropertyChanged("pageName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageOrder {
            get {
                return this.pageOrderField;
            }
            set {
                if ((this.pageOrderField.Equals(value) != true)) {
                    this.pageOrderField = value;
                    this.RaisePropertyChanged("pageOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pageTitle {
            get {
                return this.pageTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.pageTitleField, value) != true)) {
                    this.pageTitleField = value;
                    this.RaisePropertyChanged("pageTitle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pageType {
            get {
                return this.pageTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.pageTypeField, value) != true)) {
                    this.pageTypeField = value;
                    this.RaisePropertyChanged("pageType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Permission> permissions {
            get {
                return this.permissionsField;
            }
            set {
                if ((object.ReferenceEquals(this.permissionsField, value) != true)) {
                    this.permissionsField = value;
                    this.RaisePropertyChanged("permissions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool preLoad {
            get {
                return this.preLoadField;
            }
            set {
                if ((this.preLoadField.Equals(value) != true)) {
                    this.preLoadField = value;
                    this.RaisePropertyChanged("preLoad");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showLoader {
            get {
                return this.showLoaderField;
            }
            set {
                if ((this.showLoaderField.Equals(value) != true)) {
                    this.showLoaderField = value;
                    this.RaisePropertyChanged("showLoader");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool autoSaveInDraft {
            get {
                return this.autoSaveInDraftField;
            }
            set {
                if ((this.autoSaveInDraftField.Equals(value) != true)) {
                    this.autoSaveInDraftField = value;
                    this.RaisePropertyChanged("autoSaveInDraft");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showSaveDraftButton {
            get {
                return this.showSaveDraftButtonField;
            }
            set {
                if ((this.showSaveDraftButtonField.Equals(value) != true)) {
                    this.showSaveDraftButtonField = value;
                    this.RaisePropertyChanged("showSaveDraftButton");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime timeStamp {
            get {
                return this.timeStampField;
            }
            set {
                if ((this.timeStampField.Equals(value) != true)) {
                    this.timeStampField = value;
                    this.RaisePropertyChanged("timeStamp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int version {
            get {
                return this.versionField;
            }
            set {
                if ((this.versionField.Equals(value) != true)) {
                    this.versionField = value;
                    this.RaisePropertyChanged("version");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Action", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Action : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int actionIDField;
        
        private string actionNameField;
        
        private string actionTypeField;
        
        private int appIDField;
        
        private int pageIDField;
        
        private int page_controlIDField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Trigger> triggersField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int actionID {
            get {
                return this.actionIDField;
            }
            set {
                if ((this.actionIDField.Equals(value) != true)) {
                    this.actionIDField = value;
                    this.RaisePropertyChanged("actionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string actionName {
            get {
                return this.actionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.actionNameField, value) != true)) {
                    this.actionNameField = value;
                    this.RaisePropertyChanged("actionName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string actionType {
            get {
                return this.actionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.actionTypeField, value) != true)) {
                    this.actionTypeField = value;
                    this.RaisePropertyChanged("actionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int appID {
            get {
                return this.appIDField;
            }
            set {
                if ((this.appIDField.Equals(value) != true)) {
                    this.appIDField = value;
                    this.RaisePropertyChanged("appID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageID {
            get {
                return this.pageIDField;
            }
            set {
                if ((this.pageIDField.Equals(value) != true)) {
                    this.pageIDField = value;
                    this.RaisePropertyChanged("pageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int page_controlID {
            get {
                return this.page_controlIDField;
            }
            set {
                if ((this.page_controlIDField.Equals(value) != true)) {
                    this.page_controlIDField = value;
                    this.RaisePropertyChanged("page_controlID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Trigger> triggers {
            get {
                return this.triggersField;
            }
            set {
                if ((object.ReferenceEquals(this.triggersField, value) != true)) {
                    this.triggersField = value;
                    this.RaisePropertyChanged("triggers");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PageConnector", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class PageConnector : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int connectorIDField;
        
        private int pageIDField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int connectorID {
            get {
                return this.connectorIDField;
            }
            set {
                if ((this.connectorIDField.Equals(value) != true)) {
                    this.connectorIDField = value;
                    this.RaisePropertyChanged("connectorID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageID {
            get {
                return this.pageIDField;
            }
            set {
                if ((this.pageIDField.Equals(value) != true)) {
                    this.pageIDField = value;
                    this.RaisePropertyChanged("pageID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PageLayout", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class PageLayout : BraraTor.MMPServiceClient.Control {
        
        private string layoutField;
        
        private BraraTor.MMPServiceClient.LayoutOrientation orientationField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Control> pageControlsField;
        
        private int spacingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string layout {
            get {
                return this.layoutField;
            }
            set {
                if ((object.ReferenceEquals(this.layoutField, value) != true)) {
                    this.layoutField = value;
                    this.RaisePropertyChanged("layout");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LayoutOrientation orientation {
            get {
                return this.orientationField;
            }
            set {
                if ((this.orientationField.Equals(value) != true)) {
                    this.orientationField = value;
                    this.RaisePropertyChanged("orientation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Control> pageControls {
            get {
                return this.pageControlsField;
            }
            set {
                if ((object.ReferenceEquals(this.pageControlsField, value) != true)) {
                    this.pageControlsField = value;
                    this.RaisePropertyChanged("pageControls");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int spacing {
            get {
                return this.spacingField;
            }
            set {
                if ((this.spacingField.Equals(value) != true)) {
                    this.spacingField = value;
                    this.RaisePropertyChanged("spacing");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Trigger", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Trigger : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private int control_actionIDField;
        
        private BraraTor.MMPServiceClient.TriggerExecutionState executionStateField;
        
        private int pageIDField;
        
        private int parentTriggerIDField;
        
        private int targetPageField;
        
        private BraraTor.MMPServiceClient.TriggerDomain triggerDomainField;
        
        private string triggerNameField;
        
        private int triggerOrderField;
        
        private BraraTor.MMPServiceClient.TriggerType triggerTypeField;
        
        private BraraTor.MMPServiceClient.TriggerValue triggerValueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int appID {
            get {
                return this.appIDField;
            }
            set {
                if ((this.appIDField.Equals(value) != true)) {
                    this.appIDField = value;
                    this.RaisePropertyChanged("appID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int control_actionID {
            get {
                return this.control_actionIDField;
            }
            set {
                if ((this.control_actionIDField.Equals(value) != true)) {
                    this.control_actionIDField = value;
                    this.RaisePropertyChanged("control_actionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TriggerExecutionState executionState {
            get {
                return this.executionStateField;
            }
            set {
                if ((this.executionStateField.Equals(value) != true)) {
                    this.executionStateField = value;
                    this.RaisePropertyChanged("executionState");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageID {
            get {
                return this.pageIDField;
            }
            set {
                if ((this.pageIDField.Equals(value) != true)) {
                    this.pageIDField = value;
                    this.RaisePropertyChanged("pageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int parentTriggerID {
            get {
                return this.parentTriggerIDField;
            }
            set {
                if ((this.parentTriggerIDField.Equals(value) != true)) {
                    this.parentTriggerIDField = value;
                    this.RaisePropertyChanged("parentTriggerID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int targetPage {
            get {
                return this.targetPageField;
            }
            set {
                if ((this.targetPageField.Equals(value) != true)) {
                    this.targetPageField = value;
                    this.RaisePropertyChanged("targetPage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TriggerDomain triggerDomain {
            get {
                return this.triggerDomainField;
            }
            set {
                if ((this.triggerDomainField.Equals(value) != true)) {
                    this.triggerDomainField = value;
                    this.RaisePropertyChanged("triggerDomain");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string triggerName {
            get {
                return this.triggerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.triggerNameField, value) != true)) {
                    this.triggerNameField = value;
                    this.RaisePropertyChanged("triggerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int triggerOrder {
            get {
                return this.triggerOrderField;
            }
            set {
                if ((this.triggerOrderField.Equals(value) != true)) {
                    this.triggerOrderField = value;
                    this.RaisePropertyChanged("triggerOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TriggerType triggerType {
            get {
                return this.triggerTypeField;
            }
            set {
                if ((this.triggerTypeField.Equals(value) != true)) {
                    this.triggerTypeField = value;
                    this.RaisePropertyChanged("triggerType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TriggerValue triggerValue {
            get {
                return this.triggerValueField;
            }
            set {
                if ((object.ReferenceEquals(this.triggerValueField, value) != true)) {
                    this.triggerValueField = value;
                    this.RaisePropertyChanged("triggerValue");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TriggerValue", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class TriggerValue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int connectorIDField;
        
        private BraraTor.MMPServiceClient.TriggerData dataField;
        
        private string entityNameField;
        
        private bool isTransactionalField;
        
        private string methodField;
        
        private int pageIDField;
        
        private int secondaryServiceIDField;
        
        private int serviceIDField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int connectorID {
            get {
                return this.connectorIDField;
            }
            set {
                if ((this.connectorIDField.Equals(value) != true)) {
                    this.connectorIDField = value;
                    this.RaisePropertyChanged("connectorID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TriggerData data {
            get {
                return this.dataField;
            }
            set {
                if ((object.ReferenceEquals(this.dataField, value) != true)) {
                    this.dataField = value;
                    this.RaisePropertyChanged("data");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string entityName {
            get {
                return this.entityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.entityNameField, value) != true)) {
                    this.entityNameField = value;
                    this.RaisePropertyChanged("entityName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool isTransactional {
            get {
                return this.isTransactionalField;
            }
            set {
                if ((this.isTransactionalField.Equals(value) != true)) {
                    this.isTransactionalField = value;
                    this.RaisePropertyChanged("isTransactional");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string method {
            get {
                return this.methodField;
            }
            set {
                if ((object.ReferenceEquals(this.methodField, value) != true)) {
                    this.methodField = value;
                    this.RaisePropertyChanged("method");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int pageID {
            get {
                return this.pageIDField;
            }
            set {
                if ((this.pageIDField.Equals(value) != true)) {
                    this.pageIDField = value;
                    this.RaisePropertyChanged("pageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int secondaryServiceID {
            get {
                return this.secondaryServiceIDField;
            }
            set {
                if ((this.secondaryServiceIDField.Equals(value) != true)) {
                    this.secondaryServiceIDField = value;
                    this.RaisePropertyChanged("secondaryServiceID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int serviceID {
            get {
                return this.serviceIDField;
            }
            set {
                if ((this.serviceIDField.Equals(value) != true)) {
                    this.serviceIDField = value;
                    this.RaisePropertyChanged("serviceID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TriggerData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class TriggerData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.Dictionary<BraraTor.MMPServiceClient.ConnectorField, BraraTor.MMPServiceClient.PageField> connectorMappingField;
        
        private BraraTor.MMPServiceClient.ControlData controlDataField;
        
        private string dataField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<BraraTor.MMPServiceClient.ConnectorField, BraraTor.MMPServiceClient.PageField> connectorMapping {
            get {
                return this.connectorMappingField;
            }
            set {
                if ((object.ReferenceEquals(this.connectorMappingField, value) != true)) {
                    this.connectorMappingField = value;
                    this.RaisePropertyChanged("connectorMapping");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.ControlData controlData {
            get {
                return this.controlDataField;
            }
            set {
                if ((object.ReferenceEquals(this.controlDataField, value) != true)) {
                    this.controlDataField = value;
                    this.RaisePropertyChanged("controlData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string data {
            get {
                return this.dataField;
            }
            set {
                if ((object.ReferenceEquals(this.dataField, value) != true)) {
                    this.dataField = value;
                    this.RaisePropertyChanged("data");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "AssetFileInfo", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public class AssetFileInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string assetFileField;
        
        private byte[] fileBytesField;
        
        private long lengthField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string assetFile {
            get {
                return this.assetFileField;
            }
            set {
                if ((object.ReferenceEquals(this.assetFileField, value) != true)) {
                    this.assetFileField = value;
                    this.RaisePropertyChanged("assetFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] fileBytes {
            get {
                return this.fileBytesField;
            }
            set {
                if ((object.ReferenceEquals(this.fileBytesField, value) != true)) {
                    this.fileBytesField = value;
                    this.RaisePropertyChanged("fileBytes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long length {
            get {
                return this.lengthField;
            }
            set {
                if ((this.lengthField.Equals(value) != true)) {
                    this.lengthField = value;
                    this.RaisePropertyChanged("length");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmitRequestResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public class SubmitRequestResult : BraraTor.MMPServiceClient.BaseResult {
        
        private System.DateTime expiresOnField;
        
        private string requestTokenField;
        
        private BraraTor.MMPServiceClient.SubmitRequestStatus statusField;
        
        private string statusDetailField;
        
        private BraraTor.MMPServiceClient.SubmitEntityResult submitEntityResultField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime expiresOn {
            get {
                return this.expiresOnField;
            }
            set {
                if ((this.expiresOnField.Equals(value) != true)) {
                    this.expiresOnField = value;
                    this.RaisePropertyChanged("expiresOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string requestToken {
            get {
                return this.requestTokenField;
            }
            set {
                if ((object.ReferenceEquals(this.requestTokenField, value) != true)) {
                    this.requestTokenField = value;
                    this.RaisePropertyChanged("requestToken");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.SubmitRequestStatus status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string statusDetail {
            get {
                return this.statusDetailField;
            }
            set {
                if ((object.ReferenceEquals(this.statusDetailField, value) != true)) {
                    this.statusDetailField = value;
                    this.RaisePropertyChanged("statusDetail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.SubmitEntityResult submitEntityResult {
            get {
                return this.submitEntityResultField;
            }
            set {
                if ((object.ReferenceEquals(this.submitEntityResultField, value) != true)) {
                    this.submitEntityResultField = value;
                    this.RaisePropertyChanged("submitEntityResult");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmitEntityResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public class SubmitEntityResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int entityIdField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.EntityResult> entityResultField;
        
        private BraraTor.MMPServiceClient.EntityResult errorResultField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.SubmitEntityResult> subEntitiesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int entityId {
            get {
                return this.entityIdField;
            }
            set {
                if ((this.entityIdField.Equals(value) != true)) {
                    this.entityIdField = value;
                    this.RaisePropertyChanged("entityId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.EntityResult> entityResult {
            get {
                return this.entityResultField;
            }
            set {
                if ((object.ReferenceEquals(this.entityResultField, value) != true)) {
                    this.entityResultField = value;
                    this.RaisePropertyChanged("entityResult");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.EntityResult errorResult {
            get {
                return this.errorResultField;
            }
            set {
                if ((object.ReferenceEquals(this.errorResultField, value) != true)) {
                    this.errorResultField = value;
                    this.RaisePropertyChanged("errorResult");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.SubmitEntityResult> subEntities {
            get {
                return this.subEntitiesField;
            }
            set {
                if ((object.ReferenceEquals(this.subEntitiesField, value) != true)) {
                    this.subEntitiesField = value;
                    this.RaisePropertyChanged("subEntities");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
