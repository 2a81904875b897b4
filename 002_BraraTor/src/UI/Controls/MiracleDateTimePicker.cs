/*
 * Date and time editor built from a MiracleDatePicker and a MiracleTimePicker laid out side by
 * side. It holds one non-nullable Value, where MinValue means empty. Changes to Value flow down
 * through ShowValue into both pickers. User edits flow up through the pickers' PropertyChanged
 * events into ReadValue, which combines both parts into a new Value. The showing flag stops the
 * values ShowValue writes from being read back halfway through the update.
 */
using System;
using BraraTor.Data;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Date and time inputs side by side holding one Value; DateTime.MinValue stands for none.
    /// Without RetainTimeZone the value is kept as UTC.
    /// </summary>
    public class MiracleDateTimePicker : MiracleStackLayout, IMiracleEditableControl, IMiracleNullableControl
    {
        /// <summary>
        /// TwoWay, and it starts at MinValue, so GetValue reports null until a date is chosen.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(DateTime), typeof(MiracleDateTimePicker), DateTime.MinValue, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleDateTimePicker)bindable).ShowValue((DateTime)newValue));

        private readonly MiracleDatePicker datePicker = new MiracleDatePicker { HorizontalOptions = LayoutOptions.FillAndExpand };
        private readonly MiracleTimePicker timePicker = new MiracleTimePicker();
        /// <summary>
        /// Without this guard, setting the date in ShowValue would run ReadValue at once. ReadValue
        /// would join the new date with the old time and overwrite Value before the time is
        /// written.
        /// </summary>
        private bool showing;

        public MiracleDateTimePicker()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(datePicker);
            Children.Add(timePicker);
            // The handler listens for CustomDate, not the base DateProperty, because
            // MiracleDatePicker's Date and its empty state live in CustomDate.
            datePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == MiracleDatePicker.CustomDateProperty.PropertyName)
                    ReadValue();
            };
            timePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == MiracleTimePicker.CustomTimeProperty.PropertyName)
                    ReadValue();
            };
        }

        public DateTime Value
        {
            get { return (DateTime)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string DateFormat
        {
            get { return datePicker.Format; }
            set { datePicker.Format = value; }
        }

        public string TimeFormat
        {
            get { return timePicker.Format; }
            set { timePicker.Format = value; }
        }

        public DateTime MinimumDate
        {
            get { return datePicker.MinimumDate; }
            set { datePicker.MinimumDate = value; }
        }

        public DateTime MaximumDate
        {
            get { return datePicker.MaximumDate; }
            set { datePicker.MaximumDate = value; }
        }

        /// <summary>
        /// This getter and the Font and IsEnabledField getters read only the date picker, while
        /// their setters write both pickers.
        /// </summary>
        public Color ForegroundColor
        {
            get { return datePicker.ForegroundColor; }
            set { datePicker.ForegroundColor = timePicker.ForegroundColor = value; }
        }

        public Font Font
        {
            get { return datePicker.Font; }
            set { datePicker.Font = timePicker.Font = value; }
        }

        public bool IsEnabledField
        {
            get { return datePicker.IsEnabled; }
            set { datePicker.IsEnabled = timePicker.IsEnabled = value; }
        }

        public bool RetainTimeZone { get; set; }

        private void ShowValue(DateTime value)
        {
            showing = true;
            // An empty value clears both parts: MinValue for the date and a null time.
            datePicker.Date = value.IsMinDate() ? DateTime.MinValue : value.Date;
            timePicker.Time = value.IsMinDate() ? (TimeSpan?)null : value.TimeOfDay;
            showing = false;
        }

        private void ReadValue()
        {
            if (showing)
                return;
            // Example: picked date d with time 14:30 gives d at 14:30, and a null time gives d at
            // midnight. An empty date gives MinValue whatever the time holds.
            var value = datePicker.Date.IsMinDate() ? DateTime.MinValue : datePicker.Date.Date + (timePicker.Time ?? TimeSpan.Zero);
            // SpecifyKind only relabels the Kind and does not shift the clock, so 14:30 entered on
            // the device is stored as 14:30 UTC.
            Value = RetainTimeZone ? value : DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        public override BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Value");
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
            return !IsRequired || !Value.IsMinDate();
        }

        public object GetValue()
        {
            // An empty value is reported as null, not as MinValue.
            return Value.IsMinDate() ? (DateTime?)null : Value;
        }

        public void SetValue(object value)
        {
            // Null maps to MinValue, which ShowValue turns into cleared pickers. Other values go
            // through Convert.ToDateTime and keep the Kind they convert to.
            Value = value == null ? DateTime.MinValue : Convert.ToDateTime(value);
        }
    }
}
