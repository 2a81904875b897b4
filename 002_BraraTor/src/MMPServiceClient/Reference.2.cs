namespace BraraTor.MMPServiceClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "TextBoxControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class TextBoxControl : Control {
        private bool autoSizeField;
        private string fontDecorationField;
        private string fontNameField;
        private decimal fontSizeField;
        private string fontStyleField;
        private string labelPositionField;
        private string labelTextField;
        private int lineCountField;
        private string placeholderColorField;
        private bool showLabelField;
        private string textField;
        private string textColorField;
        private string typeField;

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
        public string placeholderColor {
            get {
                return this.placeholderColorField;
            }
            set {
                if ((object.ReferenceEquals(this.placeholderColorField, value) != true)) {
                    this.placeholderColorField = value;
                    this.RaisePropertyChanged("placeholderColor");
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ButtonControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ButtonControl : Control {
        
        private string borderColorField;
        
        private int borderWidthField;
        
        private int buttonRadiusField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string iconField;
        
        private string textField;
        
        private string textColorField;
        
        private string typeField;
        
        private Align xAlignField;
        
        private Align yAlignField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string borderColor {
            get {
                return this.borderColorField;
            }
            set {
                if ((object.ReferenceEquals(this.borderColorField, value) != true)) {
                    this.borderColorField = value;
                    this.RaisePropertyChanged("borderColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int borderWidth {
            get {
                return this.borderWidthField;
            }
            set {
                if ((this.borderWidthField.Equals(value) != true)) {
                    this.borderWidthField = value;
                    this.RaisePropertyChanged("borderWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int buttonRadius {
            get {
                return this.buttonRadiusField;
            }
            set {
                if ((this.buttonRadiusField.Equals(value) != true)) {
                    this.buttonRadiusField = value;
                    this.RaisePropertyChanged("buttonRadius");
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
        public string icon {
            get {
                return this.iconField;
            }
            set {
                if ((object.ReferenceEquals(this.iconField, value) != true)) {
                    this.iconField = value;
                    this.RaisePropertyChanged("icon");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "UploaderControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class UploaderControl : Control {
        
        private ButtonControl browseButtonField;
        
        private string buttonPositionField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string iconField;
        
        private string textField;
        
        private TextBoxControl textBoxField;
        
        private string textColorField;
        
        private string typeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl browseButton {
            get {
                return this.browseButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.browseButtonField, value) != true)) {
                    this.browseButtonField = value;
                    this.RaisePropertyChanged("browseButton");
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
        public string icon {
            get {
                return this.iconField;
            }
            set {
                if ((object.ReferenceEquals(this.iconField, value) != true)) {
                    this.iconField = value;
                    this.RaisePropertyChanged("icon");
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
        public TextBoxControl textBox {
            get {
                return this.textBoxField;
            }
            set {
                if ((object.ReferenceEquals(this.textBoxField, value) != true)) {
                    this.textBoxField = value;
                    this.RaisePropertyChanged("textBox");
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ImagePickerControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ImagePickerControl : Control {
        
        private ButtonControl annotateButtonField;
        
        private string buttonPositionField;
        
        private ButtonControl cameraButtonField;
        
        private bool enableAnnotationField;
        
        private ButtonControl galleryButtonField;
        
        private ImageControl imageField;
        
        private decimal maxImagePixelHeightField;
        
        private decimal maxImagePixelWidthField;
        
        private string preferredCameraField;
        
        private ButtonControl removeButtonField;
        
        private bool showFileNameField;
        
        private TextBoxControl textboxField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl annotateButton {
            get {
                return this.annotateButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.annotateButtonField, value) != true)) {
                    this.annotateButtonField = value;
                    this.RaisePropertyChanged("annotateButton");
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
        public bool enableAnnotation {
            get {
                return this.enableAnnotationField;
            }
            set {
                if ((this.enableAnnotationField.Equals(value) != true)) {
                    this.enableAnnotationField = value;
                    this.RaisePropertyChanged("enableAnnotation");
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
        public ImageControl image {
            get {
                return this.imageField;
            }
            set {
                if ((object.ReferenceEquals(this.imageField, value) != true)) {
                    this.imageField = value;
                    this.RaisePropertyChanged("image");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal maxImagePixelHeight {
            get {
                return this.maxImagePixelHeightField;
            }
            set {
                if ((this.maxImagePixelHeightField.Equals(value) != true)) {
                    this.maxImagePixelHeightField = value;
                    this.RaisePropertyChanged("maxImagePixelHeight");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal maxImagePixelWidth {
            get {
                return this.maxImagePixelWidthField;
            }
            set {
                if ((this.maxImagePixelWidthField.Equals(value) != true)) {
                    this.maxImagePixelWidthField = value;
                    this.RaisePropertyChanged("maxImagePixelWidth");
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
        public ButtonControl removeButton {
            get {
                return this.removeButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.removeButtonField, value) != true)) {
                    this.removeButtonField = value;
                    this.RaisePropertyChanged("removeButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool showFileName {
            get {
                return this.showFileNameField;
            }
            set {
                if ((this.showFileNameField.Equals(value) != true)) {
                    this.showFileNameField = value;
                    this.RaisePropertyChanged("showFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextBoxControl textbox {
            get {
                return this.textboxField;
            }
            set {
                if ((object.ReferenceEquals(this.textboxField, value) != true)) {
                    this.textboxField = value;
                    this.RaisePropertyChanged("textbox");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ImageControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ImageControl : Control {
        
        private string aspectField;
        
        private string sourceField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string aspect {
            get {
                return this.aspectField;
            }
            set {
                if ((object.ReferenceEquals(this.aspectField, value) != true)) {
                    this.aspectField = value;
                    this.RaisePropertyChanged("aspect");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string source {
            get {
                return this.sourceField;
            }
            set {
                if ((object.ReferenceEquals(this.sourceField, value) != true)) {
                    this.sourceField = value;
                    this.RaisePropertyChanged("source");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "RepeaterControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class RepeaterControl : Control {
        
        private ButtonControl addButtonField;
        
        private Position addButtonPositionField;
        
        private string backgroundColorsField;
        
        private Control baseControlField;
        
        private string borderColorField;
        
        private int borderWidthField;
        
        private int defaultItemsField;
        
        private bool isEditableField;
        
        private DataSource itemsField;
        
        private int maxItemsField;
        
        private int minItemsField;
        
        private ButtonControl removeButtonField;
        
        private Position removeButtonPositionField;
        
        private int spacingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl addButton {
            get {
                return this.addButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.addButtonField, value) != true)) {
                    this.addButtonField = value;
                    this.RaisePropertyChanged("addButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Position addButtonPosition {
            get {
                return this.addButtonPositionField;
            }
            set {
                if ((this.addButtonPositionField.Equals(value) != true)) {
                    this.addButtonPositionField = value;
                    this.RaisePropertyChanged("addButtonPosition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backgroundColors {
            get {
                return this.backgroundColorsField;
            }
            set {
                if ((object.ReferenceEquals(this.backgroundColorsField, value) != true)) {
                    this.backgroundColorsField = value;
                    this.RaisePropertyChanged("backgroundColors");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Control baseControl {
            get {
                return this.baseControlField;
            }
            set {
                if ((object.ReferenceEquals(this.baseControlField, value) != true)) {
                    this.baseControlField = value;
                    this.RaisePropertyChanged("baseControl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string borderColor {
            get {
                return this.borderColorField;
            }
            set {
                if ((object.ReferenceEquals(this.borderColorField, value) != true)) {
                    this.borderColorField = value;
                    this.RaisePropertyChanged("borderColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int borderWidth {
            get {
                return this.borderWidthField;
            }
            set {
                if ((this.borderWidthField.Equals(value) != true)) {
                    this.borderWidthField = value;
                    this.RaisePropertyChanged("borderWidth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int defaultItems {
            get {
                return this.defaultItemsField;
            }
            set {
                if ((this.defaultItemsField.Equals(value) != true)) {
                    this.defaultItemsField = value;
                    this.RaisePropertyChanged("defaultItems");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool isEditable {
            get {
                return this.isEditableField;
            }
            set {
                if ((this.isEditableField.Equals(value) != true)) {
                    this.isEditableField = value;
                    this.RaisePropertyChanged("isEditable");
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
        public int maxItems {
            get {
                return this.maxItemsField;
            }
            set {
                if ((this.maxItemsField.Equals(value) != true)) {
                    this.maxItemsField = value;
                    this.RaisePropertyChanged("maxItems");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int minItems {
            get {
                return this.minItemsField;
            }
            set {
                if ((this.minItemsField.Equals(value) != true)) {
                    this.minItemsField = value;
                    this.RaisePropertyChanged("minItems");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ButtonControl removeButton {
            get {
                return this.removeButtonField;
            }
            set {
                if ((object.ReferenceEquals(this.removeButtonField, value) != true)) {
                    this.removeButtonField = value;
                    this.RaisePropertyChanged("removeButton");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Position removeButtonPosition {
            get {
                return this.removeButtonPositionField;
            }
            set {
                if ((this.removeButtonPositionField.Equals(value) != true)) {
                    this.removeButtonPositionField = value;
                    this.RaisePropertyChanged("removeButtonPosition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int spacing {
            get {
                return this.spacingField;
            }
            set {
                if ((this.spacingField.Equals(value) != true)) {
                    this.spacingField = value;
                    this.RaisePropertyChanged("spacing");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "DataSource", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class DataSource : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int IDField;
        
        private string datasourceNameField;
        
        private string datasourceTypeField;
        
        private string datasourceValueField;
        
        private int parentIDField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string datasourceName {
            get {
                return this.datasourceNameField;
            }
            set {
                if ((object.ReferenceEquals(this.datasourceNameField, value) != true)) {
                    this.datasourceNameField = value;
                    this.RaisePropertyChanged("datasourceName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string datasourceType {
            get {
                return this.datasourceTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.datasourceTypeField, value) != true)) {
                    this.datasourceTypeField = value;
                    this.RaisePropertyChanged("datasourceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string datasourceValue {
            get {
                return this.datasourceValueField;
            }
            set {
                if ((object.ReferenceEquals(this.datasourceValueField, value) != true)) {
                    this.datasourceValueField = value;
                    this.RaisePropertyChanged("datasourceValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int parentID {
            get {
                return this.parentIDField;
            }
            set {
                if ((this.parentIDField.Equals(value) != true)) {
                    this.parentIDField = value;
                    this.RaisePropertyChanged("parentID");
                }
            }
        }
        
        private string parentTableField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string parentTable {
            get {
                return this.parentTableField;
            }
            set {
                if ((object.ReferenceEquals(this.parentTableField, value) != true)) {
                    this.parentTableField = value;
                    this.RaisePropertyChanged("parentTable");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ListViewControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ListViewControl : Control {
        
        private ListViewCell cellTemplateField;
        
        private string emptyMessageField;
        
        private bool hasUnevenRowsField;
        
        private DataSource itemsField;
        
        private int rowHeightField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListViewCell cellTemplate {
            get {
                return this.cellTemplateField;
            }
            set {
                if ((object.ReferenceEquals(this.cellTemplateField, value) != true)) {
                    this.cellTemplateField = value;
                    this.RaisePropertyChanged("cellTemplate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string emptyMessage {
            get {
                return this.emptyMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.emptyMessageField, value) != true)) {
                    this.emptyMessageField = value;
                    this.RaisePropertyChanged("emptyMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool hasUnevenRows {
            get {
                return this.hasUnevenRowsField;
            }
            set {
                if ((this.hasUnevenRowsField.Equals(value) != true)) {
                    this.hasUnevenRowsField = value;
                    this.RaisePropertyChanged("hasUnevenRows");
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
        public int rowHeight {
            get {
                return this.rowHeightField;
            }
            set {
                if ((this.rowHeightField.Equals(value) != true)) {
                    this.rowHeightField = value;
                    this.RaisePropertyChanged("rowHeight");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ListViewCell", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class ListViewCell : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.List<Control> controlsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Control> controls {
            get {
                return this.controlsField;
            }
            set {
                if ((object.ReferenceEquals(this.controlsField, value) != true)) {
                    this.controlsField = value;
                    this.RaisePropertyChanged("controls");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name = "DatePickerControl", Namespace = "http://schemas.datacontract.org/2004/07/MMPServices.MetaData")]
    public class DatePickerControl : Control {
        
        private System.Nullable<System.DateTime> dateField;
        
        private string defaultValueTypeField;
        
        private string fontDecorationField;
        
        private string fontNameField;
        
        private decimal fontSizeField;
        
        private string fontStyleField;
        
        private string foregroundColorField;
        
        private string formatField;
        
        private System.DateTime maximumDateField;

        private System.DateTime minimumDateField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> date {
            get {
                return this.dateField;
            }
            set {
                if ((this.dateField.Equals(value) != true)) {
                    this.dateField = value;
                    this.RaisePropertyChanged("date");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string defaultValueType {
            get {
                return this.defaultValueTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.defaultValueTypeField, value) != true)) {
                    this.defaultValueTypeField = value;
                    this.RaisePropertyChanged("defaultValueType");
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
        public string foregroundColor {
            get {
                return this.foregroundColorField;
            }
            set {
                if ((object.ReferenceEquals(this.foregroundColorField, value) != true)) {
                    this.foregroundColorField = value;
                    this.RaisePropertyChanged("foregroundColor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string format {
            get {
                return this.formatField;
            }
            set {
                if ((object.ReferenceEquals(this.formatField, value) != true)) {
                    this.formatField = value;
                    this.RaisePropertyChanged("format");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime maximumDate {
            get {
                return this.maximumDateField;
            }
            set {
                if ((this.maximumDateField.Equals(value) != true)) {
                    this.maximumDateField = value;
                    this.RaisePropertyChanged("maximumDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime minimumDate {
            get {
                return this.minimumDateField;
            }
            set {
                if ((this.minimumDateField.Equals(value) != true)) {
                    this.minimumDateField = value;
                    this.RaisePropertyChanged("minimumDate");
                }
            }
        }
    }
}
