namespace BraraTor.MMPServiceClient {
    using System.Runtime.Serialization;     
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AutoCompleteControl", Namespace="http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class AutoCompleteControl : Control {
        private bool allowUnbindDataField;
        
        private bool autoSelectFirstField;
        
        private bool autoSizeField;
        
        private string displayExpressionField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private DataSource itemsField;
        
        private string labelPositionField;
        
        private string labelTextField;
        
        private int lineCountField;
        
        private string searchBoxBackgroundColorField;
        
        private string searchBoxForegroundColorField;
        
        private int selectedIndexField;
        
        private bool showLabelField;
        
        private string suggestionsBackgroundColorField;
        
        private string suggestionsForegroundColorField;
        
        private string textField;
        
        private string textColorField;
        
        private string typeField;
        
        private string valueExpressionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool allowUnbindData {
            get {
                return this.allowUnbindDataField;
            }
            set {
                if ((this.allowUnbindDataField.Equals(value) != true)) {
                    this.allowUnbindDataField = value;
                    this.RaisePropertyChanged("allowUnbindData");
                }
            }
        }
        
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
        public bool autoSize {
            get {
                return this.autoSizeField;
            }
            set {
                if ((this.autoSizeField.Equals(value) != true)) {
                    this.autoSizeField = value;
                    this.RaisePropertyChanged("autoSize");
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
        public string labelPosition {
            get {
                return this.labelPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.labelPositionField, value) != true)) {
                    this.labelPositionField = value;
                    this.RaisePropertyChanged("labelPosition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string labelText {
            get {
                return this.labelTextField;
            }
            set {
                if ((object.ReferenceEquals(this.labelTextField, value) != true)) {
                    this.labelTextField = value;
                    this.RaisePropertyChanged("labelText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int lineCount {
            get {
                return this.lineCountField;
            }
            set {
                if ((this.lineCountField.Equals(value) != true)) {
                    this.lineCountField = value;
                    this.RaisePropertyChanged("lineCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string searchBoxBackgroundColor {
            get {
                return this.searchBoxBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.searchBoxBackgroundColorField, value) != true)) {
                    this.searchBoxBackgroundColorField = value;
                    this.RaisePropertyChanged("searchBoxBackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string searchBoxForegroundColor {
            get {
                return this.searchBoxForegroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.searchBoxForegroundColorField, value) != true)) {
                    this.searchBoxForegroundColorField = value;
                    this.RaisePropertyChanged("searchBoxForegroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int selectedIndex {
            get {
                return this.selectedIndexField;
            }
            set {
                if ((this.selectedIndexField.Equals(value) != true)) {
                    this.selectedIndexField = value;
                    this.RaisePropertyChanged("selectedIndex");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showLabel {
            get {
                return this.showLabelField;
            }
            set {
                if ((this.showLabelField.Equals(value) != true)) {
                    this.showLabelField = value;
                    this.RaisePropertyChanged("showLabel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string suggestionsBackgroundColor {
            get {
                return this.suggestionsBackgroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.suggestionsBackgroundColorField, value) != true)) {
                    this.suggestionsBackgroundColorField = value;
                    this.RaisePropertyChanged("suggestionsBackgroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string suggestionsForegroundColor {
            get {
                return this.suggestionsForegroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.suggestionsForegroundColorField, value) != true)) {
                    this.suggestionsForegroundColorField = value;
                    this.RaisePropertyChanged("suggestionsForegroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string text {
            get {
                return this.textField;
            }
            set {
                if ((object.ReferenceEquals(this.textField, value) != true)) {
                    this.textField = value;
                    this.RaisePropertyChanged("text");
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
    }
}
