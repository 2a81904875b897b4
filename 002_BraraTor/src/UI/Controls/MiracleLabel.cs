/*
 * A Label that adds a bindable FontTypeFace string, which defaults to null, and the ID, control
 * record, hidden flag and PDF flags required by IMiracleBindableObject. It has no other behaviour
 * of its own.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Label drawn in one of the app's own typefaces, named by FontTypeFace.
    /// </summary>
    public class MiracleLabel : Label, IMiracleBindableObject
    {
        public static readonly BindableProperty FontTypeFaceProperty =
            BindableProperty.Create("FontTypeFace", typeof(string), typeof(MiracleLabel), null);

        public string FontTypeFace
        {
            get { return (string)GetValue(FontTypeFaceProperty); }
            set { SetValue(FontTypeFaceProperty, value); }
        }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            // Each control in this folder passes its own main property name here, and for a label
            // that name is Text.
            return UIUtils.GetBindableProperty(GetType(), property, "Text");
        }
    }
}
