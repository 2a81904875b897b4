/*
 * Declares the appearance settings of a signature pad as bindable properties and does no drawing
 * itself. Each CLR property only reads or writes its BindableProperty through GetValue and
 * SetValue, so a value can come from a binding, a style or direct assignment and is stored in one
 * place. Texts default to null, colors to Color.Default and StrokeWidth to 0f.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Controls.Custom.SignaturePad
{
    /// <summary>
    /// Look of a signature pad: caption, clear label, prompt, signature line and stroke.
    /// </summary>
    public class SignaturePadView : View
    {
        /// <summary>
        /// The name string passed to Create must equal the CLR property name, because change
        /// notifications for bindings are raised under that name.
        /// </summary>
        public static readonly BindableProperty CaptionTextProperty =
            BindableProperty.Create("CaptionText", typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty CaptionTextColorProperty =
            BindableProperty.Create("CaptionTextColor", typeof(Color), typeof(SignaturePadView), Color.Default);

        public static readonly BindableProperty ClearTextProperty =
            BindableProperty.Create("ClearText", typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty ClearTextColorProperty =
            BindableProperty.Create("ClearTextColor", typeof(Color), typeof(SignaturePadView), Color.Default);

        public static readonly BindableProperty PromptTextProperty =
            BindableProperty.Create("PromptText", typeof(string), typeof(SignaturePadView), null);

        public static readonly BindableProperty PromptTextColorProperty =
            BindableProperty.Create("PromptTextColor", typeof(Color), typeof(SignaturePadView), Color.Default);

        /// <summary>
        /// Color.Default is the Xamarin.Forms value meaning no color was chosen, so every color
        /// here starts unset, not black or white.
        /// </summary>
        public static readonly BindableProperty SignatureLineColorProperty =
            BindableProperty.Create("SignatureLineColor", typeof(Color), typeof(SignaturePadView), Color.Default);

        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create("StrokeColor", typeof(Color), typeof(SignaturePadView), Color.Default);

        /// <summary>
        /// The default must be 0f, not 0: Create checks that the default value matches the declared
        /// float type and rejects a boxed int.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create("StrokeWidth", typeof(float), typeof(SignaturePadView), 0f);

        public string CaptionText
        {
            // The cast is safe because the property is declared as string and its default is null.
            get { return (string)GetValue(CaptionTextProperty); }
            set { SetValue(CaptionTextProperty, value); }
        }

        public Color CaptionTextColor
        {
            get { return (Color)GetValue(CaptionTextColorProperty); }
            set { SetValue(CaptionTextColorProperty, value); }
        }

        public string ClearText
        {
            get { return (string)GetValue(ClearTextProperty); }
            set { SetValue(ClearTextProperty, value); }
        }

        public Color ClearTextColor
        {
            get { return (Color)GetValue(ClearTextColorProperty); }
            set { SetValue(ClearTextColorProperty, value); }
        }

        public string PromptText
        {
            get { return (string)GetValue(PromptTextProperty); }
            set { SetValue(PromptTextProperty, value); }
        }

        public Color PromptTextColor
        {
            get { return (Color)GetValue(PromptTextColorProperty); }
            set { SetValue(PromptTextColorProperty, value); }
        }

        public Color SignatureLineColor
        {
            get { return (Color)GetValue(SignatureLineColorProperty); }
            set { SetValue(SignatureLineColorProperty, value); }
        }

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public float StrokeWidth
        {
            // Unboxing needs a float, which the declared type and the 0f default guarantee.
            get { return (float)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }
    }
}
