using BraraTor;
using System;
using System.Xml.Serialization;

namespace BraraTor.MMPServiceClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BaseChart", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PieChartControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DonutChartControl))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CartesianChartControl))]
    public class BaseChart : Control {
        
        private bool allowSelectField;
        
        private bool colorEachField;
        
        private string dataSourceField;
        
        private string displayNameField;
        
        private bool drawLabelsInsideField;
        
        private string keyBindingField;
        
        private int labelFontSizeField;
        
        private LabelStyles labelStyleField;
        
        private string labelTextColorField;
        
        private string paletteField;
        
        private bool showBottomAxisField;
        
        private bool showLabelsField;
        
        private bool showLeftAxisField;
        
        private bool showLegendField;
        
        private bool showRightAxisField;
        
        private bool showTopAxisField;
        
        private string textColorField;
        
        private string valueBindingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowSelect {
            get {
                return this.allowSelectField;
            }
            set {
                if ((this.allowSelectField.Equals(value) != true)) {
                    this.allowSelectField = value;
                    this.RaisePropertyChanged("allowSelect");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool colorEach {
            get {
                return this.colorEachField;
            }
            set {
                if ((this.colorEachField.Equals(value) != true)) {
                    this.colorEachField = value;
                    this.RaisePropertyChanged("colorEach");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string dataSource {
            get {
                return this.dataSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.dataSourceField, value) != true)) {
                    this.dataSourceField = value;
                    this.RaisePropertyChanged("dataSource");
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
        public bool drawLabelsInside {
            get {
                return this.drawLabelsInsideField;
            }
            set {
                if ((this.drawLabelsInsideField.Equals(value) != true)) {
                    this.drawLabelsInsideField = value;
                    this.RaisePropertyChanged("drawLabelsInside");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string keyBinding {
            get {
                return this.keyBindingField;
            }
            set {
                if ((object.ReferenceEquals(this.keyBindingField, value) != true)) {
                    this.keyBindingField = value;
                    this.RaisePropertyChanged("keyBinding");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LabelStyles labelStyle {
            get {
                return this.labelStyleField;
            }
            set {
                if ((this.labelStyleField.Equals(value) != true)) {
                    this.labelStyleField = value;
                    this.RaisePropertyChanged("labelStyle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string palette {
            get {
                return this.paletteField;
            }
            set {
                if ((object.ReferenceEquals(this.paletteField, value) != true)) {
                    this.paletteField = value;
                    this.RaisePropertyChanged("palette");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showBottomAxis {
            get {
                return this.showBottomAxisField;
            }
            set {
                if ((this.showBottomAxisField.Equals(value) != true)) {
                    this.showBottomAxisField = value;
                    this.RaisePropertyChanged("showBottomAxis");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showLabels {
            get {
                return this.showLabelsField;
            }
            set {
                if ((this.showLabelsField.Equals(value) != true)) {
                    this.showLabelsField = value;
                    this.RaisePropertyChanged("showLabels");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showLeftAxis {
            get {
                return this.showLeftAxisField;
            }
            set {
                if ((this.showLeftAxisField.Equals(value) != true)) {
                    this.showLeftAxisField = value;
                    this.RaisePropertyChanged("showLeftAxis");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showLegend {
            get {
                return this.showLegendField;
            }
            set {
                if ((this.showLegendField.Equals(value) != true)) {
                    this.showLegendField = value;
                    this.RaisePropertyChanged("showLegend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showRightAxis {
            get {
                return this.showRightAxisField;
            }
            set {
                if ((this.showRightAxisField.Equals(value) != true)) {
                    this.showRightAxisField = value;
                    this.RaisePropertyChanged("showRightAxis");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showTopAxis {
            get {
                return this.showTopAxisField;
            }
            set {
                if ((this.showTopAxisField.Equals(value) != true)) {
                    this.showTopAxisField = value;
                    this.RaisePropertyChanged("showTopAxis");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string textColor {
            get {
                return this.textColorField;
            }
            set {
                if ((object.ReferenceEquals(this.textColorField, value) != true)) {
                    this.textColorField = value;
                    this.RaisePropertyChanged("textColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string valueBinding {
            get {
                return this.valueBindingField;
            }
            set {
                if ((object.ReferenceEquals(this.valueBindingField, value) != true)) {
                    this.valueBindingField = value;
                    this.RaisePropertyChanged("valueBinding");
                }
            }
        }
    }
}
