namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BarCodeReaderControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class BarCodeReaderControl : Control {
        
        private bool allowGalleryImageField;
        
        private bool allowProductInformationEditingField;
        
        private ImageControl barCodeImageField;
        
        private string buttonPositionField;
        
        private ButtonControl cameraButtonField;
        
        private TextBoxControl codeTextboxField;
        
        private TextBoxControl detailsTextboxField;
        
        private ButtonControl galleryButtonField;
        
        private string preferredCameraField;
        
        private bool resolveProductInformationField;
        
        private bool showImageField;
        
        private bool submitImageField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowGalleryImage {
            get {
                return this.allowGalleryImageField;
            }
            set {
                if ((this.allowGalleryImageField.Equals(value) != true)) {
                    this.allowGalleryImageField = value;
                    this.RaisePropertyChanged("allowGalleryImage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowProductInformationEditing {
            get {
                return this.allowProductInformationEditingField;
            }
            set {
                if ((this.allowProductInformationEditingField.Equals(value) != true)) {
                    this.allowProductInformationEditingField = value;
                    this.RaisePropertyChanged("allowProductInformationEditing");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ImageControl barCodeImage {
            get {
                return this.barCodeImageField;
            }
            set {
                if ((object.ReferenceEquals(this.barCodeImageField, value) != true)) {
                    this.barCodeImageField = value;
                    this.RaisePropertyChanged("barCodeImage");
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
        public ButtonControl cameraButton {
            get {
                return this.cameraButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.cameraButtonField, value) != true)) {
                    this.cameraButtonField = value;
                    this.RaisePropertyChanged("cameraButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl codeTextbox {
            get {
                return this.codeTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.codeTextboxField, value) != true)) {
                    this.codeTextboxField = value;
                    this.RaisePropertyChanged("codeTextbox");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl detailsTextbox {
            get {
                return this.detailsTextboxField;
            }
            set {
                if ((object.ReferenceEquals(this.detailsTextboxField, value) != true)) {
                    this.detailsTextboxField = value;
                    this.RaisePropertyChanged("detailsTextbox");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl galleryButton {
            get {
                return this.galleryButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.galleryButtonField, value) != true)) {
                    this.galleryButtonField = value;
                    this.RaisePropertyChanged("galleryButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string preferredCamera {
            get {
                return this.preferredCameraField;
            }
            set {
                if ((object.ReferenceEquals(this.preferredCameraField, value) != true)) {
                    this.preferredCameraField = value;
                    this.RaisePropertyChanged("preferredCamera");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool resolveProductInformation {
            get {
                return this.resolveProductInformationField;
            }
            set {
                if ((this.resolveProductInformationField.Equals(value) != true)) {
                    this.resolveProductInformationField = value;
                    this.RaisePropertyChanged("resolveProductInformation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showImage {
            get {
                return this.showImageField;
            }
            set {
                if ((this.showImageField.Equals(value) != true)) {
                    this.showImageField = value;
                    this.RaisePropertyChanged("showImage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool submitImage {
            get {
                return this.submitImageField;
            }
            set {
                if ((this.submitImageField.Equals(value) != true)) {
                    this.submitImageField = value;
                    this.RaisePropertyChanged("submitImage");
                }
            }
        }
    }
}
