using BraraTor;
using System;
using System.Xml.Serialization;

namespace BraraTor.MMPServiceClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DonutChartControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class DonutChartControl : BaseChart {

        private string angleRangeField;

        private float innerRadiusFactorField;

        private float radiusFactorField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string angleRange {
            get {
                return this.angleRangeField;
            }
            set {
                if ((object.ReferenceEquals(this.angleRangeField, value) != true)) {
                    this.angleRangeField = value;
                    this.RaisePropertyChanged("angleRange");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float innerRadiusFactor {
            get {
                return this.innerRadiusFactorField;
            }
            set {
                if ((this.innerRadiusFactorField.Equals(value) != true)) {
                    this.innerRadiusFactorField = value;
                    this.RaisePropertyChanged("innerRadiusFactor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float radiusFactor {
            get {
                return this.radiusFactorField;
            }
            set {
                if ((this.radiusFactorField.Equals(value) != true)) {
                    this.radiusFactorField = value;
                    this.RaisePropertyChanged("radiusFactor");
                }
            }
        }
    }
}
