namespace BraraTor.MMPServiceClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActionType", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum ActionType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Save = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Login = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Register = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ForgotPassword = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Back = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ImagePreview = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UpdateProfile = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FilterData = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SubmitChat = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GuaranteeLoad = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IntializeStackLayout = 10,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PermissionType", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum PermissionType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Visible = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Enabled = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotificationMessageTypes", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum NotificationMessageTypes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Text = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Expression = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Literal = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        File = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Definition = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Command = 6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotificationScopes", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum NotificationScopes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Private = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Public = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotificationOrigins", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum NotificationOrigins {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Client = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotificationDestinations", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum NotificationDestinations {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Email = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Push = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        App = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Align", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum Align {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Start = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Center = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        End = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Position", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum Position {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Top = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Bottom = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LayoutOrientation", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum LayoutOrientation {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Vertical = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Horizontal = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Orientations", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum Orientations {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Vertical = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Horizontal = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BindingTypes", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum BindingTypes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OneWay = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TwoWay = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TriggerDomain", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum TriggerDomain {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Client = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Server = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CategoryViewType", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum CategoryViewType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Grid = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        List = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PagerViewSelectorStyle", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public enum PagerViewSelectorStyle {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TabView = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Select = 2,
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectorField", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class ConnectorField : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="PageField", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class PageField : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectorLink", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class ConnectorLink : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="page_control", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class page_control : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AppUpdateResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class AppUpdateResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool AllowAutoUpdatesField;
        
        private System.DateTime assetsLastUpdatedOnField;
        
        private bool assetsUpdatedField;
        
        private System.DateTime connectorsLastUpdatedOnField;
        
        private bool connectorsUpdatedField;
        
        private System.DateTime metaDataLastUpdatedOnField;
        
        private bool metaDataUpdatedField;
        
        private System.DateTime notificationsLastUpdatedOnField;
        
        private bool notificationsUpdatedField;
        
        private System.DateTime pagesLastUpdatedOnField;
        
