/*
 * A TimePicker whose value can be empty: a nullable CustomTime bindable property sits in front of
 * the base Time through a new Time property. Values flow both ways. A non-null CustomTime is
 * copied into the base picker, and a change to the base time, such as a user's pick, is copied
 * back through OnPropertyChanged. ForegroundColor is forwarded to TextColor. Validation and
 * GetValue/SetValue work on the nullable Time.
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
    /// Time input that can hold no time: Time is null until one is chosen.
    /// </summary>
    public class MiracleTimePicker : TimePicker, IMiracleBindableObject, IMiracleEditableControl, IMiracleNullableControl
    {
        public static readonly BindableProperty FontProperty =
            BindableProperty.Create("Font", typeof(Font), typeof(MiracleTimePicker), Font.Default);

        /// <summary>
        /// Setting it assigns TextColor, so the two match unless TextColor is later set directly.
        /// </summary>
        public static readonly BindableProperty ForegroundColorProperty =
            BindableProperty.Create("ForegroundColor", typeof(Color), typeof(MiracleTimePicker), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((TimePicker)bindable).TextColor = (Color)newValue);

        /// <summary>
        /// Setting null leaves the base picker showing its previous time; only CustomTime records
        /// that no time is chosen.
        /// </summary>
        public static readonly BindableProperty CustomTimeProperty =
            BindableProperty.Create("CustomTime", typeof(TimeSpan?), typeof(MiracleTimePicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (newValue != null)
                        ((TimePicker)bindable).Time = (TimeSpan)newValue;
                });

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
        /// The chosen time, or null for none.
        /// </summary>
        public new TimeSpan? Time
        {
            // This property hides the base Time, so code that holds the object as a TimePicker
            // still reads the non-nullable base value.
            get { return (TimeSpan?)GetValue(CustomTimeProperty); }
            set { SetValue(CustomTimeProperty, value); }
        }

        /// <summary>
        /// The copy-back cannot loop: CustomTime's callback writes the same TimeSpan into the base
        /// Time, which raises no second change.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A time picked on the platform control arrives in the base Time.
            if (propertyName == TimePicker.TimeProperty.PropertyName)
                Time = base.Time;
        }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "CustomTime");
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
            // Example: a required picker with Time null fails, and once 09:00 is set it passes. A
            // picker that is not required always passes.
            return !IsRequired || Time.HasValue;
        }

        public object GetValue()
        {
            return Time;
        }

        public void SetValue(object value)
        {
            // A TimeSpan passes through unchanged. Other values go through TimeSpan.Parse on their
            // string form, so "14:30" becomes 14 hours 30 minutes, and text it cannot parse
            // throws.
            Time = value == null ? (TimeSpan?)null : value is TimeSpan ? (TimeSpan)value : TimeSpan.Parse(value.ToString());
        }
    }
}
