/*
 * A horizontal stack holding a Slider and an optional value label, exposing the slider position as
 * the two-way bindable Value that the editable-control methods read and write. Value and the inner
 * slider stay in step both ways. The property-changed callback pushes Value into the slider, and
 * the slider's ValueChanged writes it back.
 */
using System;
using BraraTor.Data;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Slider with its value shown beside it; the owner assigns sliderValue and then calls
    /// ProcessControl to lay the two out.
    /// </summary>
    public class MiracleSlider : MiracleStackLayout, IMiracleEditableControl
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(double), typeof(MiracleSlider), 0.0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleSlider)bindable).slider.Value = (double)newValue);

        public Slider slider { get; } = new Slider { HorizontalOptions = LayoutOptions.FillAndExpand };

        public MiracleLabel sliderValue { get; set; }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public MiracleSlider()
        {
            Orientation = StackOrientation.Horizontal;
            // This also clamps Value. With the slider's default range of 0 to 1, setting Value to
            // 5 makes the slider coerce to 1, and that 1 is written back.
            slider.ValueChanged += (sender, e) => Value = e.NewValue;
        }

        public void ProcessControl()
        {
            // The label is added first so it sits left of the slider. Call this only after
            // sliderValue is assigned, because a label set later is not added.
            if (sliderValue != null)
                Children.Add(sliderValue);
            Children.Add(slider);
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

        /// <summary>
        /// A slider always holds a value.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            if (value != null)
                Value = Convert.ToDouble(value);
        }
    }
}
