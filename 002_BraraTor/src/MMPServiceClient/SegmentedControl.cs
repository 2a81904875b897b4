namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SegmentedControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class SegmentedControl : Control {
        
        private bool autoSelectFirstField;
        
        private int buttonsPerRowField;
        
        private string displayExpressionField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private DataSource itemsField;
        
        private string labelColorField;
        
        private bool multiSelectField;
        
        private string selectedColorField;
        
        private string selectedTextColorField;
        
        private string selectedValueField;
        
        private string textColorField;
        
        private string valueExpressionField;
        
        private Align xAlignField;
        
        private Align yAlignField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool autoSelectFirst {
            get {
                return this.autoSelectFirstField;
            }
            set {
                if ((this.autoSelectFirstField.Equals(value) != true)) {
                    this.autoSelectFirstField = value;
                    this.RaisePropertyChanged("autoSelectFirst");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int buttonsPerRow {
            get {
                return this.buttonsPerRowField;
            }
            set {
                if ((this.buttonsPerRowField.Equals(value) != true)) {
                    this.buttonsPerRowField = value;
                    this.RaisePropertyChanged("buttonsPerRow");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string displayExpression {
            get {
                return this.displayExpressionField;
            }
            set {
                if ((object.ReferenceEquals(this.displayExpressionField, value) != true)) {
                    this.displayExpressionField = value;
                    this.RaisePropertyChanged("displayExpression");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontDecoration {
            get {
                return this.fontDecorationField;
            }
            set {
                if ((object.ReferenceEquals(this.fontDecorationField, value) != true)) {
                    this.fontDecorationField = value;
                    this.RaisePropertyChanged("fontDecoration");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontName {
            get {
                return this.fontNameField;
            }
            set {
                if ((object.ReferenceEquals(this.fontNameField, value) != true)) {
                    this.fontNameField = value;
                    this.RaisePropertyChanged("fontName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal fontSize {
            get {
                return this.fontSizeField;
            }
            set {
                if ((this.fontSizeField.Equals(value) != true)) {
                    this.fontSizeField = value;
                    this.RaisePropertyChanged("fontSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fontStyle {
            get {
                return this.fontStyleField;
            }
            set {
                if ((object.ReferenceEquals(this.fontStyleField, value) != true)) {
                    this.fontStyleField = value;
                    this.RaisePropertyChanged("fontStyle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DataSource items {
            get {
                return this.itemsField;
            }
            set {
                if ((object.ReferenceEquals(this.itemsField, value) != true)) {
                    this.itemsField = value;
                    this.RaisePropertyChanged("items");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool multiSelect {
            get {
                return this.multiSelectField;
            }
            set {
                if ((this.multiSelectField.Equals(value) != true)) {
                    this.multiSelectField = value;
                    this.RaisePropertyChanged("multiSelect");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedColor {
            get {
                return this.selectedColorField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedColorField, value) != true)) {
                    this.selectedColorField = value;
                    this.RaisePropertyChanged("selectedColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedTextColor {
            get {
                return this.selectedTextColorField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedTextColorField, value) != true)) {
                    this.selectedTextColorField = value;
                    this.RaisePropertyChanged("selectedTextColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string selectedValue {
            get {
                return this.selectedValueField;
            }
            set {
                if ((object.ReferenceEquals(this.selectedValueField, value) != true)) {
                    this.selectedValueField = value;
                    this.RaisePropertyChanged("selectedValue");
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
        public string valueExpression {
            get {
                return this.valueExpressionField;
            }
            set {
                if ((object.ReferenceEquals(this.valueExpressionField, value) != true)) {
                    this.valueExpressionField = value;
                    this.RaisePropertyChanged("valueExpression");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Align xAlign {
            get {
                return this.xAlignField;
            }
            set {
                if ((this.xAlignField.Equals(value) != true)) {
                    this.xAlignField = value;
                    this.RaisePropertyChanged("xAlign");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Align yAlign {
            get {
                return this.yAlignField;
            }
            set {
                if ((this.yAlignField.Equals(value) != true)) {
                    this.yAlignField = value;
                    this.RaisePropertyChanged("yAlign");
                }
            }
        }
    }
}
