/*
 * Date picker that can hold no date. It keeps three values in step: CustomDate (exposed by the new
 * Date), the nullable two-way Value, and the base DatePicker.Date the platform shows. Setting
 * Value sets Date, with null becoming MinValue. A change of Date sets Value, and for a real date
 * it also sets the base Date. A date picked on the platform arrives in the base Date, and
 * OnPropertyChanged copies it into Date. The round trips stop because setting a property to its
 * current value raises no change.
 */
using System;
using System.Runtime.CompilerServices;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Date input that can hold no date: Date is DateTime.MinValue until one is chosen, and Value
    /// is then null.
    /// </summary>
    public class MiracleDatePicker : DatePicker, IMiracleBindableObject, IMiracleEditableControl, IMiracleNullableControl
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiracleDatePicker), Font.Default);

        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create("ForegroundColor", typeof(Color), typeof(MiracleDatePicker), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((DatePicker)bindable).TextColor = (Color)newValue);

        /// <summary>
        /// The MinValue default means a new picker starts with no date and a null Value.
        /// </summary>
        public static readonly BindableProperty CustomDateProperty =
            BindableProperty.Create("CustomDate", typeof(DateTime), typeof(MiracleDatePicker), DateTime.MinValue,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleDatePicker)bindable).OnCustomDateChanged((DateTime)newValue));

        /// <summary>
        /// TwoWay so that a date picked by the user flows back to the binding source through Value.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(DateTime?), typeof(MiracleDatePicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleDatePicker)bindable).Date = ((DateTime?)newValue) ?? DateTime.MinValue);

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public Color ForegroundColor
        {
            get { return (Color)GetValue(ForegroundColorProperty); }
            set { SetValue(ForegroundColorProperty, value); }
        }

        /// <summary>
        /// The chosen date, or DateTime.MinValue for none.
        /// </summary>
        public new DateTime Date
        {
            // The base Date is hidden here, not overridden. Code holding this control as a
            // DatePicker reads the base property, which keeps the last real date when this one is
            // MinValue.
            get { return (DateTime)GetValue(CustomDateProperty); }
            set { SetValue(CustomDateProperty, value); }
        }

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void OnCustomDateChanged(DateTime date)
        {
            // An empty date is not pushed to the base picker, so the platform control keeps
            // showing its last real date.
            if (!date.IsMinDate())
                base.Date = date;
            // Trace for a date d set through Value: the Value callback sets Date to d.
            // OnCustomDateChanged then sets base.Date to d; that change copies d back into Date,
            // which raises nothing because d is already there. Value is set to d, also unchanged.
            Value = date.IsMinDate() ? (DateTime?)null : date;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A date picked on the platform control arrives in the base Date.
            if (propertyName == DatePicker.DateProperty.PropertyName)
                Date = base.Date;
        }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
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
            // Only a required picker with a null Value fails.
            return !IsRequired || Value.HasValue;
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            // Convert.ToDateTime parses strings with the current culture and throws for values it
            // cannot convert. Null clears the picker.
            Value = value == null ? (DateTime?)null : Convert.ToDateTime(value);
        }
    }
}
