namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Control", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.PageSubform))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.LabelControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.TextBoxControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.ButtonControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.UploaderControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.ImagePickerControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.ImageControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.RepeaterControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.ListViewControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.DatePickerControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SliderControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SwitchControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.StepperControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.TimePickerControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.WebViewControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.PickerControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.TaskControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SearchUserControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.AutoCompleteControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.BarCodeReaderControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.LocationControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SegmentedControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SignatureControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.SeparatorControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.BaseChart))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.PieChartControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.DonutChartControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CartesianChartControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.PagerViewControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.BoxViewControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.DateTimePickerControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.PageLayout))]
    public partial class Control : object, System.ComponentModel.INotifyPropertyChanged {
        
        private BraraTor.MMPServiceClient.LayoutOptions HorizontalOptionsField;
        
        private int IDField;
        
        private BraraTor.MMPServiceClient.LayoutOptions VerticalOptionsField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Action> actionsField;
        
        private int appIDField;
        
        private string backgroundColorField;
        
        private string backgroundImageField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Binding> bindingsField;
        
        private int controlOrderField;
        
        private string controlTypeField;
        
        private string descriptionField;
        
        private bool enabledField;
        
        private decimal heightField;
        
        private bool hiddenField;
        
        private string identifierField;
        
        private bool isRequiredField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Mapping> mappingsField;
        
        private BraraTor.MMPServiceClient.Margin marginField;
        
        private decimal minHeightField;
        
        private decimal minWidthField;
        
        private decimal opacityField;
        
        private BraraTor.MMPServiceClient.Padding paddingField;
        
        private int pageIDField;
        
        private int parentIDField;
        
        private string parentTagField;
        
        private bool pdfVisibleField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Permission> permissionsField;
        
        private bool readOnlyField;
        
        private string tagField;
        
        private string titleField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlValidation> validationsField;
        
        private bool visibleField;
        
        private decimal widthField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LayoutOptions HorizontalOptions {
            get {
                return this.HorizontalOptionsField;
            }
            set {
                if ((this.HorizontalOptionsField.Equals(value) != true)) {
                    this.HorizontalOptionsField = value;
                    this.RaisePropertyChanged("HorizontalOptions");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LayoutOptions VerticalOptions {
            get {
                return this.VerticalOptionsField;
            }
            set {
                if ((this.VerticalOptionsField.Equals(value) != true)) {
                    this.VerticalOptionsField = value;
                    this.RaisePropertyChanged("VerticalOptions");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Binding> bindings {
            get {
                return this.bindingsField;
            }
            set {
                if ((object.ReferenceEquals(this.bindingsField, value) != true)) {
                    this.bindingsField = value;
                    this.RaisePropertyChanged("bindings");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int controlOrder {
            get {
                return this.controlOrderField;
            }
            set {
                if ((this.controlOrderField.Equals(value) != true)) {
                    this.controlOrderField = value;
                    this.RaisePropertyChanged("controlOrder");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string controlType {
            get {
                return this.controlTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.controlTypeField, value) != true)) {
                    this.controlTypeField = value;
                    this.RaisePropertyChanged("controlType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool enabled {
            get {
                return this.enabledField;
            }
            set {
                if ((this.enabledField.Equals(value) != true)) {
                    this.enabledField = value;
                    this.RaisePropertyChanged("enabled");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal height {
            get {
                return this.heightField;
            }
            set {
                if ((this.heightField.Equals(value) != true)) {
                    this.heightField = value;
                    this.RaisePropertyChanged("height");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool hidden {
            get {
                return this.hiddenField;
            }
            set {
                if ((this.hiddenField.Equals(value) != true)) {
                    this.hiddenField = value;
                    this.RaisePropertyChanged("hidden");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string identifier {
            get {
                return this.identifierField;
            }
            set {
                if ((object.ReferenceEquals(this.identifierField, value) != true)) {
                    this.identifierField = value;
                    this.RaisePropertyChanged("identifier");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool isRequired {
            get {
                return this.isRequiredField;
            }
            set {
                if ((this.isRequiredField.Equals(value) != true)) {
                    this.isRequiredField = value;
                    this.RaisePropertyChanged("isRequired");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Mapping> mappings {
            get {
                return this.mappingsField;
            }
            set {
                if ((object.ReferenceEquals(this.mappingsField, value) != true)) {
                    this.mappingsField = value;
                    this.RaisePropertyChanged("mappings");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Margin margin {
            get {
                return this.marginField;
            }
            set {
                if ((object.ReferenceEquals(this.marginField, value) != true)) {
                    this.marginField = value;
                    this.RaisePropertyChanged("margin");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal minHeight {
            get {
                return this.minHeightField;
            }
            set {
                if ((this.minHeightField.Equals(value) != true)) {
                    this.minHeightField = value;
                    this.RaisePropertyChanged("minHeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal minWidth {
            get {
                return this.minWidthField;
            }
            set {
                if ((this.minWidthField.Equals(value) != true)) {
                    this.minWidthField = value;
                    this.RaisePropertyChanged("minWidth");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal opacity {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Padding padding {
            get {
                return this.paddingField;
            }
            set {
                if ((object.ReferenceEquals(this.paddingField, value) != true)) {
                    this.paddingField = value;
                    this.RaisePropertyChanged("padding");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int parentID {
            get {
                return this.parentIDField;
            }
            set {
                if ((this.parentIDField.Equals(value) != true)) {
                    this.parentIDField = value;
                    this.RaisePropertyChanged("parentID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string parentTag {
            get {
                return this.parentTagField;
            }
            set {
                if ((object.ReferenceEquals(this.parentTagField, value) != true)) {
                    this.parentTagField = value;
                    this.RaisePropertyChanged("parentTag");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool pdfVisible {
            get {
                return this.pdfVisibleField;
            }
            set {
                if ((this.pdfVisibleField.Equals(value) != true)) {
                    this.pdfVisibleField = value;
                    this.RaisePropertyChanged("pdfVisible");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool readOnly {
            get {
                return this.readOnlyField;
            }
            set {
                if ((this.readOnlyField.Equals(value) != true)) {
                    this.readOnlyField = value;
                    this.RaisePropertyChanged("readOnly");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string tag {
            get {
                return this.tagField;
            }
            set {
                if ((object.ReferenceEquals(this.tagField, value) != true)) {
                    this.tagField = value;
                    this.RaisePropertyChanged("tag");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string title {
            get {
                return this.titleField;
            }
            set {
                if ((object.ReferenceEquals(this.titleField, value) != true)) {
                    this.titleField = value;
                    this.RaisePropertyChanged("title");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlValidation> validations {
            get {
                return this.validationsField;
            }
            set {
                if ((object.ReferenceEquals(this.validationsField, value) != true)) {
                    this.validationsField = value;
                    this.RaisePropertyChanged("validations");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal width {
            get {
                return this.widthField;
            }
            set {
                if ((this.widthField.Equals(value) != true)) {
                    this.widthField = value;
                    this.RaisePropertyChanged("width");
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
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Binding", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class Binding : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string applicableAttributeField;
        
        private int bindingIDField;
        
        private BraraTor.MMPServiceClient.BindingTypes bindingTypeField;
        
        private bool legacyModeField;
        
        private int pageIDField;
        
        private int page_ControlIDField;
        
        private string stringFormatField;
        
        private string valueField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string applicableAttribute {
            get {
                return this.applicableAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.applicableAttributeField, value) != true)) {
                    this.applicableAttributeField = value;
                    this.RaisePropertyChanged("applicableAttribute");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int bindingID {
            get {
                return this.bindingIDField;
            }
            set {
                if ((this.bindingIDField.Equals(value) != true)) {
                    this.bindingIDField = value;
                    this.RaisePropertyChanged("bindingID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.BindingTypes bindingType {
            get {
                return this.bindingTypeField;
            }
            set {
                if ((this.bindingTypeField.Equals(value) != true)) {
                    this.bindingTypeField = value;
                    this.RaisePropertyChanged("bindingType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool legacyMode {
            get {
                return this.legacyModeField;
            }
            set {
                if ((this.legacyModeField.Equals(value) != true)) {
                    this.legacyModeField = value;
                    this.RaisePropertyChanged("legacyMode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int page_ControlID {
            get {
                return this.page_ControlIDField;
            }
            set {
                if ((this.page_ControlIDField.Equals(value) != true)) {
                    this.page_ControlIDField = value;
                    this.RaisePropertyChanged("page_ControlID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string stringFormat {
            get {
                return this.stringFormatField;
            }
            set {
                if ((object.ReferenceEquals(this.stringFormatField, value) != true)) {
                    this.stringFormatField = value;
                    this.RaisePropertyChanged("stringFormat");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Mapping", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class Mapping : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int entityIDField;
        
        private int fieldIdField;
        
        private int mappingIDField;
        
        private int pageIDField;
        
        private int page_ControlIDField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int fieldId {
            get {
                return this.fieldIdField;
            }
            set {
                if ((this.fieldIdField.Equals(value) != true)) {
                    this.fieldIdField = value;
                    this.RaisePropertyChanged("fieldId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int mappingID {
            get {
                return this.mappingIDField;
            }
            set {
                if ((this.mappingIDField.Equals(value) != true)) {
                    this.mappingIDField = value;
                    this.RaisePropertyChanged("mappingID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int page_ControlID {
            get {
                return this.page_ControlIDField;
            }
            set {
                if ((this.page_ControlIDField.Equals(value) != true)) {
                    this.page_ControlIDField = value;
                    this.RaisePropertyChanged("page_ControlID");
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
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Margin", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class Margin : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int bottomField;
        
        private int leftField;
        
        private int rightField;
        
        private int topField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int bottom {
            get {
                return this.bottomField;
            }
            set {
                if ((this.bottomField.Equals(value) != true)) {
                    this.bottomField = value;
                    this.RaisePropertyChanged("bottom");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int left {
            get {
                return this.leftField;
            }
            set {
                if ((this.leftField.Equals(value) != true)) {
                    this.leftField = value;
                    this.RaisePropertyChanged("left");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int right {
            get {
                return this.rightField;
            }
            set {
                if ((this.rightField.Equals(value) != true)) {
                    this.rightField = value;
                    this.RaisePropertyChanged("right");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int top {
            get {
                return this.topField;
            }
            set {
                if ((this.topField.Equals(value) != true)) {
                    this.topField = value;
                    this.RaisePropertyChanged("top");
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
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Padding", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class Padding : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int bottomField;
        
        private int leftField;
        
        private int rightField;
        
        private int topField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int bottom {
            get {
                return this.bottomField;
            }
            set {
                if ((this.bottomField.Equals(value) != true)) {
                    this.bottomField = value;
                    this.RaisePropertyChanged("bottom");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int left {
            get {
                return this.leftField;
            }
            set {
                if ((this.leftField.Equals(value) != true)) {
                    this.leftField = value;
                    this.RaisePropertyChanged("left");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int right {
            get {
                return this.rightField;
            }
            set {
                if ((this.rightField.Equals(value) != true)) {
                    this.rightField = value;
                    this.RaisePropertyChanged("right");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int top {
            get {
                return this.topField;
            }
            set {
                if ((this.topField.Equals(value) != true)) {
                    this.topField = value;
                    this.RaisePropertyChanged("top");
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
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ControlValidation", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class ControlValidation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private string errorMessageField;
        
        private int pageControlIDField;
        
        private BraraTor.MMPServiceClient.ValidationType typeField;
        
        private string valueField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string errorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.errorMessageField, value) != true)) {
                    this.errorMessageField = value;
                    this.RaisePropertyChanged("errorMessage");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int pageControlID {
            get {
                return this.pageControlIDField;
            }
            set {
                if ((this.pageControlIDField.Equals(value) != true)) {
                    this.pageControlIDField = value;
                    this.RaisePropertyChanged("pageControlID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.ValidationType type {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PageSubform", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class PageSubform : BraraTor.MMPServiceClient.Control {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Control> pageControlsField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    }
    
    /// <summary>
    /// BraraTor.MMPServiceClient.DataContract
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LabelControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class LabelControl : BraraTor.MMPServiceClient.Control {
        
        private bool autoSizeField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string textField;
        
        private string textColorField;
        
        private BraraTor.MMPServiceClient.Align xAlignField;
        
        private BraraTor.MMPServiceClient.Align yAlignField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool autoSize {
            get {
                return this.autoSizeField;
            }
            set {
                if ((this.autoSizeField.Equals(value) != true)) {
                    this.autoSizeField = value;
                    this.RaisePropertyChanged("autoSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string text {
            get {
                return this.textField;
            }
            set {
                if ((object.ReferenceEquals(this.textField, value) != true)) {
                    this.textField = value;
                    this.RaisePropertyChanged("text");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Align xAlign {
            get {
                return this.xAlignField;
            }
            set {
                if ((this.xAlignField.Equals(value) != true)) {
                    this.xAlignField = value;
                    this.RaisePropertyChanged("xAlign");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Align yAlign {
            get {
                return this.yAlignField;
            }
            set {
                if ((this.yAlignField.Equals(value) != true)) {
                    this.yAlignField = value;
                    this.RaisePropertyChanged("yAlign");
                }
            }
        }
    }
}
