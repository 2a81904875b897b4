/*
 * Copies a service date picker definition into a stored control and builds a MiracleDatePicker
 * from it at render time. The constructor copies styling and parses the default-value mode.
 * GetRenderedView then applies bounds, colours and font, disables the picker on read-only pages
 * and sets the starting date according to that mode.
 */
using System;
using BraraTor.MMPServiceClient;
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.UI.Utils;
using BraraTor.UI;
using BraraTor.Logging;
using BraraTor.UI.Pages.Dynamic;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO.Enums;

namespace BraraTor.Data.DO
{
    public class DatePickerControlDO : ControlDO
    {
        public DateTime? Date { get; set; }

        public string Format { get; set; }

        public DateTime MaximumDate { get; set; }

        public DateTime MinimumDate { get; set; }

        public string ForegroundColor { get; set; }

        public decimal FontSize { get; set; }

        public string FontDecoration { get; set; }

        public string FontName { get; set; }

        public string FontStyle { get; set; }

        public PickerDefaultType PickerDefaultType { get; set; }

        public DatePickerControlDO() { }

        public DatePickerControlDO(DatePickerControl datePickerControl) : base(datePickerControl)
        {
            Date = datePickerControl.date;
            Format = datePickerControl.format;
            MaximumDate = datePickerControl.maximumDate;
            MinimumDate = datePickerControl.minimumDate;
            ForegroundColor = datePickerControl.foregroundColor;
            BackgroundColor = datePickerControl.backgroundColor;
            FontSize = datePickerControl.fontSize;
            FontDecoration = datePickerControl.fontDecoration;
            FontName = datePickerControl.fontName;
            FontStyle = datePickerControl.fontStyle;
            // An empty mode falls back to None. Any other string must match a PickerDefaultType
            // name exactly, because Enum.Parse is case-sensitive here.
            PickerDefaultType = string.IsNullOrEmpty(datePickerControl.defaultValueType) ? PickerDefaultType.None : (PickerDefaultType)Enum.Parse(typeof(PickerDefaultType), datePickerControl.defaultValueType);
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var retVal = new MiracleDatePicker();
            retVal.Format = Format;
            // A bound equal to DateTime.MinValue, either as stored or after UTC conversion, counts
            // as unset, so the picker keeps its own limit.
            if (MinimumDate != DateTime.MinValue && MinimumDate != DateTime.MinValue.ToUniversalTime())
            {
                retVal.MinimumDate = MinimumDate;
            }
            if (MaximumDate != DateTime.MinValue && MaximumDate != DateTime.MinValue.ToUniversalTime())
            {
                retVal.MaximumDate = MaximumDate;
            }
            if (!string.IsNullOrEmpty(ForegroundColor))
            {
                retVal.ForegroundColor = ColorFromHex(ForegroundColor, default(Color));
            }
            if (!string.IsNullOrEmpty(BackgroundColor))
            {
                retVal.BackgroundColor = ColorFromHex(BackgroundColor, default(Color));
            }
            
            try
            {
                // A null FontStyle is parsed as "none" with case ignored. A name that fails to
                // parse lands in the catch below and leaves the picker's default font.
                retVal.Font = FontManager.FontByDevice((int)FontSize,FontName).WithAttributes(( FontAttributes)Enum.Parse(typeof( FontAttributes), FontStyle == null ? "none" : FontStyle, true));
            }
            catch (Exception exp)
            {
                Logger.GetInstance(nameof(DatePickerControlDO)).log(Logger.LogLevel.ERROR, "Unable to set font on date picker", exp);
            }
            
            retVal.IsEnabled = this.Enabled;
            
            // A read-only page overrides Enabled and disables the picker whatever Enabled says.
            if (context.ReadOnly )
            {
                retVal.IsEnabled = !context.ReadOnly;
            }

            switch (PickerDefaultType)
            {
                // None shows DateTime.MinValue. Explicit without a Date leaves the picker's own
                // starting date.
                case PickerDefaultType.None: retVal.Date = DateTime.MinValue; break;
                case PickerDefaultType.Now: retVal.Date = DateTime.Now; break;
                case PickerDefaultType.Explicit:
                    if (Date.HasValue)
                    {
                        retVal.Date = Date.Value;
                    }
                    break;
            }

            return new ViewRendereResult()
            {
                View = retVal
            };
        }

    }
}
