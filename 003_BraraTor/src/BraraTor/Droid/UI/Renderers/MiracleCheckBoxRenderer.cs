/*
 * Registers a renderer for the XLabs CheckBox that adds no behaviour of its own. Construction and
 * property changes go straight to the XLabs CheckBoxRenderer, so checkboxes render exactly as the
 * base renderer draws them.
 */
using System.ComponentModel;
using Android.Content;
using BraraTor.UI.Controls;
using BraraTor.Droid;
using BraraTor.Droid.UI.Renderers;
using XLabs.Forms.Controls;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(XLabs.Forms.Controls.CheckBox), typeof(BraraTor.Droid.UI.Renderers.MiracleCheckBoxRenderer))]
namespace BraraTor.Droid.UI.Renderers{
    public class MiracleCheckBoxRenderer : CheckBoxRenderer{
        public MiracleCheckBoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
