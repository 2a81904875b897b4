/*
 * Shows a device position in two text fields and keeps it as one "latitude,longitude" string.
 * After the owner assigns the fields and buttons, ProcessControl stacks a field row and a button
 * row. It hooks the refresh button to initGeoLocator and the map button to a geo: URI built from
 * GetValue. initGeoLocator writes the position into the fields on the main thread. GetValue,
 * SetValue and Validate read or write those same two fields, so the value lives only in their
 * text.
 */
using System;
using BraraTor.Data;
using BraraTor.Logging;
using Plugin.Geolocator;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Latitude and longitude fields filled from the device position, with a button that reads
    /// the position again and one that shows it on a map. The owner assigns the buttons and
    /// fields and then calls ProcessControl. The value is "latitude,longitude".
    /// </summary>
    public class MiracleGeoLocator : MiracleStackLayout, IMiracleEditableControl, IMiracleNullableControl
    {
        private static Logger log = Logger.GetInstance("MiracleGeoLocator");

        public MiracleButton RefreshButton { get; set; }
        public MiracleButton MapButton { get; set; }
        public MiracleEntry LatitudeTextbox { get; set; }
        public MiracleEntry LongitudeTextbox { get; set; }

        /// <summary>
        /// "top" puts the buttons above the fields; anything else puts them below.
        /// </summary>
        public string ButtonPosition { get; set; }

        /// <summary>
        /// Both rows are built from whatever was assigned. A null field or button is left out, and
        /// a row with nothing in it is still added.
        /// </summary>
        public void ProcessControl()
        {
            Orientation = StackOrientation.Vertical;
            var fields = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var textbox in new[] { LatitudeTextbox, LongitudeTextbox })
            {
                if (textbox != null)
                {
                    textbox.HorizontalOptions = LayoutOptions.FillAndExpand;
                    fields.Children.Add(textbox);
                }
            }
            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (RefreshButton != null)
            {
                buttons.Children.Add(RefreshButton);
                RefreshButton.Clicked += (sender, e) => initGeoLocator();
            }
            if (MapButton != null)
            {
                buttons.Children.Add(MapButton);
                MapButton.Clicked += (sender, e) =>
                {
                    // No URI is opened unless both fields hold text, since GetValue is null
                    // otherwise.
                    if (GetValue() != null)
                        Device.OpenUri(new Uri("geo:" + GetValue()));
                };
            }
            bool top = "top".Equals(ButtonPosition, StringComparison.OrdinalIgnoreCase);
            Children.Add(top ? buttons : fields);
            Children.Add(top ? fields : buttons);
        }

        /// <summary>
        /// Reads the device position into the fields; without a position fix they stay as they are.
        /// </summary>
        public async void initGeoLocator()
        {
            try
            {
                // The lookup waits up to 10000 ms. A timeout or other failure goes to the catch,
                // and the fields keep their text.
                var position = await CrossGeolocator.Current.GetPositionAsync(timeoutMilliseconds: 10000);
                if (position != null)
                {
                    // The text is set on the main thread, because the code after the await need
                    // not run there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (LatitudeTextbox != null)
                            LatitudeTextbox.Text = position.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        if (LongitudeTextbox != null)
                            LongitudeTextbox.Text = position.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    });
                }
            }
            catch (Exception ex)
            {
                log.error("Position could not be read", ex);
            }
        }

        public bool IsRequired { get; set; }

        public string Title { get; set; }

        public bool IsValidationFailed { get; set; }

        public string ValidationErrorMessage { get; set; }

        public string ValidationErrorIndicator { get; set; }

        public Color ValidationErrorIndicatorColor { get; set; }

        public string ValidationRegEx { get; set; }

        public bool Validate()
        {
            return !IsRequired || GetValue() != null;
        }

        public object GetValue()
        {
            // "52.52" and "13.4" give "52.52,13.4". One empty field gives null, which Validate
            // counts as no value.
            if (string.IsNullOrEmpty(LatitudeTextbox?.Text) || string.IsNullOrEmpty(LongitudeTextbox?.Text))
                return null;
            return LatitudeTextbox.Text + "," + LongitudeTextbox.Text;
        }

        public void SetValue(object value)
        {
            // Anything but exactly two parts clears both fields. "52.52, 13.4" gives "52.52" and
            // "13.4", while null or "1,2,3" gives null in each.
            var parts = value == null ? new string[0] : value.ToString().Split(',');
            if (LatitudeTextbox != null)
                LatitudeTextbox.Text = parts.Length == 2 ? parts[0].Trim() : null;
            if (LongitudeTextbox != null)
                LongitudeTextbox.Text = parts.Length == 2 ? parts[1].Trim() : null;
        }
    }
}
