/*
 * Delegate signature for color-change events, carrying the sender and a ColorChangedEventArgs.
 */
using global::Android.Content;
using global::Android.Graphics;
using global::Android.Util;
using global::Android.Views;
using global::MonoDroid.ColorPickers;

namespace MonoDroid.ColorPickers
{
    public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);
}
