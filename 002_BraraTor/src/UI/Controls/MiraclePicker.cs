/*
 * A Picker that adds a bindable Font property, defaulting to Font.Default. This class only stores
 * the value and does not apply it itself.
 */
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Picker drawn in the given font.
    /// </summary>
    public class MiraclePicker : Picker
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiraclePicker), Font.Default);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }
    }
}
