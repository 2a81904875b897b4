/*
 * Multi-line editor that adds font, alignment, placeholder-colour and editability wrappers. Its
 * value and validation members for forms work over Text. Font, HorizontalTextAlignment and
 * MaximumHeight are only stored by this class; nothing here applies them to the editor.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Multi-line text input that grows with its text up to MaximumHeight (negative: no limit).
    /// </summary>
    public class MiracleEditor : Editor, IMiracleBindableObject, IMiracleEditableControl
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiracleEditor), Font.Default);

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(MiracleEditor), TextAlignment.Start);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public Color PlaceholderTextColor
        {
            get { return PlaceholderColor; }
            set { PlaceholderColor = value; }
        }

        /// <summary>
        /// Inverts IsReadOnly, so setting IsEditable to false makes the editor read-only.
        /// </summary>
        public bool IsEditable
        {
            get { return !IsReadOnly; }
            set { IsReadOnly = !value; }
        }

        /// <summary>
        /// The default of -1 stands for no height limit.
        /// </summary>
        public double MaximumHeight { get; set; } = -1;

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Text");
        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        public bool Validate()
        {
            // A required editor fails on null or empty text; text made of spaces only passes.
            return !IsRequired || !string.IsNullOrEmpty(Text);
        }

        public object GetValue()
        {
            return Text;
        }

        public void SetValue(object value)
        {
            // Non-string values go through ToString, which uses the current culture, so 3.5 may
            // show as "3,5".
            Text = value == null ? null : value.ToString();
        }
    }
}
