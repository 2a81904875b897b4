namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TabbedPage", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class TabbedPage : BraraTor.MMPServiceClient.AppPage {
        
        private BraraTor.MMPServiceClient.Page currentPageField;
        
        private System.Collections.Generic.List<BraraTor.MMPServiceClient.Page> tabPagesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public BraraTor.MMPServiceClient.Page currentPage {
            get {
                return this.currentPageField;
            }
            set {
                if ((object.ReferenceEquals(this.currentPageField, value) != true)) {
                    this.currentPageField = value;
                    this.RaisePropertyChanged("currentPage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Page> tabPages {
            get {
                return this.tabPagesField;
            }
            set {
                if ((object.ReferenceEquals(this.tabPagesField, value) != true)) {
                    this.tabPagesField = value;
                    this.RaisePropertyChanged("tabPages");
                }
            }
        }
    }
}
