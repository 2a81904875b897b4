/*
 * Describes a time picker control loaded from the service and turns it into a MiracleTimePicker at
 * render time. The constructor copies formatting fields and maps the default-value type name to
 * PickerDefaultType. GetRenderedView then picks the starting time from that default type and
 * applies colors only when they are set. It disables the picker in read-only contexts and builds
 * the font from size, name and style.
 */
using System;
using Xamarin.Forms;
using BraraTor.Data.Bindings;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using BraraTor.Data.DO.Enums;

namespace BraraTor.Data.DO
{
    public class TimePickerControlDO : ControlDO
    {
        #region Contructor

        public TimePickerControlDO()
        {
        }

        public TimePickerControlDO(MMPServiceClient.TimePickerControl timePickerControl) : base(timePickerControl)
        {
            this.Format = timePickerControl.format;
            this.Time = timePickerControl.time;
            this.ForegroundColor = timePickerControl.foregroundColor;
            this.BackgroundColor = timePickerControl.backgroundColor;
            this.FontSize = timePickerControl.fontSize;
            this.FontDecoration = timePickerControl.fontDecoration;
            this.FontName = timePickerControl.fontName;
            this.FontStyle = timePickerControl.fontStyle;
            // A null or empty type name means None. Any other name is parsed case-sensitively, so
            // a name outside PickerDefaultType throws ArgumentException.
            this.PickerDefaultType = string.IsNullOrEmpty(timePickerControl.defaultValueType) ? PickerDefaultType.None : (PickerDefaultType)Enum.Parse(typeof(PickerDefaultType), timePickerControl.defaultValueType);
        }

        #endregion
        
        #region Properties

        public String Format { get; set; }

        public Nullable<TimeSpan> Time { get; set; }

        public string ForegroundColor { get; set; }

        public decimal FontSize { get; set; }

        public string FontDecoration { get; set; }

        public string FontName { get; set; }

        public string FontStyle { get; set; }

        public PickerDefaultType PickerDefaultType { get; set; }

        #endregion

        #region View management

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var timePicker = new MiracleTimePicker();
            timePicker.Format = this.Format;

            // None clears the time and Now takes the device's current time of day. Explicit uses
            // the stored Time only when one is present, and otherwise leaves the picker's initial
            // value untouched.
            switch (this.PickerDefaultType)
            {
                case PickerDefaultType.None:
                    timePicker.Time = null;
                    break;
                case PickerDefaultType.Now:
                    timePicker.Time = DateTime.Now.TimeOfDay;
                    break;
                case PickerDefaultType.Explicit:
                    if (this.Time != null && this.Time.HasValue)
                    {
                        timePicker.Time = this.Time.Value;
                    }
                    break;
            }

            // Colors are applied only when a hex string is given, with default(Color) passed as
            // the fallback.
            if (!string.IsNullOrEmpty(this.ForegroundColor))
            {
                timePicker.ForegroundColor = this.ColorFromHex(this.ForegroundColor, default(Color));
            }

            if (!string.IsNullOrEmpty(this.BackgroundColor))
            {
                timePicker.BackgroundColor = this.ColorFromHex(this.BackgroundColor, default(Color));
            }

            timePicker.IsEnabled = this.Enabled;

            // A read-only context overrides Enabled: IsEnabled ends up false, and otherwise it
            // equals Enabled.
            if (context.ReadOnly)
            {
                timePicker.IsEnabled = !context.ReadOnly;
            }

            // FontSize is truncated to an int, so 14.7 becomes 14. An empty style becomes "none",
            // and any style is parsed ignoring case, so "bold" maps to FontAttributes.Bold.
            timePicker.Font = FontManager.FontByDevice((int)FontSize, FontName).WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(FontStyle) ? "none" : FontStyle, true));

            return new ViewRendereResult()
            {
                View = timePicker,
            };
        }

        #endregion
    }
}
