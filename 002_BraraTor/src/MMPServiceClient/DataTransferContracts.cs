namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AppCategory", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class AppCategory : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;

        private bool activeField;

        private int appIDField;

        private string categoryNameField;

        private int categoryOrderField;

        private string iconUriField;

        private int landingPageIDField;

        private System.Collections.Generic.List<BraraTor.MMPServiceClient.CategoryPage> pagesField;

        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Permission> permissionsField;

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
        public string categoryName {
            get {
                return this.categoryNameField;
            }
            set {
                if ((object.ReferenceEquals(this.categoryNameField, value) != true)) {
                    this.categoryNameField = value;
                    this.RaisePropertyChanged("categoryName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int categoryOrder {
            get {
                return this.categoryOrderField;
            }
            set {
                if ((this.categoryOrderField.Equals(value) != true)) {
                    this.categoryOrderField = value;
                    this.RaisePropertyChanged("categoryOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string iconUri {
            get {
                return this.iconUriField;
            }
            set {
                if ((object.ReferenceEquals(this.iconUriField, value) != true)) {
                    this.iconUriField = value;
                    this.RaisePropertyChanged("iconUri");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int landingPageID {
            get {
                return this.landingPageIDField;
            }
            set {
                if ((this.landingPageIDField.Equals(value) != true)) {
                    this.landingPageIDField = value;
                    this.RaisePropertyChanged("landingPageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.CategoryPage> pages {
            get {
                return this.pagesField;
            }
            set {
                if ((object.ReferenceEquals(this.pagesField, value) != true)) {
                    this.pagesField = value;
                    this.RaisePropertyChanged("pages");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Entity", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Entity : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int appIDField;
        
        private string displayNameField;
        
        private bool enableCreatedByField;
        
        private bool enableCreatedOnField;
        
        private bool enableModifiedByField;
        
        private bool enableModifiedOnField;
        
        private bool enableVersionField;
        
        private string entityForeignKeyFieldField;
        
        private int entityIDField;
        
        private string entityNameField;
        
        private string entityWhereClauseField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.EntityField> fieldsField;
        
        private System.Collections.Generic.Dictionary<string, string> getServiceParamsField;
        
        private int parentEntityIDField;
        
        private string parentRefFieldField;
        
        private bool requiresLoginField;
        
        private System.Collections.Generic.Dictionary<string, string> submitDataParamsField;
        
        private bool syncAtLoginField;
        
        private System.TimeSpan syncFrequencyField;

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
        public string displayName {
            get {
                return this.displayNameField;
            }
            set {
                if ((object.ReferenceEquals(this.displayNameField, value) != true)) {
                    this.displayNameField = value;
                    this.RaisePropertyChanged("displayName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableCreatedBy {
            get {
                return this.enableCreatedByField;
            }
            set {
                if ((this.enableCreatedByField.Equals(value) != true)) {
                    this.enableCreatedByField = value;
                    this.RaisePropertyChanged("enableCreatedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableCreatedOn {
            get {
                return this.enableCreatedOnField;
            }
            set {
                if ((this.enableCreatedOnField.Equals(value) != true)) {
                    this.enableCreatedOnField = value;
                    this.RaisePropertyChanged("enableCreatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableModifiedBy {
            get {
                return this.enableModifiedByField;
            }
            set {
                if ((this.enableModifiedByField.Equals(value) != true)) {
                    this.enableModifiedByField = value;
                    this.RaisePropertyChanged("enableModifiedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableModifiedOn {
            get {
                return this.enableModifiedOnField;
            }
            set {
                if ((this.enableModifiedOnField.Equals(value) != true)) {
                    this.enableModifiedOnField = value;
                    this.RaisePropertyChanged("enableModifiedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableVersion {
            get {
                return this.enableVersionField;
            }
            set {
                if ((this.enableVersionField.Equals(value) != true)) {
                    this.enableVersionField = value;
                    this.RaisePropertyChanged("enableVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string entityForeignKeyField {
            get {
                return this.entityForeignKeyFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.entityForeignKeyFieldField, value) != true)) {
                    this.entityForeignKeyFieldField = value;
                    this.RaisePropertyChanged("entityForeignKeyField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int entityID {
            get {
                return this.entityIDField;
            }
            set {
                if ((this.entityIDField.Equals(value) != true)) {
                    this.entityIDField = value;
                    this.RaisePropertyChanged("entityID");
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
        public string entityWhereClause {
            get {
                return this.entityWhereClauseField;
            }
            set {
                if ((object.ReferenceEquals(this.entityWhereClauseField, value) != true)) {
                    this.entityWhereClauseField = value;
                    this.RaisePropertyChanged("entityWhereClause");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.EntityField> fields {
            get {
                return this.fieldsField;
            }
            set {
                if ((object.ReferenceEquals(this.fieldsField, value) != true)) {
                    this.fieldsField = value;
                    this.RaisePropertyChanged("fields");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> getServiceParams {
            get {
                return this.getServiceParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.getServiceParamsField, value) != true)) {
                    this.getServiceParamsField = value;
                    this.RaisePropertyChanged("getServiceParams");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int parentEntityID {
            get {
                return this.parentEntityIDField;
            }
            set {
                if ((this.parentEntityIDField.Equals(value) != true)) {
                    this.parentEntityIDField = value;
                    this.RaisePropertyChanged("parentEntityID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string parentRefField {
            get {
                return this.parentRefFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.parentRefFieldField, value) != true)) {
                    this.parentRefFieldField = value;
                    this.RaisePropertyChanged("parentRefField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool requiresLogin {
            get {
                return this.requiresLoginField;
            }
            set {
                if ((this.requiresLoginField.Equals(value) != true)) {
                    this.requiresLoginField = value;
                    this.RaisePropertyChanged("requiresLogin");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> submitDataParams {
            get {
                return this.submitDataParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.submitDataParamsField, value) != true)) {
                    this.submitDataParamsField = value;
                    this.RaisePropertyChanged("submitDataParams");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool syncAtLogin {
            get {
                return this.syncAtLoginField;
            }
            set {
                if ((this.syncAtLoginField.Equals(value) != true)) {
                    this.syncAtLoginField = value;
                    this.RaisePropertyChanged("syncAtLogin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan syncFrequency {
            get {
                return this.syncFrequencyField;
            }
            set {
                if ((this.syncFrequencyField.Equals(value) != true)) {
                    this.syncFrequencyField = value;
                    this.RaisePropertyChanged("syncFrequency");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AppPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.ContentPage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.NavigationPage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.TabbedPage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CarouselPage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.MasterDetailPage))]
    public class AppPage : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int appIDField;
        
        private int appPageIDField;
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AppSetting", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class AppSetting : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private BraraTor.MMPServiceClient.DataSource datasourceField;
        
        private string displayExpressionField;
        
        private string displayTextField;
        
        private bool editableField;
        
        private string keyField;
        
        private string sectionNameField;
        
        private int settingOrderField;
        
        private string valueField;
        
        private string valueExpressionField;
        
        private string valueTypeField;
        
        private bool visibleField;
        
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
        public BraraTor.MMPServiceClient.DataSource datasource {
            get {
                return this.datasourceField;
            }
            set {
                if ((object.ReferenceEquals(this.datasourceField, value) != true)) {
                    this.datasourceField = value;
                    this.RaisePropertyChanged("datasource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string displayExpression {
            get {
                return this.displayExpressionField;
            }
            set {
                if ((object.ReferenceEquals(this.displayExpressionField, value) != true)) {
                    this.displayExpressionField = value;
                    this.RaisePropertyChanged("displayExpression");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string displayText {
            get {
                return this.displayTextField;
            }
            set {
                if ((object.ReferenceEquals(this.displayTextField, value) != true)) {
                    this.displayTextField = value;
                    this.RaisePropertyChanged("displayText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool editable {
            get {
                return this.editableField;
            }
            set {
                if ((this.editableField.Equals(value) != true)) {
                    this.editableField = value;
                    this.RaisePropertyChanged("editable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string key {
            get {
                return this.keyField;
            }
            set {
                if ((object.ReferenceEquals(this.keyField, value) != true)) {
                    this.keyField = value;
                    this.RaisePropertyChanged("key");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sectionName {
            get {
                return this.sectionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.sectionNameField, value) != true)) {
                    this.sectionNameField = value;
                    this.RaisePropertyChanged("sectionName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int settingOrder {
            get {
                return this.settingOrderField;
            }
            set {
                if ((this.settingOrderField.Equals(value) != true)) {
                    this.settingOrderField = value;
                    this.RaisePropertyChanged("settingOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                if ((object.ReferenceEquals(this.valueField, value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string valueExpression {
            get {
                return this.valueExpressionField;
            }
            set {
                if ((object.ReferenceEquals(this.valueExpressionField, value) != true)) {
                    this.valueExpressionField = value;
                    this.RaisePropertyChanged("valueExpression");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string valueType {
            get {
                return this.valueTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.valueTypeField, value) != true)) {
                    this.valueTypeField = value;
                    this.RaisePropertyChanged("valueType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool visible {
            get {
                return this.visibleField;
            }
            set {
                if ((this.visibleField.Equals(value) != true)) {
                    this.visibleField = value;
                    this.RaisePropertyChanged("visible");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Asset", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Asset : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private string assetNameField;
        
        private System.DateTime createdOnField;
        
        private System.DateTime modifiedOnField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Variant> variantsField;
        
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
        public string assetName {
            get {
                return this.assetNameField;
            }
            set {
                if ((object.ReferenceEquals(this.assetNameField, value) != true)) {
                    this.assetNameField = value;
                    this.RaisePropertyChanged("assetName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime createdOn {
            get {
                return this.createdOnField;
            }
            set {
                if ((this.createdOnField.Equals(value) != true)) {
                    this.createdOnField = value;
                    this.RaisePropertyChanged("createdOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime modifiedOn {
            get {
                return this.modifiedOnField;
            }
            set {
                if ((this.modifiedOnField.Equals(value) != true)) {
                    this.modifiedOnField = value;
                    this.RaisePropertyChanged("modifiedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Variant> variants {
            get {
                return this.variantsField;
            }
            set {
                if ((object.ReferenceEquals(this.variantsField, value) != true)) {
                    this.variantsField = value;
                    this.RaisePropertyChanged("variants");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CategoryPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class CategoryPage : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int categoryIDField;
        
        private bool categoryVisibleField;
        
        private int pageIDField;
        
        private int pageOrderField;
        
        private string pageTitleField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Permission> permissionsField;
        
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
        public int categoryID {
            get {
                return this.categoryIDField;
            }
            set {
                if ((this.categoryIDField.Equals(value) != true)) {
                    this.categoryIDField = value;
                    this.RaisePropertyChanged("categoryID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool categoryVisible {
            get {
                return this.categoryVisibleField;
            }
            set {
                if ((this.categoryVisibleField.Equals(value) != true)) {
                    this.categoryVisibleField = value;
                    this.RaisePropertyChanged("categoryVisible");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Permission", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Permission : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private int componentIDField;
        
        private string componentTypeField;
        
        private string expressionField;
        
        private string rolesField;
        
        private BraraTor.MMPServiceClient.PermissionType typeField;
        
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
        public int componentID {
            get {
                return this.componentIDField;
            }
            set {
                if ((this.componentIDField.Equals(value) != true)) {
                    this.componentIDField = value;
                    this.RaisePropertyChanged("componentID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string componentType {
            get {
                return this.componentTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.componentTypeField, value) != true)) {
                    this.componentTypeField = value;
                    this.RaisePropertyChanged("componentType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string expression {
            get {
                return this.expressionField;
            }
            set {
                if ((object.ReferenceEquals(this.expressionField, value) != true)) {
                    this.expressionField = value;
                    this.RaisePropertyChanged("expression");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string roles {
            get {
                return this.rolesField;
            }
            set {
                if ((object.ReferenceEquals(this.rolesField, value) != true)) {
                    this.rolesField = value;
                    this.RaisePropertyChanged("roles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.PermissionType type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityField", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class EntityField : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string configuredAsField;
        
        private string defaultValueField;
        
        private int fieldIDField;
        
        private string fieldNameField;
        
        private string fieldTypeField;
        
        private string foreignKeyEntityField;
        
        private string foreignKeyFieldField;
        
        private bool isPrimaryKeyField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string configuredAs {
            get {
                return this.configuredAsField;
            }
            set {
                if ((object.ReferenceEquals(this.configuredAsField, value) != true)) {
                    this.configuredAsField = value;
                    this.RaisePropertyChanged("configuredAs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                if ((object.ReferenceEquals(this.defaultValueField, value) != true)) {
                    this.defaultValueField = value;
                    this.RaisePropertyChanged("defaultValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int fieldID {
            get {
                return this.fieldIDField;
            }
            set {
                if ((this.fieldIDField.Equals(value) != true)) {
                    this.fieldIDField = value;
                    this.RaisePropertyChanged("fieldID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fieldName {
            get {
                return this.fieldNameField;
            }
            set {
                if ((object.ReferenceEquals(this.fieldNameField, value) != true)) {
                    this.fieldNameField = value;
                    this.RaisePropertyChanged("fieldName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fieldType {
            get {
                return this.fieldTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.fieldTypeField, value) != true)) {
                    this.fieldTypeField = value;
                    this.RaisePropertyChanged("fieldType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string foreignKeyEntity {
            get {
                return this.foreignKeyEntityField;
            }
            set {
                if ((object.ReferenceEquals(this.foreignKeyEntityField, value) != true)) {
                    this.foreignKeyEntityField = value;
                    this.RaisePropertyChanged("foreignKeyEntity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string foreignKeyField {
            get {
                return this.foreignKeyFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.foreignKeyFieldField, value) != true)) {
                    this.foreignKeyFieldField = value;
                    this.RaisePropertyChanged("foreignKeyField");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool isPrimaryKey {
            get {
                return this.isPrimaryKeyField;
            }
            set {
                if ((this.isPrimaryKeyField.Equals(value) != true)) {
                    this.isPrimaryKeyField = value;
                    this.RaisePropertyChanged("isPrimaryKey");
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
