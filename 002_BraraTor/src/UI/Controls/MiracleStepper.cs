/*
 * Pairs a Stepper with an optional label in a horizontal row, and mirrors the stepper's number in
 * a two-way bindable Value. The two stay in step both ways: setting Value pushes the number into
 * the inner stepper through the property-changed callback, and a stepper change writes it back to
 * Value. The row stays empty until ProcessControl adds the label first and the stepper second.
 * GetValue and SetValue expose Value as an object for form submission.
 */
using System;
using BraraTor.Data;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Stepper with its value shown beside it; the owner assigns stepperValue and then calls
    /// ProcessControl to lay the two out.
    /// </summary>
    public class MiracleStepper : MiracleStackLayout, IMiracleEditableControl
    {
        /// <summary>
        /// The loop between Value and stepper.Value ends because setting a bindable property to its
        /// current value raises no change. Example: the stepper goes from 2 to 3, so ValueChanged
        /// sets Value to 3. The callback then sets stepper.Value to 3, which it already holds, so
        /// nothing more fires.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(double), typeof(MiracleStepper), 0.0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((MiracleStepper)bindable).stepper.Value = (double)newValue);

        /// <summary>
        /// EndAndExpand pushes the stepper to the end of the row, leaving the value label at the
        /// start.
        /// </summary>
        public Stepper stepper { get; } = new Stepper { HorizontalOptions = LayoutOptions.EndAndExpand };

        public MiracleLabel stepperValue { get; set; }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public MiracleStepper()
        {
            Orientation = StackOrientation.Horizontal;
            stepper.ValueChanged += (sender, e) => Value = e.NewValue;
        }

        /// <summary>
        /// Each call appends the children again, so it should run once per control.
        /// </summary>
        public void ProcessControl()
        {
            if (stepperValue != null)
                Children.Add(stepperValue);
            Children.Add(stepper);
        }

        public override BindableProperty GetBindableProperty(string property)
        {
            // Passes "Value", the property that holds this control's number.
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
        /// A stepper always holds a value.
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
