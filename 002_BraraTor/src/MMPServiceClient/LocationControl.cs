namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LocationControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class LocationControl : Control {
        
        private bool allowLocationNameUpdateField;
        
        private bool allowManualEditingField;
        
        private bool allowRefreshField;
        
        private bool allowUpdateLocationField;

        private string buttonPositionField;
        
        private bool fetchLocationNameField;
        
        private TextBoxControl latitudeTextboxField;

        private TextBoxControl longitudeTextboxField;

        private ButtonControl mapButtonField;
        
        private TextBoxControl nameTextboxField;
        
        private ButtonControl refreshButtonField;
        
        private bool updateOnLoadField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowLocationNameUpdate {
            get {
                return this.allowLocationNameUpdateField;
            }
            set {
                if ((this.allowLocationNameUpdateField.Equals(value) != true)) {
                    this.allowLocationNameUpdateField = value;
                    this.RaisePropertyChanged("allowLocationNameUpdate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowManualEditing {
            get {
                return this.allowManualEditingField;
            }
            set {
                if ((this.allowManualEditingField.Equals(value) != true)) {
                    this.allowManualEditingField = value;
                    this.RaisePropertyChanged("allowManualEditing");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowRefresh {
            get {
                return this.allowRefreshField;
            }
            set {
                if ((this.allowRefreshField.Equals(value) != true)) {
                    this.allowRefreshField = value;
                    this.RaisePropertyChanged("allowRefresh");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowUpdateLocation {
            get {
                return this.allowUpdateLocationField;
            }
            set {
                if ((this.allowUpdateLocationField.Equals(value) != true)) {
                    this.allowUpdateLocationField = value;
                    this.RaisePropertyChanged("allowUpdateLocation");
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
        public bool fetchLocationName {
            get {
                return this.fetchLocationNameField;
            }
            set {
                if ((this.fetchLocationNameField.Equals(value) != true)) {
                    this.fetchLocationNameField = value;
                    this.RaisePropertyChanged("fetchLocationName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl latitudeTextbox {
            get {
                return this.latitudeTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.latitudeTextboxField, value) != true)) {
                    this.latitudeTextboxField = value;
                    this.RaisePropertyChanged("latitudeTextbox");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl longitudeTextbox {
            get {
                return this.longitudeTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.longitudeTextboxField, value) != true)) {
                    this.longitudeTextboxField = value;
                    this.RaisePropertyChanged("longitudeTextbox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl mapButton {
            get {
                return this.mapButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.mapButtonField, value) != true)) {
                    this.mapButtonField = value;
                    this.RaisePropertyChanged("mapButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl nameTextbox {
            get {
                return this.nameTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.nameTextboxField, value) != true)) {
                    this.nameTextboxField = value;
                    this.RaisePropertyChanged("nameTextbox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl refreshButton {
            get {
                return this.refreshButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.refreshButtonField, value) != true)) {
                    this.refreshButtonField = value;
                    this.RaisePropertyChanged("refreshButton");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool updateOnLoad {
            get {
                return this.updateOnLoadField;
            }
            set {
                if ((this.updateOnLoadField.Equals(value) != true)) {
                    this.updateOnLoadField = value;
                    this.RaisePropertyChanged("updateOnLoad");
                }
            }
        }
    }
}