        private bool pagesUpdatedField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowAutoUpdates {
            get {
                return this.AllowAutoUpdatesField;
            }
            set {
                if ((this.AllowAutoUpdatesField.Equals(value) != true)) {
                    this.AllowAutoUpdatesField = value;
                    this.RaisePropertyChanged("AllowAutoUpdates");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime assetsLastUpdatedOn {
            get {
                return this.assetsLastUpdatedOnField;
            }
            set {
                if ((this.assetsLastUpdatedOnField.Equals(value) != true)) {
                    this.assetsLastUpdatedOnField = value;
                    this.RaisePropertyChanged("assetsLastUpdatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool assetsUpdated {
            get {
                return this.assetsUpdatedField;
            }
            set {
                if ((this.assetsUpdatedField.Equals(value) != true)) {
                    this.assetsUpdatedField = value;
                    this.RaisePropertyChanged("assetsUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime connectorsLastUpdatedOn {
            get {
                return this.connectorsLastUpdatedOnField;
            }
            set {
                if ((this.connectorsLastUpdatedOnField.Equals(value) != true)) {
                    this.connectorsLastUpdatedOnField = value;
                    this.RaisePropertyChanged("connectorsLastUpdatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool connectorsUpdated {
            get {
                return this.connectorsUpdatedField;
            }
            set {
                if ((this.connectorsUpdatedField.Equals(value) != true)) {
                    this.connectorsUpdatedField = value;
                    this.RaisePropertyChanged("connectorsUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime metaDataLastUpdatedOn {
            get {
                return this.metaDataLastUpdatedOnField;
            }
            set {
                if ((this.metaDataLastUpdatedOnField.Equals(value) != true)) {
                    this.metaDataLastUpdatedOnField = value;
                    this.RaisePropertyChanged("metaDataLastUpdatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool metaDataUpdated {
            get {
                return this.metaDataUpdatedField;
            }
            set {
                if ((this.metaDataUpdatedField.Equals(value) != true)) {
                    this.metaDataUpdatedField = value;
                    this.RaisePropertyChanged("metaDataUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime notificationsLastUpdatedOn {
            get {
                return this.notificationsLastUpdatedOnField;
            }
            set {
                if ((this.notificationsLastUpdatedOnField.Equals(value) != true)) {
                    this.notificationsLastUpdatedOnField = value;
                    this.RaisePropertyChanged("notificationsLastUpdatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool notificationsUpdated {
            get {
                return this.notificationsUpdatedField;
            }
            set {
                if ((this.notificationsUpdatedField.Equals(value) != true)) {
                    this.notificationsUpdatedField = value;
                    this.RaisePropertyChanged("notificationsUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime pagesLastUpdatedOn {
            get {
                return this.pagesLastUpdatedOnField;
            }
            set {
                if ((this.pagesLastUpdatedOnField.Equals(value) != true)) {
                    this.pagesLastUpdatedOnField = value;
                    this.RaisePropertyChanged("pagesLastUpdatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool pagesUpdated {
            get {
                return this.pagesUpdatedField;
            }
            set {
                if ((this.pagesUpdatedField.Equals(value) != true)) {
                    this.pagesUpdatedField = value;
                    this.RaisePropertyChanged("pagesUpdated");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AppTasks", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class AppTasks : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.MMPTask> TasksField;
        
        private System.DateTime TimestampField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.MMPTask> Tasks {
            get {
                return this.TasksField;
            }
            set {
                if ((object.ReferenceEquals(this.TasksField, value) != true)) {
                    this.TasksField = value;
                    this.RaisePropertyChanged("Tasks");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MMPTask", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class MMPTask : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> AppIDField;
        
        private string AssignedByField;
        
        private System.Nullable<System.DateTime> AssignedDateField;
        
        private string AssignedToField;
        
        private System.Nullable<int> ConnectorIDField;
        
        private System.Nullable<System.DateTime> CreatedOnField;
        
        private System.Collections.Generic.Dictionary<string, int> FormEntitiesField;
        
        private string GroupKeyField;
        
        private int IDField;
        
        private string ModifiedByField;
        
        private System.Nullable<System.DateTime> ModifiedOnField;
        
        private System.Nullable<int> PageIDField;
        
        private string StatusField;
        
        private System.Nullable<System.DateTime> TargetDateField;
        
        private string TaskDescriptionField;
        
        private string TaskInstructionsField;
        
        private string TaskNameField;
        
        private string TaskTypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> AppID {
            get {
                return this.AppIDField;
            }
            set {
                if ((this.AppIDField.Equals(value) != true)) {
                    this.AppIDField = value;
                    this.RaisePropertyChanged("AppID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedBy {
            get {
                return this.AssignedByField;
            }
            set {
                if ((object.ReferenceEquals(this.AssignedByField, value) != true)) {
                    this.AssignedByField = value;
                    this.RaisePropertyChanged("AssignedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> AssignedDate {
            get {
                return this.AssignedDateField;
            }
            set {
                if ((this.AssignedDateField.Equals(value) != true)) {
                    this.AssignedDateField = value;
                    this.RaisePropertyChanged("AssignedDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedTo {
            get {
                return this.AssignedToField;
            }
            set {
                if ((object.ReferenceEquals(this.AssignedToField, value) != true)) {
                    this.AssignedToField = value;
                    this.RaisePropertyChanged("AssignedTo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ConnectorID {
            get {
                return this.ConnectorIDField;
            }
            set {
                if ((this.ConnectorIDField.Equals(value) != true)) {
                    this.ConnectorIDField = value;
                    this.RaisePropertyChanged("ConnectorID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> CreatedOn {
            get {
                return this.CreatedOnField;
            }
            set {
                if ((this.CreatedOnField.Equals(value) != true)) {
                    this.CreatedOnField = value;
                    this.RaisePropertyChanged("CreatedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, int> FormEntities {
            get {
                return this.FormEntitiesField;
            }
            set {
                if ((object.ReferenceEquals(this.FormEntitiesField, value) != true)) {
                    this.FormEntitiesField = value;
                    this.RaisePropertyChanged("FormEntities");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GroupKey {
            get {
                return this.GroupKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupKeyField, value) != true)) {
                    this.GroupKeyField = value;
                    this.RaisePropertyChanged("GroupKey");
                }
            }
        }
        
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
        public string ModifiedBy {
            get {
                return this.ModifiedByField;
            }
            set {
                if ((object.ReferenceEquals(this.ModifiedByField, value) != true)) {
                    this.ModifiedByField = value;
                    this.RaisePropertyChanged("ModifiedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ModifiedOn {
            get {
                return this.ModifiedOnField;
            }
            set {
                if ((this.ModifiedOnField.Equals(value) != true)) {
                    this.ModifiedOnField = value;
                    this.RaisePropertyChanged("ModifiedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PageID {
            get {
                return this.PageIDField;
            }
            set {
                if ((this.PageIDField.Equals(value) != true)) {
                    this.PageIDField = value;
                    this.RaisePropertyChanged("PageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> TargetDate {
            get {
                return this.TargetDateField;
            }
            set {
                if ((this.TargetDateField.Equals(value) != true)) {
                    this.TargetDateField = value;
                    this.RaisePropertyChanged("TargetDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskDescription {
            get {
                return this.TaskDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskDescriptionField, value) != true)) {
                    this.TaskDescriptionField = value;
                    this.RaisePropertyChanged("TaskDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskInstructions {
            get {
                return this.TaskInstructionsField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskInstructionsField, value) != true)) {
                    this.TaskInstructionsField = value;
                    this.RaisePropertyChanged("TaskInstructions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskName {
            get {
                return this.TaskNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskNameField, value) != true)) {
                    this.TaskNameField = value;
                    this.RaisePropertyChanged("TaskName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskType {
            get {
                return this.TaskTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskTypeField, value) != true)) {
                    this.TaskTypeField = value;
                    this.RaisePropertyChanged("TaskType");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SliderControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class SliderControl : BraraTor.MMPServiceClient.Control {
        
        private int maximumField;
        
        private int minimumField;
        
        private int valueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int maximum {
            get {
                return this.maximumField;
            }
            set {
                if ((this.maximumField.Equals(value) != true)) {
                    this.maximumField = value;
                    this.RaisePropertyChanged("maximum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int minimum {
            get {
                return this.minimumField;
            }
            set {
                if ((this.minimumField.Equals(value) != true)) {
                    this.minimumField = value;
                    this.RaisePropertyChanged("minimum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int value {
            get {
                return this.valueField;
            }
            set {
                if ((this.valueField.Equals(value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SwitchControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class SwitchControl : BraraTor.MMPServiceClient.Control {
        
        private bool isToggledField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool isToggled {
            get {
                return this.isToggledField;
            }
            set {
                if ((this.isToggledField.Equals(value) != true)) {
                    this.isToggledField = value;
                    this.RaisePropertyChanged("isToggled");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StepperControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class StepperControl : BraraTor.MMPServiceClient.Control {
        
        private int incrementField;
        
        private int maximumField;
        
        private int minimumField;
        
        private int valueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int increment {
            get {
                return this.incrementField;
            }
            set {
                if ((this.incrementField.Equals(value) != true)) {
                    this.incrementField = value;
                    this.RaisePropertyChanged("increment");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int maximum {
            get {
                return this.maximumField;
            }
            set {
                if ((this.maximumField.Equals(value) != true)) {
                    this.maximumField = value;
                    this.RaisePropertyChanged("maximum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int minimum {
            get {
                return this.minimumField;
            }
            set {
                if ((this.minimumField.Equals(value) != true)) {
                    this.minimumField = value;
                    this.RaisePropertyChanged("minimum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int value {
            get {
                return this.valueField;
            }
            set {
                if ((this.valueField.Equals(value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimePickerControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class TimePickerControl : BraraTor.MMPServiceClient.Control {
        
        private string defaultValueTypeField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string foregroundColorField;
        
        private string formatField;
        
        private System.Nullable<System.TimeSpan> timeField;
        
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
        public string format {
            get {
                return this.formatField;
            }
            set {
                if ((object.ReferenceEquals(this.formatField, value) != true)) {
                    this.formatField = value;
                    this.RaisePropertyChanged("format");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.TimeSpan> time {
            get {
                return this.timeField;
            }
            set {
                if ((this.timeField.Equals(value) != true)) {
                    this.timeField = value;
                    this.RaisePropertyChanged("time");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WebViewControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class WebViewControl : BraraTor.MMPServiceClient.Control {
        
        private string backButtonBackgroundColorField;
        
        private string backButtonTextField;
        
        private string backButtonTextColorField;
        
        private string externalBrowserBarColorField;
        
        private string externalBrowserBarIconField;
        
        private string externalBrowserBarTextField;
        
        private string externalBrowserBarTextColorField;
        
        private string forwardButtonBackgroundColorField;
        
        private string forwardButtonTextField;
        
        private string forwardButtonTextColorField;
        
        private string loginButtonCSSQualifierField;
        
        private string passwordField;
        
        private string passwordCSSQualifierField;
        
        private bool showOpenInExternalBrowserBarField;
        
        private string sourceField;
        
        private string userNameField;
        
        private string userNameCSSQualifierField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backButtonBackgroundColor {
            get {
                return this.backButtonBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.backButtonBackgroundColorField, value) != true)) {
                    this.backButtonBackgroundColorField = value;
                    this.RaisePropertyChanged("backButtonBackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backButtonText {
            get {
                return this.backButtonTextField;
            }
            set {
                if ((object.ReferenceEquals(this.backButtonTextField, value) != true)) {
                    this.backButtonTextField = value;
                    this.RaisePropertyChanged("backButtonText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backButtonTextColor {
            get {
                return this.backButtonTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.backButtonTextColorField, value) != true)) {
                    this.backButtonTextColorField = value;
                    this.RaisePropertyChanged("backButtonTextColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalBrowserBarColor {
            get {
                return this.externalBrowserBarColorField;
            }
            set {
                if ((object.ReferenceEquals(this.externalBrowserBarColorField, value) != true)) {
                    this.externalBrowserBarColorField = value;
                    this.RaisePropertyChanged("externalBrowserBarColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalBrowserBarIcon {
            get {
                return this.externalBrowserBarIconField;
            }
            set {
                if ((object.ReferenceEquals(this.externalBrowserBarIconField, value) != true)) {
                    this.externalBrowserBarIconField = value;
                    this.RaisePropertyChanged("externalBrowserBarIcon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalBrowserBarText {
            get {
                return this.externalBrowserBarTextField;
            }
            set {
                if ((object.ReferenceEquals(this.externalBrowserBarTextField, value) != true)) {
                    this.externalBrowserBarTextField = value;
                    this.RaisePropertyChanged("externalBrowserBarText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string externalBrowserBarTextColor {
            get {
                return this.externalBrowserBarTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.externalBrowserBarTextColorField, value) != true)) {
                    this.externalBrowserBarTextColorField = value;
                    this.RaisePropertyChanged("externalBrowserBarTextColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forwardButtonBackgroundColor {
            get {
                return this.forwardButtonBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.forwardButtonBackgroundColorField, value) != true)) {
                    this.forwardButtonBackgroundColorField = value;
                    this.RaisePropertyChanged("forwardButtonBackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forwardButtonText {
            get {
                return this.forwardButtonTextField;
            }
            set {
                if ((object.ReferenceEquals(this.forwardButtonTextField, value) != true)) {
                    this.forwardButtonTextField = value;
                    this.RaisePropertyChanged("forwardButtonText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string forwardButtonTextColor {
            get {
                return this.forwardButtonTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.forwardButtonTextColorField, value) != true)) {
                    this.forwardButtonTextColorField = value;
                    this.RaisePropertyChanged("forwardButtonTextColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string loginButtonCSSQualifier {
            get {
                return this.loginButtonCSSQualifierField;
            }
            set {
                if ((object.ReferenceEquals(this.loginButtonCSSQualifierField, value) != true)) {
                    this.loginButtonCSSQualifierField = value;
                    this.RaisePropertyChanged("loginButtonCSSQualifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                if ((object.ReferenceEquals(this.passwordField, value) != true)) {
                    this.passwordField = value;
                    this.RaisePropertyChanged("password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string passwordCSSQualifier {
            get {
                return this.passwordCSSQualifierField;
            }
            set {
                if ((object.ReferenceEquals(this.passwordCSSQualifierField, value) != true)) {
                    this.passwordCSSQualifierField = value;
                    this.RaisePropertyChanged("passwordCSSQualifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showOpenInExternalBrowserBar {
            get {
                return this.showOpenInExternalBrowserBarField;
            }
            set {
                if ((this.showOpenInExternalBrowserBarField.Equals(value) != true)) {
                    this.showOpenInExternalBrowserBarField = value;
                    this.RaisePropertyChanged("showOpenInExternalBrowserBar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string source {
            get {
                return this.sourceField;
            }
            set {
                if ((object.ReferenceEquals(this.sourceField, value) != true)) {
                    this.sourceField = value;
                    this.RaisePropertyChanged("source");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                if ((object.ReferenceEquals(this.userNameField, value) != true)) {
                    this.userNameField = value;
                    this.RaisePropertyChanged("userName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string userNameCSSQualifier {
            get {
                return this.userNameCSSQualifierField;
            }
            set {
                if ((object.ReferenceEquals(this.userNameCSSQualifierField, value) != true)) {
                    this.userNameCSSQualifierField = value;
                    this.RaisePropertyChanged("userNameCSSQualifier");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PickerControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class PickerControl : BraraTor.MMPServiceClient.Control {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TaskControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class TaskControl : BraraTor.MMPServiceClient.Control {
        
        private BraraTor.MMPServiceClient.LabelControl approvalTaskLabelField;
        
        private BraraTor.MMPServiceClient.SwitchControl approvalTaskSwitchField;
        
        private BraraTor.MMPServiceClient.ButtonControl assignTaskButtonField;
        
        private BraraTor.MMPServiceClient.LabelControl assignedToLabelField;
        
        private string borderColorField;
        
        private int borderWidthField;
        
        private BraraTor.MMPServiceClient.LabelControl descriptionLabelField;
        
        private BraraTor.MMPServiceClient.TextBoxControl descriptionTextboxField;
        
        private BraraTor.MMPServiceClient.DatePickerControl dueDateField;
        
        private BraraTor.MMPServiceClient.LabelControl dueDateLabelField;
        
        private BraraTor.MMPServiceClient.LabelControl titleLabelField;
        
        private BraraTor.MMPServiceClient.TextBoxControl titleTextboxField;
        
        private BraraTor.MMPServiceClient.SearchUserControl userSearchField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LabelControl approvalTaskLabel {
            get {
                return this.approvalTaskLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.approvalTaskLabelField, value) != true)) {
                    this.approvalTaskLabelField = value;
                    this.RaisePropertyChanged("approvalTaskLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.SwitchControl approvalTaskSwitch {
            get {
                return this.approvalTaskSwitchField;
            }
            set {
                if ((object.ReferenceEquals(this.approvalTaskSwitchField, value) != true)) {
                    this.approvalTaskSwitchField = value;
                    this.RaisePropertyChanged("approvalTaskSwitch");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.ButtonControl assignTaskButton {
            get {
                return this.assignTaskButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.assignTaskButtonField, value) != true)) {
                    this.assignTaskButtonField = value;
                    this.RaisePropertyChanged("assignTaskButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LabelControl assignedToLabel {
            get {
                return this.assignedToLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.assignedToLabelField, value) != true)) {
                    this.assignedToLabelField = value;
                    this.RaisePropertyChanged("assignedToLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string borderColor {
            get {
                return this.borderColorField;
            }
            set {
                if ((object.ReferenceEquals(this.borderColorField, value) != true)) {
                    this.borderColorField = value;
                    this.RaisePropertyChanged("borderColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int borderWidth {
            get {
                return this.borderWidthField;
            }
            set {
                if ((this.borderWidthField.Equals(value) != true)) {
                    this.borderWidthField = value;
                    this.RaisePropertyChanged("borderWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LabelControl descriptionLabel {
            get {
                return this.descriptionLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionLabelField, value) != true)) {
                    this.descriptionLabelField = value;
                    this.RaisePropertyChanged("descriptionLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TextBoxControl descriptionTextbox {
            get {
                return this.descriptionTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionTextboxField, value) != true)) {
                    this.descriptionTextboxField = value;
                    this.RaisePropertyChanged("descriptionTextbox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.DatePickerControl dueDate {
            get {
                return this.dueDateField;
            }
            set {
                if ((object.ReferenceEquals(this.dueDateField, value) != true)) {
                    this.dueDateField = value;
                    this.RaisePropertyChanged("dueDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LabelControl dueDateLabel {
            get {
                return this.dueDateLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.dueDateLabelField, value) != true)) {
                    this.dueDateLabelField = value;
                    this.RaisePropertyChanged("dueDateLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.LabelControl titleLabel {
            get {
                return this.titleLabelField;
            }
            set {
                if ((object.ReferenceEquals(this.titleLabelField, value) != true)) {
                    this.titleLabelField = value;
                    this.RaisePropertyChanged("titleLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.TextBoxControl titleTextbox {
            get {
                return this.titleTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.titleTextboxField, value) != true)) {
                    this.titleTextboxField = value;
                    this.RaisePropertyChanged("titleTextbox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.SearchUserControl userSearch {
            get {
                return this.userSearchField;
            }
            set {
                if ((object.ReferenceEquals(this.userSearchField, value) != true)) {
                    this.userSearchField = value;
                    this.RaisePropertyChanged("userSearch");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchUserControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class SearchUserControl : BraraTor.MMPServiceClient.Control {
        
        private BraraTor.MMPServiceClient.AutoCompleteControl autoCompleteField;
        
        private string buttonPositionField;
        
        private BraraTor.MMPServiceClient.ButtonControl searchButtonField;
        
        private string typeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.AutoCompleteControl autoComplete {
            get {
                return this.autoCompleteField;
            }
            set {
                if ((object.ReferenceEquals(this.autoCompleteField, value) != true)) {
                    this.autoCompleteField = value;
                    this.RaisePropertyChanged("autoComplete");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string buttonPosition {
            get {
                return this.buttonPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.buttonPositionField, value) != true)) {
                    this.buttonPositionField = value;
                    this.RaisePropertyChanged("buttonPosition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.ButtonControl searchButton {
            get {
                return this.searchButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.searchButtonField, value) != true)) {
                    this.searchButtonField = value;
                    this.RaisePropertyChanged("searchButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string type {
            get {
                return this.typeField;
            }
            set {
                if ((object.ReferenceEquals(this.typeField, value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
                }
            }
        }
    }
}
