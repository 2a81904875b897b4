using BraraTor;
using System.Xml.Serialization;

namespace BraraTor.MMPServiceClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CartesianChartControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class CartesianChartControl : BaseChart {
        
        private string colorField;
        
        private string colorsField;
        
        private string compoundingTypeField;
        
        private string keyPropertiesField;
        
        private string titlesField;
        
        private string typeField;
        
        private string typesField;
        
        private string valuePropertiesField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string colors {
            get {
                return this.colorsField;
            }
            set {
                if ((object.ReferenceEquals(this.colorsField, value) != true)) {
                    this.colorsField = value;
                    this.RaisePropertyChanged("colors");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string compoundingType {
            get {
                return this.compoundingTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.compoundingTypeField, value) != true)) {
                    this.compoundingTypeField = value;
                    this.RaisePropertyChanged("compoundingType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string keyProperties {
            get {
                return this.keyPropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.keyPropertiesField, value) != true)) {
                    this.keyPropertiesField = value;
                    this.RaisePropertyChanged("keyProperties");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string titles {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string types {
            get {
                return this.typesField;
            }
            set {
                if ((object.ReferenceEquals(this.typesField, value) != true)) {
                    this.typesField = value;
                    this.RaisePropertyChanged("types");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string valueProperties {
            get {
                return this.valuePropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.valuePropertiesField, value) != true)) {
                    this.valuePropertiesField = value;
                    this.RaisePropertyChanged("valueProperties");
                }
            }
        }
    }
}
