namespace BraraTor.MMPServiceClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PagerViewControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class PagerViewControl : BraraTor.MMPServiceClient.Control {
        
        private bool allowSwipeField;
        
        private bool lazyLoadPagesField;
        
        private System.Collections.Generic.List<Control> pagesField;
        
        private int selectedPageField;
        
        private string selectedTabBackroundColorField;
        
        private string selectedTexColorField;
        
        private PagerViewSelectorStyle selectorStyleField;
        
        private string tabBackgroundColorField;
        
        private string textColorField;
        
        private System.Collections.Generic.List<string> titlesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowSwipe {
            get {
                return this.allowSwipeField;
            }
            set {
                if ((this.allowSwipeField.Equals(value) != true)) {
                    this.allowSwipeField = value;
                    this.RaisePropertyChanged("allowSwipe");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool lazyLoadPages {
            get {
                return this.lazyLoadPagesField;
            }
            set {
                if ((this.lazyLoadPagesField.Equals(value) != true)) {
                    this.lazyLoadPagesField = value;
                    this.RaisePropertyChanged("lazyLoadPages");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Control> pages {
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
        public int selectedPage {
            get {
                return this.selectedPageField;
            }
            set {
                if ((this.selectedPageField.Equals(value) != true)) {
                    this.selectedPageField = value;
                    this.RaisePropertyChanged("selectedPage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedTabBackroundColor {
            get {
                return this.selectedTabBackroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedTabBackroundColorField, value) != true)) {
                    this.selectedTabBackroundColorField = value;
                    this.RaisePropertyChanged("selectedTabBackroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedTexColor {
            get {
                return this.selectedTexColorField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedTexColorField, value) != true)) {
                    this.selectedTexColorField = value;
                    this.RaisePropertyChanged("selectedTexColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PagerViewSelectorStyle selectorStyle {
            get {
                return this.selectorStyleField;
            }
            set {
                if ((this.selectorStyleField.Equals(value) != true)) {
                    this.selectorStyleField = value;
                    this.RaisePropertyChanged("selectorStyle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string tabBackgroundColor {
            get {
                return this.tabBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.tabBackgroundColorField, value) != true)) {
                    this.tabBackgroundColorField = value;
                    this.RaisePropertyChanged("tabBackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string textColor {
            get {
                return this.textColorField;
            }
            set {
                if ((object.ReferenceEquals(this.textColorField, value) != true)) {
                    this.textColorField = value;
                    this.RaisePropertyChanged("textColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> titles {
            get {
                return this.titlesField;
            }
            set {
                if ((object.ReferenceEquals(this.titlesField, value) != true)) {
                    this.titlesField = value;
                    this.RaisePropertyChanged("titles");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActionData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ActionData : object, System.ComponentModel.INotifyPropertyChanged {
        #pragma warning disable 0067
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #pragma warning restore 0067
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Variant", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Variant : object, System.ComponentModel.INotifyPropertyChanged {

        private int IDField;

        private int assetIDField;

        private System.DateTime createdOnField;

        private System.DateTime modifiedOnField;

        private string variantNameField;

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
        public int assetID {
            get {
                return this.assetIDField;
            }
            set {
                if ((this.assetIDField.Equals(value) != true)) {
                    this.assetIDField = value;
                    this.RaisePropertyChanged("assetID");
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
        public string variantName {
            get {
                return this.variantNameField;
            }
            set {
                if ((object.ReferenceEquals(this.variantNameField, value) != true)) {
                    this.variantNameField = value;
                    this.RaisePropertyChanged("variantName");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Notification", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class Notification : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private bool loginRequiredField;
        
        private NotificationMessageTypes notificaitonMessageTypeField;
        
        private Action notificationActionField;
        
        private string notificationConditionField;
        
        private string notificationDescriptionField;
        
        private NotificationDestinations notificationDestinationField;
        
        private System.DateTime notificationEndField;
        
        private NotificationFrequency notificationFrequencyField;
        
        private string notificationMessageField;
        
        private NotificationOrigins notificationOriginField;
        
        private NotificationScopes notificationScopeField;
        
        private System.DateTime notificationStartField;
        
        private string notificationTitleField;
        
        private NotificationTypes notificationTypeField;
        
        private System.Collections.Generic.List<string> syncingEntitiesField;
        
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
        public bool loginRequired {
            get {
                return this.loginRequiredField;
            }
            set {
                if ((this.loginRequiredField.Equals(value) != true)) {
                    this.loginRequiredField = value;
                    this.RaisePropertyChanged("loginRequired");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationMessageTypes notificaitonMessageType {
            get {
                return this.notificaitonMessageTypeField;
            }
            set {
                if ((this.notificaitonMessageTypeField.Equals(value) != true)) {
                    this.notificaitonMessageTypeField = value;
                    this.RaisePropertyChanged("notificaitonMessageType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Action notificationAction {
            get {
                return this.notificationActionField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationActionField, value) != true)) {
                    this.notificationActionField = value;
                    this.RaisePropertyChanged("notificationAction");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string notificationCondition {
            get {
                return this.notificationConditionField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationConditionField, value) != true)) {
                    this.notificationConditionField = value;
                    this.RaisePropertyChanged("notificationCondition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string notificationDescription {
            get {
                return this.notificationDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationDescriptionField, value) != true)) {
                    this.notificationDescriptionField = value;
                    this.RaisePropertyChanged("notificationDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationDestinations notificationDestination {
            get {
                return this.notificationDestinationField;
            }
            set {
                if ((this.notificationDestinationField.Equals(value) != true)) {
                    this.notificationDestinationField = value;
                    this.RaisePropertyChanged("notificationDestination");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime notificationEnd {
            get {
                return this.notificationEndField;
            }
            set {
                if ((this.notificationEndField.Equals(value) != true)) {
                    this.notificationEndField = value;
                    this.RaisePropertyChanged("notificationEnd");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationFrequency notificationFrequency {
            get {
                return this.notificationFrequencyField;
            }
            set {
                if ((this.notificationFrequencyField.Equals(value) != true)) {
                    this.notificationFrequencyField = value;
                    this.RaisePropertyChanged("notificationFrequency");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string notificationMessage {
            get {
                return this.notificationMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationMessageField, value) != true)) {
                    this.notificationMessageField = value;
                    this.RaisePropertyChanged("notificationMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationOrigins notificationOrigin {
            get {
                return this.notificationOriginField;
            }
            set {
                if ((this.notificationOriginField.Equals(value) != true)) {
                    this.notificationOriginField = value;
                    this.RaisePropertyChanged("notificationOrigin");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationScopes notificationScope {
            get {
                return this.notificationScopeField;
            }
            set {
                if ((this.notificationScopeField.Equals(value) != true)) {
                    this.notificationScopeField = value;
                    this.RaisePropertyChanged("notificationScope");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime notificationStart {
            get {
                return this.notificationStartField;
            }
            set {
                if ((this.notificationStartField.Equals(value) != true)) {
                    this.notificationStartField = value;
                    this.RaisePropertyChanged("notificationStart");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string notificationTitle {
            get {
                return this.notificationTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationTitleField, value) != true)) {
                    this.notificationTitleField = value;
                    this.RaisePropertyChanged("notificationTitle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotificationTypes notificationType {
            get {
                return this.notificationTypeField;
            }
            set {
                if ((this.notificationTypeField.Equals(value) != true)) {
                    this.notificationTypeField = value;
                    this.RaisePropertyChanged("notificationType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> syncingEntities {
            get {
                return this.syncingEntitiesField;
            }
            set {
                if ((object.ReferenceEquals(this.syncingEntitiesField, value) != true)) {
                    this.syncingEntitiesField = value;
                    this.RaisePropertyChanged("syncingEntities");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BoxViewControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class BoxViewControl : BraraTor.MMPServiceClient.Control {
        
        private string colorField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string color {
            get {
                return this.colorField;
            }
            set {
                if ((object.ReferenceEquals(this.colorField, value) != true)) {
                    this.colorField = value;
                    this.RaisePropertyChanged("color");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DateTimePickerControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class DateTimePickerControl : BraraTor.MMPServiceClient.Control {
        
        private string dateFormatField;
        
        private System.Nullable<System.DateTime> dateTimeField;
        
        private string defaultValueTypeField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string foregroundColorField;
        
        private System.DateTime maximumDateTimeField;
        
        private System.DateTime minimumDateTimeField;
        
        private bool retainTimeZoneField;
        
        private string timeFormatField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string dateFormat {
            get {
                return this.dateFormatField;
            }
            set {
                if ((object.ReferenceEquals(this.dateFormatField, value) != true)) {
                    this.dateFormatField = value;
                    this.RaisePropertyChanged("dateFormat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> dateTime {
            get {
                return this.dateTimeField;
            }
            set {
                if ((this.dateTimeField.Equals(value) != true)) {
                    this.dateTimeField = value;
                    this.RaisePropertyChanged("dateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string defaultValueType {
            get {
                return this.defaultValueTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.defaultValueTypeField, value) != true)) {
                    this.defaultValueTypeField = value;
                    this.RaisePropertyChanged("defaultValueType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontDecoration {
            get {
                return this.fontDecorationField;
            }
            set {
                if ((object.ReferenceEquals(this.fontDecorationField, value) != true)) {
                    this.fontDecorationField = value;
                    this.RaisePropertyChanged("fontDecoration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontName {
            get {
                return this.fontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.fontNameField, value) != true)) {
                    this.fontNameField = value;
                    this.RaisePropertyChanged("fontName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal fontSize {
            get {
                return this.fontSizeField;
            }
            set {
                if ((this.fontSizeField.Equals(value) != true)) {
                    this.fontSizeField = value;
                    this.RaisePropertyChanged("fontSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontStyle {
            get {
                return this.fontStyleField;
            }
            set {
                if ((object.ReferenceEquals(this.fontStyleField, value) != true)) {
                    this.fontStyleField = value;
                    this.RaisePropertyChanged("fontStyle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string foregroundColor {
            get {
                return this.foregroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.foregroundColorField, value) != true)) {
                    this.foregroundColorField = value;
                    this.RaisePropertyChanged("foregroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime maximumDateTime {
            get {
                return this.maximumDateTimeField;
            }
            set {
                if ((this.maximumDateTimeField.Equals(value) != true)) {
                    this.maximumDateTimeField = value;
                    this.RaisePropertyChanged("maximumDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime minimumDateTime {
            get {
                return this.minimumDateTimeField;
            }
            set {
                if ((this.minimumDateTimeField.Equals(value) != true)) {
                    this.minimumDateTimeField = value;
                    this.RaisePropertyChanged("minimumDateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool retainTimeZone {
            get {
                return this.retainTimeZoneField;
            }
            set {
                if ((this.retainTimeZoneField.Equals(value) != true)) {
                    this.retainTimeZoneField = value;
                    this.RaisePropertyChanged("retainTimeZone");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string timeFormat {
            get {
                return this.timeFormatField;
            }
            set {
                if ((object.ReferenceEquals(this.timeFormatField, value) != true)) {
                    this.timeFormatField = value;
                    this.RaisePropertyChanged("timeFormat");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CategoryUpdateResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class CategoryUpdateResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<int> AllCategoryIDsField;
        
        private System.Collections.Generic.List<Asset> AssetsAddedField;
        
        private System.Collections.Generic.List<Asset> AssetsUpdatedField;
        
        private System.Collections.Generic.List<AppCategory> CategoryAddedField;
        
        private System.Collections.Generic.List<CategoryPage> CategoryPagesAddedField;
        
        private System.Collections.Generic.List<CategoryPage> CategoryPagesUpdatedField;
        
        private System.Collections.Generic.List<AppCategory> CategoryUpdatedField;
        
        private System.DateTime TimestampField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<int> AllCategoryIDs {
            get {
                return this.AllCategoryIDsField;
            }
            set {
                if ((object.ReferenceEquals(this.AllCategoryIDsField, value) != true)) {
                    this.AllCategoryIDsField = value;
                    this.RaisePropertyChanged("AllCategoryIDs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Asset> AssetsAdded {
            get {
                return this.AssetsAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.AssetsAddedField, value) != true)) {
                    this.AssetsAddedField = value;
                    this.RaisePropertyChanged("AssetsAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Asset> AssetsUpdated {
            get {
                return this.AssetsUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.AssetsUpdatedField, value) != true)) {
                    this.AssetsUpdatedField = value;
                    this.RaisePropertyChanged("AssetsUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppCategory> CategoryAdded {
            get {
                return this.CategoryAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryAddedField, value) != true)) {
                    this.CategoryAddedField = value;
                    this.RaisePropertyChanged("CategoryAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CategoryPage> CategoryPagesAdded {
            get {
                return this.CategoryPagesAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryPagesAddedField, value) != true)) {
                    this.CategoryPagesAddedField = value;
                    this.RaisePropertyChanged("CategoryPagesAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CategoryPage> CategoryPagesUpdated {
            get {
                return this.CategoryPagesUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryPagesUpdatedField, value) != true)) {
                    this.CategoryPagesUpdatedField = value;
                    this.RaisePropertyChanged("CategoryPagesUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppCategory> CategoryUpdated {
            get {
                return this.CategoryUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryUpdatedField, value) != true)) {
                    this.CategoryUpdatedField = value;
                    this.RaisePropertyChanged("CategoryUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp {
            get {
                return this.TimestampField;
            }
            set {
                if ((this.TimestampField.Equals(value) != true)) {
                    this.TimestampField = value;
                    this.RaisePropertyChanged("Timestamp");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PageUpdateResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class PageUpdateResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<int> AllCategoryPageIDsField;
        
        private System.Collections.Generic.List<AppPage> AppPagesAddedField;
        
        private System.Collections.Generic.List<AppPage> AppPagesUpdatedField;
        
        private System.Collections.Generic.List<Asset> AssetsAddedField;
        
        private System.Collections.Generic.List<Asset> AssetsUpdatedField;
        
        private System.Collections.Generic.List<CategoryPage> CategoryPagesAddedField;
        
        private System.Collections.Generic.List<CategoryPage> CategoryPagesUpdatedField;
        
        private System.Collections.Generic.List<Page> PagesAddedField;
        
        private System.Collections.Generic.List<Page> PagesUpdatedField;
        
        private System.DateTime TimestampField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<int> AllCategoryPageIDs {
            get {
                return this.AllCategoryPageIDsField;
            }
            set {
                if ((object.ReferenceEquals(this.AllCategoryPageIDsField, value) != true)) {
                    this.AllCategoryPageIDsField = value;
                    this.RaisePropertyChanged("AllCategoryPageIDs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppPage> AppPagesAdded {
            get {
                return this.AppPagesAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.AppPagesAddedField, value) != true)) {
                    this.AppPagesAddedField = value;
                    this.RaisePropertyChanged("AppPagesAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppPage> AppPagesUpdated {
            get {
                return this.AppPagesUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.AppPagesUpdatedField, value) != true)) {
                    this.AppPagesUpdatedField = value;
                    this.RaisePropertyChanged("AppPagesUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Asset> AssetsAdded {
            get {
                return this.AssetsAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.AssetsAddedField, value) != true)) {
                    this.AssetsAddedField = value;
                    this.RaisePropertyChanged("AssetsAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Asset> AssetsUpdated {
            get {
                return this.AssetsUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.AssetsUpdatedField, value) != true)) {
                    this.AssetsUpdatedField = value;
                    this.RaisePropertyChanged("AssetsUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CategoryPage> CategoryPagesAdded {
            get {
                return this.CategoryPagesAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryPagesAddedField, value) != true)) {
                    this.CategoryPagesAddedField = value;
                    this.RaisePropertyChanged("CategoryPagesAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<CategoryPage> CategoryPagesUpdated {
            get {
                return this.CategoryPagesUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryPagesUpdatedField, value) != true)) {
                    this.CategoryPagesUpdatedField = value;
                    this.RaisePropertyChanged("CategoryPagesUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Page> PagesAdded {
            get {
                return this.PagesAddedField;
            }
            set {
                if ((object.ReferenceEquals(this.PagesAddedField, value) != true)) {
                    this.PagesAddedField = value;
                    this.RaisePropertyChanged("PagesAdded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Page> PagesUpdated {
            get {
                return this.PagesUpdatedField;
            }
            set {
                if ((object.ReferenceEquals(this.PagesUpdatedField, value) != true)) {
                    this.PagesUpdatedField = value;
                    this.RaisePropertyChanged("PagesUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp {
            get {
                return this.TimestampField;
            }
            set {
                if ((this.TimestampField.Equals(value) != true)) {
                    this.TimestampField = value;
                    this.RaisePropertyChanged("Timestamp");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PageReportData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class PageReportData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ConnectorLink connectorLinkField;
        
        private System.Collections.Generic.List<page_control> controlsField;
        
        private string htmlTemplateField;
        
        private string logoBase64Field;
        
        private Page pageField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ConnectorLink connectorLink {
            get {
                return this.connectorLinkField;
            }
            set {
                if ((object.ReferenceEquals(this.connectorLinkField, value) != true)) {
                    this.connectorLinkField = value;
                    this.RaisePropertyChanged("connectorLink");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<page_control> controls {
            get {
                return this.controlsField;
            }
            set {
                if ((object.ReferenceEquals(this.controlsField, value) != true)) {
                    this.controlsField = value;
                    this.RaisePropertyChanged("controls");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string htmlTemplate {
            get {
                return this.htmlTemplateField;
            }
            set {
                if ((object.ReferenceEquals(this.htmlTemplateField, value) != true)) {
                    this.htmlTemplateField = value;
                    this.RaisePropertyChanged("htmlTemplate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string logoBase64 {
            get {
                return this.logoBase64Field;
            }
            set {
                if ((object.ReferenceEquals(this.logoBase64Field, value) != true)) {
                    this.logoBase64Field = value;
                    this.RaisePropertyChanged("logoBase64");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Page page {
            get {
                return this.pageField;
            }
            set {
                if ((object.ReferenceEquals(this.pageField, value) != true)) {
                    this.pageField = value;
                    this.RaisePropertyChanged("page");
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
