namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SignatureControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class SignatureControl : Control {
        
        private string signatureColorField;
        
        private string signatureImageUriField;

        private string signatureNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string signatureColor {
            get {
                return this.signatureColorField;
            }
            set {
                if ((object.ReferenceEquals(this.signatureColorField, value) != true)) {
                    this.signatureColorField = value;
                    this.RaisePropertyChanged("signatureColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string signatureImageUri {
            get {
                return this.signatureImageUriField;
            }
            set {
                if ((object.ReferenceEquals(this.signatureImageUriField, value) != true)) {
                    this.signatureImageUriField = value;
                    this.RaisePropertyChanged("signatureImageUri");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string signatureName {
            get {
                return this.signatureNameField;
            }
            set {
                if ((object.ReferenceEquals(this.signatureNameField, value) != true)) {
                    this.signatureNameField = value;
                    this.RaisePropertyChanged("signatureName");
                }
            }
        }
    }
}
