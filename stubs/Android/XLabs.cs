// Stands in for the Android host's part of XLabs (XLabs.Forms.Droid): the renderers of the XLabs views
// Separator and CheckBox (stubs/XLabs). Plain: the separator's native view is an empty view, the check box's
// an Android check box that follows the element's Checked both ways.
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using AContext = Android.Content.Context;

namespace XLabs.Forms.Controls
{
    public class SeparatorRenderer : ViewRenderer<Separator, global::Android.Views.View>
    {
        public SeparatorRenderer(AContext context) : base(context) { }

        protected override global::Android.Views.View CreateNativeControl() => new global::Android.Views.View(Context);
    }

    public class CheckBoxRenderer : ViewRenderer<CheckBox, global::Android.Widget.CheckBox>
    {
        public CheckBoxRenderer(AContext context) : base(context) { }

        protected override global::Android.Widget.CheckBox CreateNativeControl()
        {
            var box = new global::Android.Widget.CheckBox(Context);
            box.Click += (sender, e) =>
            {
                box.Checked = !box.Checked;
                if (Element != null)
                    Element.Checked = box.Checked;
            };
            return box;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CheckBox> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
                Control.Checked = e.NewElement.Checked;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (Control != null && e.PropertyName == CheckBox.CheckedProperty.PropertyName)
                Control.Checked = Element.Checked;
        }
    }
}
