namespace BraraTor.MMPServiceClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ForgotPasswordStatus", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public enum ForgotPasswordStatus {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ok = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CodeSent = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordSent = 2,
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class BaseResult : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class EntityResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.Dictionary<string, string> errorDetailField;
        
        private string guidField;
        
        private string resultIdField;
        
        private string statusDetailField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> errorDetail {
            get {
                return this.errorDetailField;
            }
            set {
                if ((object.ReferenceEquals(this.errorDetailField, value) != true)) {
                    this.errorDetailField = value;
                    this.RaisePropertyChanged("errorDetail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string guid {
            get {
                return this.guidField;
            }
            set {
                if ((object.ReferenceEquals(this.guidField, value) != true)) {
                    this.guidField = value;
                    this.RaisePropertyChanged("guid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultId {
            get {
                return this.resultIdField;
            }
            set {
                if ((object.ReferenceEquals(this.resultIdField, value) != true)) {
                    this.resultIdField = value;
                    this.RaisePropertyChanged("resultId");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectorSubmitDataSource", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class ConnectorSubmitDataSource : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ClientIDField;
        
        private bool IsPersistentField;
        
        private string LoginNameField;
        
        private string PasswordField;
        
        private int appIDField;
        
        private int connectorIDField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> dataField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> dataAttributeField;
        
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>> entityGuidField;
        
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<string>>>> entityHashField;
        
        private string entityNameField;
        
        private bool forceSubmitField;
        
        private int pageIDField;
        
        private int pageVersionField;
        
        private string trackingIDField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientID {
            get {
                return this.ClientIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientIDField, value) != true)) {
                    this.ClientIDField = value;
                    this.RaisePropertyChanged("ClientID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPersistent {
            get {
                return this.IsPersistentField;
            }
            set {
                if ((this.IsPersistentField.Equals(value) != true)) {
                    this.IsPersistentField = value;
                    this.RaisePropertyChanged("IsPersistent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoginName {
            get {
                return this.LoginNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LoginNameField, value) != true)) {
                    this.LoginNameField = value;
                    this.RaisePropertyChanged("LoginName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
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
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> data {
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
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> dataAttribute {
            get {
                return this.dataAttributeField;
            }
            set {
                if ((object.ReferenceEquals(this.dataAttributeField, value) != true)) {
                    this.dataAttributeField = value;
                    this.RaisePropertyChanged("dataAttribute");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>> entityGuid {
            get {
                return this.entityGuidField;
            }
            set {
                if ((object.ReferenceEquals(this.entityGuidField, value) != true)) {
                    this.entityGuidField = value;
                    this.RaisePropertyChanged("entityGuid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<string>>>> entityHash {
            get {
                return this.entityHashField;
            }
            set {
                if ((object.ReferenceEquals(this.entityHashField, value) != true)) {
                    this.entityHashField = value;
                    this.RaisePropertyChanged("entityHash");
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
        public bool forceSubmit {
            get {
                return this.forceSubmitField;
            }
            set {
                if ((this.forceSubmitField.Equals(value) != true)) {
                    this.forceSubmitField = value;
                    this.RaisePropertyChanged("forceSubmit");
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
        public int pageVersion {
            get {
                return this.pageVersionField;
            }
            set {
                if ((this.pageVersionField.Equals(value) != true)) {
                    this.pageVersionField = value;
                    this.RaisePropertyChanged("pageVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string trackingID {
            get {
                return this.trackingIDField;
            }
            set {
                if ((object.ReferenceEquals(this.trackingIDField, value) != true)) {
                    this.trackingIDField = value;
                    this.RaisePropertyChanged("trackingID");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ControlData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CustomList))]
    public partial class ControlData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> childValuesField;
        
        private int controlIDField;
        
        private System.Collections.Generic.List<object> controlValueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.ControlData> childValues {
            get {
                return this.childValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.childValuesField, value) != true)) {
                    this.childValuesField = value;
                    this.RaisePropertyChanged("childValues");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int controlID {
            get {
                return this.controlIDField;
            }
            set {
                if ((this.controlIDField.Equals(value) != true)) {
                    this.controlIDField = value;
                    this.RaisePropertyChanged("controlID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<object> controlValue {
            get {
                return this.controlValueField;
            }
            set {
                if ((object.ReferenceEquals(this.controlValueField, value) != true)) {
                    this.controlValueField = value;
                    this.RaisePropertyChanged("controlValue");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomList", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class CustomList : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomObject> listField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomObject> list {
            get {
                return this.listField;
            }
            set {
                if ((object.ReferenceEquals(this.listField, value) != true)) {
                    this.listField = value;
                    this.RaisePropertyChanged("list");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomObject", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CustomList))]
    public partial class CustomObject : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object dataField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object data {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class EntityData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomDictionary> dataField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomDictionary> data {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomDictionary", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class CustomDictionary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomKeyValuePair> dataField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.CustomKeyValuePair> data {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomKeyValuePair", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CustomDictionary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BraraTor.MMPServiceClient.CustomList))]
    public partial class CustomKeyValuePair : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string KeyField;
        
        private object ValueField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                if ((object.ReferenceEquals(this.KeyField, value) != true)) {
                    this.KeyField = value;
                    this.RaisePropertyChanged("Key");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Value {
            get {
                return this.ValueField;
            }
            set {
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginUserInfo", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class LoginUserInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string FirstNameField;
        
        private string LastNameField;
        
        private string LoginTokenField;
        
        private System.Nullable<System.DateTime> LoginTokenExpireTimeField;
        
        private string UserNameField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.UserRole> rolesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName {
            get {
                return this.FirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FirstNameField, value) != true)) {
                    this.FirstNameField = value;
                    this.RaisePropertyChanged("FirstName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastName {
            get {
                return this.LastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LastNameField, value) != true)) {
                    this.LastNameField = value;
                    this.RaisePropertyChanged("LastName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoginToken {
            get {
                return this.LoginTokenField;
            }
            set {
                if ((object.ReferenceEquals(this.LoginTokenField, value) != true)) {
                    this.LoginTokenField = value;
                    this.RaisePropertyChanged("LoginToken");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LoginTokenExpireTime {
            get {
                return this.LoginTokenExpireTimeField;
            }
            set {
                if ((this.LoginTokenExpireTimeField.Equals(value) != true)) {
                    this.LoginTokenExpireTimeField = value;
                    this.RaisePropertyChanged("LoginTokenExpireTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.UserRole> roles {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectorRegistrationResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class ConnectorRegistrationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int statusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int status {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectorForgotPasswordResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class ConnectorForgotPasswordResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string messageField;
        
        private BraraTor.MMPServiceClient.ForgotPasswordStatus statusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string message {
            get {
                return this.messageField;
            }
            set {
                if ((object.ReferenceEquals(this.messageField, value) != true)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("message");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.ForgotPasswordStatus status {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="MMPTasksResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class MMPTasksResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Exception errorField;
        
        private string statusResultField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Exception error {
            get {
                return this.errorField;
            }
            set {
                if ((object.ReferenceEquals(this.errorField, value) != true)) {
                    this.errorField = value;
                    this.RaisePropertyChanged("error");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string statusResult {
            get {
                return this.statusResultField;
            }
            set {
                if ((object.ReferenceEquals(this.statusResultField, value) != true)) {
                    this.statusResultField = value;
                    this.RaisePropertyChanged("statusResult");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="MMPTaskModifiedResult", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class MMPTaskModifiedResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int appIDField;
        
        private System.Exception errorField;
        
        private string statusResultField;
        
        private int taskIDField;
        
        private string taskStatusField;
        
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
        public System.Exception error {
            get {
                return this.errorField;
            }
            set {
                if ((object.ReferenceEquals(this.errorField, value) != true)) {
                    this.errorField = value;
                    this.RaisePropertyChanged("error");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string statusResult {
            get {
                return this.statusResultField;
            }
            set {
                if ((object.ReferenceEquals(this.statusResultField, value) != true)) {
                    this.statusResultField = value;
                    this.RaisePropertyChanged("statusResult");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int taskID {
            get {
                return this.taskIDField;
            }
            set {
                if ((this.taskIDField.Equals(value) != true)) {
                    this.taskIDField = value;
                    this.RaisePropertyChanged("taskID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string taskStatus {
            get {
                return this.taskStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.taskStatusField, value) != true)) {
                    this.taskStatusField = value;
                    this.RaisePropertyChanged("taskStatus");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchUser", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class SearchUser : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string addressField;
        
        private int connectorIDField;
        
        private string connectorNameField;
        
        private string connectorTitleField;
        
        private string departmentField;
        
        private string displayNameField;
        
        private string emailField;
        
        private string firstNameField;
        
        private string fullNameField;
        
        private System.Nullable<System.DateTime> joiningDateField;
        
        private string lastNameField;
        
        private string loginIdField;
        
        private string middleNameField;
        
        private string positionField;
        
        private byte[] profilePictureField;
        
        private string reportToField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.UserRole> rolesField;
        
        private string userNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string address {
            get {
                return this.addressField;
            }
            set {
                if ((object.ReferenceEquals(this.addressField, value) != true)) {
                    this.addressField = value;
                    this.RaisePropertyChanged("address");
                }
            }
        }
        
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
        public string connectorName {
            get {
                return this.connectorNameField;
            }
            set {
                if ((object.ReferenceEquals(this.connectorNameField, value) != true)) {
                    this.connectorNameField = value;
                    this.RaisePropertyChanged("connectorName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string connectorTitle {
            get {
                return this.connectorTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.connectorTitleField, value) != true)) {
                    this.connectorTitleField = value;
                    this.RaisePropertyChanged("connectorTitle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string department {
            get {
                return this.departmentField;
            }
            set {
                if ((object.ReferenceEquals(this.departmentField, value) != true)) {
                    this.departmentField = value;
                    this.RaisePropertyChanged("department");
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
        public string email {
            get {
                return this.emailField;
            }
            set {
                if ((object.ReferenceEquals(this.emailField, value) != true)) {
                    this.emailField = value;
                    this.RaisePropertyChanged("email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.firstNameField, value) != true)) {
                    this.firstNameField = value;
                    this.RaisePropertyChanged("firstName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fullName {
            get {
                return this.fullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.fullNameField, value) != true)) {
                    this.fullNameField = value;
                    this.RaisePropertyChanged("fullName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> joiningDate {
            get {
                return this.joiningDateField;
            }
            set {
                if ((this.joiningDateField.Equals(value) != true)) {
                    this.joiningDateField = value;
                    this.RaisePropertyChanged("joiningDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                if ((object.ReferenceEquals(this.lastNameField, value) != true)) {
                    this.lastNameField = value;
                    this.RaisePropertyChanged("lastName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string loginId {
            get {
                return this.loginIdField;
            }
            set {
                if ((object.ReferenceEquals(this.loginIdField, value) != true)) {
                    this.loginIdField = value;
                    this.RaisePropertyChanged("loginId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string middleName {
            get {
                return this.middleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.middleNameField, value) != true)) {
                    this.middleNameField = value;
                    this.RaisePropertyChanged("middleName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string position {
            get {
                return this.positionField;
            }
            set {
                if ((object.ReferenceEquals(this.positionField, value) != true)) {
                    this.positionField = value;
                    this.RaisePropertyChanged("position");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] profilePicture {
            get {
                return this.profilePictureField;
            }
            set {
                if ((object.ReferenceEquals(this.profilePictureField, value) != true)) {
                    this.profilePictureField = value;
                    this.RaisePropertyChanged("profilePicture");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string reportTo {
            get {
                return this.reportToField;
            }
            set {
                if ((object.ReferenceEquals(this.reportToField, value) != true)) {
                    this.reportToField = value;
                    this.RaisePropertyChanged("reportTo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.UserRole> roles {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="UserRole", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.Extension")]
    public partial class UserRole : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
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
