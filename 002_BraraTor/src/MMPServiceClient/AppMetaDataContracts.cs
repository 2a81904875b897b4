using System;
using System.Collections.Generic;

#pragma warning disable 3009,3016

using System.Diagnostics;
using System.ServiceModel;

using System.Runtime.Serialization;
using System.ComponentModel;

namespace BraraTor.MMPServiceClient
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TenantApps", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class TenantApps : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.Generic.List<Suite> suitesField;
        
        private string tenantTokenField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Suite> suites {
            get {
                return this.suitesField;
            }
            set {
                if ((object.ReferenceEquals(this.suitesField, value) != true)) {
                    this.suitesField = value;
                    this.RaisePropertyChanged("suites");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string tenantToken {
            get {
                return this.tenantTokenField;
            }
            set {
                if ((object.ReferenceEquals(this.tenantTokenField, value) != true)) {
                    this.tenantTokenField = value;
                    this.RaisePropertyChanged("tenantToken");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Suite", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class Suite : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<App> appsField;
        
        private int suiteIDField;
        
        private string suiteNameField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<App> apps {
            get {
                return this.appsField;
            }
            set {
                if ((object.ReferenceEquals(this.appsField, value) != true)) {
                    this.appsField = value;
                    this.RaisePropertyChanged("apps");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int suiteID {
            get {
                return this.suiteIDField;
            }
            set {
                if ((this.suiteIDField.Equals(value) != true)) {
                    this.suiteIDField = value;
                    this.RaisePropertyChanged("suiteID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string suiteName {
            get {
                return this.suiteNameField;
            }
            set {
                if ((object.ReferenceEquals(this.suiteNameField, value) != true)) {
                    this.suiteNameField = value;
                    this.RaisePropertyChanged("suiteName");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="App", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class App : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool allowAutoUpdatesField;
        
        private string appCodeField;
        
        private int appIDField;
        
        private string appIconUriField;
        
        private string appNameField;
        
        private CategoryViewMetadata categoryViewMetadataField;
        
        private System.Collections.Generic.List<AppConnector> connectorsField;
        
        private bool enableLocalEntitySyncField;
        
        private int landingPageIDField;
        
        private string navigationBarBackgroundColorField;
        
        private string navigationBarForegroundColorField;
        
        private SettingViewMetadata settingViewMetadataField;
        
        private bool showDraftButtonField;
        
        private bool showNotificationButtonField;
        
        private bool showSettingsButtonField;
        
        private bool showSyncButtonField;
        
        private bool showTaskButtonField;
        
        private int suiteIDField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowAutoUpdates {
            get {
                return this.allowAutoUpdatesField;
            }
            set {
                if ((this.allowAutoUpdatesField.Equals(value) != true)) {
                    this.allowAutoUpdatesField = value;
                    this.RaisePropertyChanged("allowAutoUpdates");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string appCode {
            get {
                return this.appCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.appCodeField, value) != true)) {
                    this.appCodeField = value;
                    this.RaisePropertyChanged("appCode");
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
        public string appIconUri {
            get {
                return this.appIconUriField;
            }
            set {
                if ((object.ReferenceEquals(this.appIconUriField, value) != true)) {
                    this.appIconUriField = value;
                    this.RaisePropertyChanged("appIconUri");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string appName {
            get {
                return this.appNameField;
            }
            set {
                if ((object.ReferenceEquals(this.appNameField, value) != true)) {
                    this.appNameField = value;
                    this.RaisePropertyChanged("appName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public CategoryViewMetadata categoryViewMetadata {
            get {
                return this.categoryViewMetadataField;
            }
            set {
                if ((object.ReferenceEquals(this.categoryViewMetadataField, value) != true)) {
                    this.categoryViewMetadataField = value;
                    this.RaisePropertyChanged("categoryViewMetadata");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppConnector> connectors {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool enableLocalEntitySync {
            get {
                return this.enableLocalEntitySyncField;
            }
            set {
                if ((this.enableLocalEntitySyncField.Equals(value) != true)) {
                    this.enableLocalEntitySyncField = value;
                    this.RaisePropertyChanged("enableLocalEntitySync");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string navigationBarBackgroundColor {
            get {
                return this.navigationBarBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.navigationBarBackgroundColorField, value) != true)) {
                    this.navigationBarBackgroundColorField = value;
                    this.RaisePropertyChanged("navigationBarBackgroundColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string navigationBarForegroundColor {
            get {
                return this.navigationBarForegroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.navigationBarForegroundColorField, value) != true)) {
                    this.navigationBarForegroundColorField = value;
                    this.RaisePropertyChanged("navigationBarForegroundColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SettingViewMetadata settingViewMetadata {
            get {
                return this.settingViewMetadataField;
            }
            set {
                if ((object.ReferenceEquals(this.settingViewMetadataField, value) != true)) {
                    this.settingViewMetadataField = value;
                    this.RaisePropertyChanged("settingViewMetadata");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool showDraftButton {
            get {
                return this.showDraftButtonField;
            }
            set {
                if ((this.showDraftButtonField.Equals(value) != true)) {
                    this.showDraftButtonField = value;
                    this.RaisePropertyChanged("showDraftButton");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool showNotificationButton {
            get {
                return this.showNotificationButtonField;
            }
            set {
                if ((this.showNotificationButtonField.Equals(value) != true)) {
                    this.showNotificationButtonField = value;
                    this.RaisePropertyChanged("showNotificationButton");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool showSettingsButton {
            get {
                return this.showSettingsButtonField;
            }
            set {
                if ((this.showSettingsButtonField.Equals(value) != true)) {
                    this.showSettingsButtonField = value;
                    this.RaisePropertyChanged("showSettingsButton");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool showSyncButton {
            get {
                return this.showSyncButtonField;
            }
            set {
                if ((this.showSyncButtonField.Equals(value) != true)) {
                    this.showSyncButtonField = value;
                    this.RaisePropertyChanged("showSyncButton");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool showTaskButton {
            get {
                return this.showTaskButtonField;
            }
            set {
                if ((this.showTaskButtonField.Equals(value) != true)) {
                    this.showTaskButtonField = value;
                    this.RaisePropertyChanged("showTaskButton");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int suiteID {
            get {
                return this.suiteIDField;
            }
            set {
                if ((this.suiteIDField.Equals(value) != true)) {
                    this.suiteIDField = value;
                    this.RaisePropertyChanged("suiteID");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CategoryViewMetadata", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class CategoryViewMetadata : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string backgroundColorField;
        
        private string backgroundImageField;
        
        private CategoryViewType categoryViewTypeField;
        
        private string labelColorField;
        
        private string labelFontNameField;
        
        private int labelFontSizeField;
        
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
        public CategoryViewType categoryViewType {
            get {
                return this.categoryViewTypeField;
            }
            set {
                if ((this.categoryViewTypeField.Equals(value) != true)) {
                    this.categoryViewTypeField = value;
                    this.RaisePropertyChanged("categoryViewType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string labelColor {
            get {
                return this.labelColorField;
            }
            set {
                if ((object.ReferenceEquals(this.labelColorField, value) != true)) {
                    this.labelColorField = value;
                    this.RaisePropertyChanged("labelColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string labelFontName {
            get {
                return this.labelFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.labelFontNameField, value) != true)) {
                    this.labelFontNameField = value;
                    this.RaisePropertyChanged("labelFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int labelFontSize {
            get {
                return this.labelFontSizeField;
            }
            set {
                if ((this.labelFontSizeField.Equals(value) != true)) {
                    this.labelFontSizeField = value;
                    this.RaisePropertyChanged("labelFontSize");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SettingViewMetadata", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class SettingViewMetadata : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string backgroundColorField;
        
        private string backgroundImageField;
        
        private string buttonFontNameField;
        
        private int buttonFontSizeField;
        
        private string buttonTextColorField;
        
        private string controlFontNameField;
        
        private int controlFontSizeField;
        
        private string controlTextColorField;
        
        private string headingFontNameField;
        
        private int headingFontSizeField;
        
        private string headingTextColorField;
        
        private string labelFontNameField;
        
        private int labelFontSizeField;
        
        private string labelTextColorField;
        
        private string sectionFontNameField;
        
        private int sectionFontSizeField;
        
        private string sectionTextColorField;
        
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
        public string buttonFontName {
            get {
                return this.buttonFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.buttonFontNameField, value) != true)) {
                    this.buttonFontNameField = value;
                    this.RaisePropertyChanged("buttonFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int buttonFontSize {
            get {
                return this.buttonFontSizeField;
            }
            set {
                if ((this.buttonFontSizeField.Equals(value) != true)) {
                    this.buttonFontSizeField = value;
                    this.RaisePropertyChanged("buttonFontSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string buttonTextColor {
            get {
                return this.buttonTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.buttonTextColorField, value) != true)) {
                    this.buttonTextColorField = value;
                    this.RaisePropertyChanged("buttonTextColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string controlFontName {
            get {
                return this.controlFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.controlFontNameField, value) != true)) {
                    this.controlFontNameField = value;
                    this.RaisePropertyChanged("controlFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int controlFontSize {
            get {
                return this.controlFontSizeField;
            }
            set {
                if ((this.controlFontSizeField.Equals(value) != true)) {
                    this.controlFontSizeField = value;
                    this.RaisePropertyChanged("controlFontSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string controlTextColor {
            get {
                return this.controlTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.controlTextColorField, value) != true)) {
                    this.controlTextColorField = value;
                    this.RaisePropertyChanged("controlTextColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string headingFontName {
            get {
                return this.headingFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.headingFontNameField, value) != true)) {
                    this.headingFontNameField = value;
                    this.RaisePropertyChanged("headingFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int headingFontSize {
            get {
                return this.headingFontSizeField;
            }
            set {
                if ((this.headingFontSizeField.Equals(value) != true)) {
                    this.headingFontSizeField = value;
                    this.RaisePropertyChanged("headingFontSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string headingTextColor {
            get {
                return this.headingTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.headingTextColorField, value) != true)) {
                    this.headingTextColorField = value;
                    this.RaisePropertyChanged("headingTextColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string labelFontName {
            get {
                return this.labelFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.labelFontNameField, value) != true)) {
                    this.labelFontNameField = value;
                    this.RaisePropertyChanged("labelFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int labelFontSize {
            get {
                return this.labelFontSizeField;
            }
            set {
                if ((this.labelFontSizeField.Equals(value) != true)) {
                    this.labelFontSizeField = value;
                    this.RaisePropertyChanged("labelFontSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string labelTextColor {
            get {
                return this.labelTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.labelTextColorField, value) != true)) {
                    this.labelTextColorField = value;
                    this.RaisePropertyChanged("labelTextColor");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sectionFontName {
            get {
                return this.sectionFontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.sectionFontNameField, value) != true)) {
                    this.sectionFontNameField = value;
                    this.RaisePropertyChanged("sectionFontName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int sectionFontSize {
            get {
                return this.sectionFontSizeField;
            }
            set {
                if ((this.sectionFontSizeField.Equals(value) != true)) {
                    this.sectionFontSizeField = value;
                    this.RaisePropertyChanged("sectionFontSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sectionTextColor {
            get {
                return this.sectionTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.sectionTextColorField, value) != true)) {
                    this.sectionTextColorField = value;
                    this.RaisePropertyChanged("sectionTextColor");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AppConnector", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class AppConnector : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private int appIDField;
        
        private int connectorIDField;
        
        private string connectorNameField;
        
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AppMetaData", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class AppMetaData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private App appField;
        
        private System.Collections.Generic.List<AppCategory> appCategoriesField;
        
        private System.Collections.Generic.List<Entity> appEntitesField;
        
        private System.Collections.Generic.List<AppPage> appPagesField;

        private System.Collections.Generic.List<AppSetting> appSettingsField;
        
        private System.Collections.Generic.List<Asset> assetsField;
        
        private NavigationPage categoryPageField;
        
        private CategoryViewType categoryViewTypeField;
        
        private ContentPage loginPageField;

        private System.DateTime timeStampField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public App app {
            get {
                return this.appField;
            }
            set {
                if ((object.ReferenceEquals(this.appField, value) != true)) {
                    this.appField = value;
                    this.RaisePropertyChanged("app");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppCategory> appCategories {
            get {
                return this.appCategoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.appCategoriesField, value) != true)) {
                    this.appCategoriesField = value;
                    this.RaisePropertyChanged("appCategories");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Entity> appEntites {
            get {
                return this.appEntitesField;
            }
            set {
                if ((object.ReferenceEquals(this.appEntitesField, value) != true)) {
                    this.appEntitesField = value;
                    this.RaisePropertyChanged("appEntites");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppPage> appPages
        {
            get
            {
                return this.appPagesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.appPagesField, value) != true))
                {
                    this.appPagesField = value;
                    this.RaisePropertyChanged("appPages");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AppSetting> appSettings {
            get {
                return this.appSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.appSettingsField, value) != true)) {
                    this.appSettingsField = value;
                    this.RaisePropertyChanged("appSettings");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Asset> assets {
            get {
                return this.assetsField;
            }
            set {
                if ((object.ReferenceEquals(this.assetsField, value) != true)) {
                    this.assetsField = value;
                    this.RaisePropertyChanged("assets");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public NavigationPage categoryPage {
            get {
                return this.categoryPageField;
            }
            set {
                if ((object.ReferenceEquals(this.categoryPageField, value) != true)) {
                    this.categoryPageField = value;
                    this.RaisePropertyChanged("categoryPage");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public CategoryViewType categoryViewType {
            get {
                return this.categoryViewTypeField;
            }
            set {
                if ((this.categoryViewTypeField.Equals(value) != true)) {
                    this.categoryViewTypeField = value;
                    this.RaisePropertyChanged("categoryViewType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ContentPage loginPage {
            get {
                return this.loginPageField;
            }
            set {
                if ((object.ReferenceEquals(this.loginPageField, value) != true)) {
                    this.loginPageField = value;
                    this.RaisePropertyChanged("loginPage");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    [System.Runtime.Serialization.DataContractAttribute(Name="NavigationPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class NavigationPage : AppPage {
        
        private string backButtonTitleField;
        
        private bool hasNavigationBarField;
        
        private System.Collections.Generic.List<Page> pagesField;
        
        private Page rootPageField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string backButtonTitle {
            get {
                return this.backButtonTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.backButtonTitleField, value) != true)) {
                    this.backButtonTitleField = value;
                    this.RaisePropertyChanged("backButtonTitle");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool hasNavigationBar {
            get {
                return this.hasNavigationBarField;
            }
            set {
                if ((this.hasNavigationBarField.Equals(value) != true)) {
                    this.hasNavigationBarField = value;
                    this.RaisePropertyChanged("hasNavigationBar");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Page> pages {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Page rootPage {
            get {
                return this.rootPageField;
            }
            set {
                if ((object.ReferenceEquals(this.rootPageField, value) != true)) {
                    this.rootPageField = value;
                    this.RaisePropertyChanged("rootPage");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContentPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public partial class ContentPage : AppPage {
        
        private Page pageField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
    }
}
