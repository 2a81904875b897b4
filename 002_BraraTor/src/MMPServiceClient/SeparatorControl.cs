using BraraTor;
using System;
using System.Xml.Serialization;

namespace BraraTor.MMPServiceClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SeparatorControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class SeparatorControl : Control {
        
        private Orientations orientationField;
        
        private int spacingAfterField;
        
        private int spacingBeforeField;
        
        private string strokeColorField;
        
        private int thicknessField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Orientations orientation {
            get {
                return this.orientationField;
            }
            set {
                if ((this.orientationField.Equals(value) != true)) {
                    this.orientationField = value;
                    this.RaisePropertyChanged("orientation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int spacingAfter {
            get {
                return this.spacingAfterField;
            }
            set {
                if ((this.spacingAfterField.Equals(value) != true)) {
                    this.spacingAfterField = value;
                    this.RaisePropertyChanged("spacingAfter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int spacingBefore {
            get {
                return this.spacingBeforeField;
            }
            set {
                if ((this.spacingBeforeField.Equals(value) != true)) {
                    this.spacingBeforeField = value;
                    this.RaisePropertyChanged("spacingBefore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string strokeColor {
            get {
                return this.strokeColorField;
            }
            set {
                if ((object.ReferenceEquals(this.strokeColorField, value) != true)) {
                    this.strokeColorField = value;
                    this.RaisePropertyChanged("strokeColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int thickness {
            get {
                return this.thicknessField;
            }
            set {
                if ((this.thicknessField.Equals(value) != true)) {
                    this.thicknessField = value;
                    this.RaisePropertyChanged("thickness");
                }
            }
        }
    }
}
