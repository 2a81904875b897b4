/*
 * Shows an AlertDialog holding one EditText filled with the current colour in hex, with alpha
 * digits only when AlphaSliderVisible is set. On Set, the text is trimmed and its '#' removed,
 * then parsed back into a Color. Only six hex digits, or eight while the alpha slider is visible,
 * replace Color and raise ColorChanged. Any other text is dropped with no event, as is Cancel.
 */
using System.Globalization;
using global::Android.App;
using global::Android.Content;
using global::Android.Graphics;
using global::Android.Widget;

namespace MonoDroid.ColorPickers
{
    /// <summary>
    /// A dialog for picking a colour, written as hex digits: #RRGGBB, or #AARRGGBB while the alpha
    /// slider is visible. Set raises ColorChanged with the colour written; Cancel keeps the old one.
    /// </summary>
    public class ColorPickerDialog : Java.Lang.Object
    {
        private readonly Context context;
        private readonly EditText hexColor;

        public ColorPickerDialog(Context context, Color initialColor)
        {
            this.context = context;
            Color = initialColor;
            hexColor = new EditText(context);
        }

        public event ColorChangedEventHandler ColorChanged;

        public Color Color { get; private set; }

        public bool AlphaSliderVisible { get; set; }

        public void Show()
        {
            hexColor.Text = AlphaSliderVisible ? $"#{Color.A:X2}{Color.R:X2}{Color.G:X2}{Color.B:X2}" : $"#{Color.R:X2}{Color.G:X2}{Color.B:X2}";
            new AlertDialog.Builder(context)
                .SetTitle("Pick a Color")
                .SetView(hexColor)
                .SetPositiveButton("Set", (sender, e) =>
                {
                    int argb;
                    var digits = hexColor.Text.Trim().TrimStart('#');
                    if ((digits.Length == 6 || (digits.Length == 8 && AlphaSliderVisible)) && int.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                    {
                        // Six digits get full alpha: "#336699" parses to 0x336699, and OR with
                        // 0xFF000000 gives 0xFF336699. Eight digits keep their own alpha byte,
                        // which HexNumber parsing into an int allows even when the top bit is set.
                        Color = new Color(digits.Length == 6 ? argb | unchecked((int)0xFF000000) : argb);
                        ColorChanged?.Invoke(this, new ColorChangedEventArgs { Color = Color });
                    }
                })
                .SetNegativeButton("Cancel", (sender, e) => { })
                .Show();
        }
    }
}
