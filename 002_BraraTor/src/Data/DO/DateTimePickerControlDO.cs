/*
 * Holds a date-time picker definition and renders it as a MiracleDateTimePicker. The constructor
 * copies the formats, bounds, colours, font and default-value mode from the service model.
 * GetRenderedView applies the bounds only when they are set, works out the starting value from
 * PickerDefaultType and RetainTimeZone, and disables the picker on read-only pages.
 */
using BraraTor.UI.Controls;
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using System;
using Xamarin.Forms;
using BraraTor.UI.Utils;

namespace BraraTor.Data.DO
{
    public class DateTimePickerControlDO : ControlDO
    {
        /// <summary>
        /// Used only when PickerDefaultType is Explicit.
        /// </summary>
        public DateTime? Value { get; set; }

        public string DateFormat { get; set; }

        public string TimeFormat { get; set; }

        /// <summary>
        /// A value of DateTime.MinValue here means no maximum is applied.
        /// </summary>
        public DateTime MaximumDate { get; set; }

        public DateTime MinimumDate { get; set; }

        public string ForegroundColor { get; set; }

        public decimal FontSize { get; set; }
        public string FontDecoration { get; set; }
        public string FontName { get; set; }
        public string FontStyle { get; set; }

        public bool RetainTimeZone { get; set; }
        public BraraTor.Data.DO.Enums.PickerDefaultType PickerDefaultType { get; set; }

        public DateTimePickerControlDO()
        {
        }

        public DateTimePickerControlDO(DateTimePickerControl datetimePicker) : base(datetimePicker)
        {
            this.Value = datetimePicker.dateTime;
            this.DateFormat = datetimePicker.dateFormat;
            this.TimeFormat = datetimePicker.timeFormat;
            this.MinimumDate = datetimePicker.minimumDateTime;
            this.MaximumDate = datetimePicker.maximumDateTime;
            this.ForegroundColor = datetimePicker.foregroundColor;
            this.BackgroundColor = datetimePicker.backgroundColor;
            this.FontSize = datetimePicker.fontSize;
            this.FontDecoration = datetimePicker.fontDecoration;
            this.FontName = datetimePicker.fontName;
            this.FontStyle = datetimePicker.fontStyle;
            this.RetainTimeZone = datetimePicker.retainTimeZone;
            // An empty defaultValueType means None. Any other text must match a PickerDefaultType
            // name exactly, because this parse is case-sensitive and throws on an unknown name.
            this.PickerDefaultType = String.IsNullOrEmpty(datetimePicker.defaultValueType) ? DO.Enums.PickerDefaultType.None : (DO.Enums.PickerDefaultType)Enum.Parse(typeof(DO.Enums.PickerDefaultType), datetimePicker.defaultValueType);
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleDateTimePicker datetimePicker = new MiracleDateTimePicker();

            datetimePicker.DateFormat = this.DateFormat;
            datetimePicker.TimeFormat = this.TimeFormat;
            datetimePicker.RetainTimeZone = this.RetainTimeZone;
            
            // DateTime equality compares ticks and ignores Kind. Both the plain minimum and its
            // UTC-converted form therefore count as an unset bound and leave the picker's own
            // limit in place.
            if (this.MinimumDate != DateTime.MinValue && this.MinimumDate != DateTime.MinValue.ToUniversalTime())
                datetimePicker.MinimumDate = this.MinimumDate;

            if (this.MaximumDate != DateTime.MinValue && this.MaximumDate != DateTime.MinValue.ToUniversalTime())
                datetimePicker.MaximumDate = this.MaximumDate;

            // Starts at Now, so Explicit mode with no stored Value, or any mode not listed, still
            // opens on the current time. None yields DateTime.MinValue.
            DateTime value = DateTime.Now;
            switch (this.PickerDefaultType)
            {
                case DO.Enums.PickerDefaultType.None:
                    value = DateTime.MinValue;
                    break;
                case DO.Enums.PickerDefaultType.Now:
                    value = DateTime.Now;
                    break;
                case DO.Enums.PickerDefaultType.Explicit:
                    if (this.Value.HasValue)
                        value = this.Value.Value;
                    break;
            }
            // SpecifyKind only relabels the value as UTC without shifting it, so 14:30 local stays
            // 14:30, now marked as UTC.
            if (datetimePicker.RetainTimeZone) {
                datetimePicker.Value = value;
            } else {
                datetimePicker.Value = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }

            if (!string.IsNullOrEmpty(this.ForegroundColor))
                datetimePicker.ForegroundColor = ColorFromHex(this.ForegroundColor);

            if (!string.IsNullOrEmpty(this.BackgroundColor))
                datetimePicker.BackgroundColor = ColorFromHex(this.BackgroundColor);

            datetimePicker.Font = FontManager.FontByDevice((int)this.FontSize, this.FontName).WithAttributes((FontAttributes)Enum.Parse(typeof(FontAttributes), string.IsNullOrEmpty(this.FontStyle) ? "none" : this.FontStyle, true));

            // A read-only context forces the field to false; otherwise the stored Enabled value is
            // kept.
            datetimePicker.IsEnabledField = Enabled;
            if (context.ReadOnly)
                datetimePicker.IsEnabledField = !context.ReadOnly;

            return new ViewRendereResult() { View = datetimePicker };
        }
    }
}
