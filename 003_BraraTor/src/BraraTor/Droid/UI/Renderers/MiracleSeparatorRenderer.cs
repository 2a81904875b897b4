/*
 * Registers MiracleSeparatorRenderer as the Android renderer for the XLabs Separator control. It
 * only passes the context to SeparatorRenderer and adds no behaviour of its own.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BraraTor.Droid.UI.Renderers;
using BraraTor.UI.Controls;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DroidColor = Android.Graphics.Color;
using Separator = XLabs.Forms.Controls.Separator;

[assembly: ExportRenderer(typeof(Separator), typeof(MiracleSeparatorRenderer))]
namespace BraraTor.Droid.UI.Renderers
{
    public class MiracleSeparatorRenderer : SeparatorRenderer
    {
        public MiracleSeparatorRenderer(Context context) : base(context)
        {
        }
    }
}
