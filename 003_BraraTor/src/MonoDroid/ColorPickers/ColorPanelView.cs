/*
 * Delegate signature for panel click events carrying a ColorChangedEventArgs payload.
 */
using global::Android.Content;
using global::Android.Graphics;
using global::Android.Util;
using global::Android.Views;

namespace MonoDroid.ColorPickers
{
    public delegate void PanelClickedEventHandler(object sender, ColorChangedEventArgs e);
}
