// Stands in for XLabs.Forms.Controls.CheckBox: a view holding whether it is checked; the platform renderer draws it.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class CheckBox : View
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }
    }
}
