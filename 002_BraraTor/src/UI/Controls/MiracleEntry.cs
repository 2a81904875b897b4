/*
 * Single-line entry whose Font property is copied into the Entry's own FontFamily, FontAttributes
 * and FontSize each time it changes. Its value and validation members for forms work over Text.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Single-line text input of a form.
    /// </summary>
    public class MiracleEntry : Entry, IMiracleBindableObject, IMiracleEditableControl
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiracleEntry), Font.Default, propertyChanged: OnFontChanged);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public Color PlaceholderTextColor
        {
            get { return PlaceholderColor; }
            set { PlaceholderColor = value; }
        }

        private static void OnFontChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (MiracleEntry)bindable;
            var font = (Font)newValue;
            entry.FontFamily = font.FontFamily;
            entry.FontAttributes = font.FontAttributes;
            // Family and attributes are copied on every change. A size of zero or less leaves the
            // entry's current font size as it is.
            if (font.FontSize > 0)
                entry.FontSize = font.FontSize;
        }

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
            // A required entry fails on null or empty text; text made of spaces only passes.
            return !IsRequired || !string.IsNullOrEmpty(Text);
        }

        public object GetValue()
        {
            return Text;
        }

        public void SetValue(object value)
        {
            // Non-string values go through ToString, which uses the current culture; null clears
            // the entry.
            Text = value == null ? null : value.ToString();
        }
    }
}
