/*
 * A stack layout that adds three bindable styling values: a background image, a border color and a
 * border width. It also carries the form-control bookkeeping shared by the other controls: an
 * optional ID, the ControlDO it was built from, and the hidden and PDF visibility flags.
 * ChildControls is a plain dictionary that whoever builds a subform fills. GetBindableProperty
 * passes the runtime type, so a subclass is looked up as itself.
 */
using System.Collections.Generic;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Stack layout with a background image and a border; as a subform it holds its child
    /// controls keyed by control ID.
    /// </summary>
    public class MiracleStackLayout : StackLayout, IMiracleBindableObject, IMiracleCompoundObject
    {
        /// <summary>
        /// Defaults to null, meaning no background image.
        /// </summary>
        public static readonly BindableProperty BackgroundImageSourceProperty =
            BindableProperty.Create("BackgroundImageSource", typeof(ImageSource), typeof(MiracleStackLayout), null);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(MiracleStackLayout), Color.Default);

        /// <summary>
        /// Zero by default. The value is stored as a float, so the getter's cast needs a boxed
        /// float; a boxed double or int would throw.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create("BorderWidth", typeof(float), typeof(MiracleStackLayout), 0f);

        public ImageSource BackgroundImageSource
        {
            get { return (ImageSource)GetValue(BackgroundImageSourceProperty); }
            set { SetValue(BackgroundImageSourceProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public float BorderWidth
        {
            get { return (float)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// The property is getter-only, so the same dictionary instance lives as long as the
        /// layout, though its entries can change.
        /// </summary>
        public Dictionary<int, View> ChildControls { get; } = new Dictionary<int, View>();

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        /// <summary>
        /// Virtual so that a subclass with a primary value can pass that property's name as a third
        /// argument, as MiracleStepper does with "Value".
        /// </summary>
        public virtual BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property);
        }
    }
}
