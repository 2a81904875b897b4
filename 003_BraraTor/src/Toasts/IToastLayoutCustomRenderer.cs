/*
 * Contract for building a custom Android view for a toast from the hosting activity, the toast
 * type, title, description and a caller-supplied context object.
 */
using MonoDroid.ColorPickers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Toasts.Forms.Plugin.Abstractions;
using static Android.Views.ViewGroup;
using static Android.Widget.RelativeLayout;
using Color = Android.Graphics.Color;

namespace Toasts
{
    public interface IToastLayoutCustomRenderer
    {
        View Render(Activity activity, ToastNotificationType type, string title, string description, object context);
    }
}
