namespace BraraTor.MMPServiceClient
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "CarouselPage", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class CarouselPage : AppPage
    {
        private System.Collections.Generic.List<Page> carouselPagesField;

        private Page currentPageField;


        [DataMember()]
        public System.Collections.Generic.List<Page> carouselPages
        {
            get
            {
                return this.carouselPagesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.carouselPagesField, value) != true))
                {
                    this.carouselPagesField = value;
                    this.RaisePropertyChanged("carouselPages");
                }
            }
        }

        [DataMember()]
        public Page currentPage
        {
            get
            {
                return this.currentPageField;
            }
            set
            {
                if ((object.ReferenceEquals(this.currentPageField, value) != true))
                {
                    this.currentPageField = value;
                    this.RaisePropertyChanged("currentPage");
                }
            }
        }

    }

}
