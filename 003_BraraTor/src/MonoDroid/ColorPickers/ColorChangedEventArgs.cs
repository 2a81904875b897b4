using System;
using global::Android.Graphics;

namespace MonoDroid.ColorPickers
{
    /// <summary>
    /// The colour that was picked.
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public Color Color { get; set; }
    }
}
