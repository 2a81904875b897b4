/*
 * Turns a stepper control's stored increment, range and value into a stepper view paired with a
 * label for a dynamic page. The copying constructor reads these from the service StepperControl.
 * GetRenderedView sets up the label, the enabled state and the inner stepper, wires the label to
 * value changes, and only then processes the control.
 */
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class StepperControlDO : ControlDO
    {
        public StepperControlDO()
        { }

        public StepperControlDO(StepperControl stepperControl) : base(stepperControl)
        {
            Increment = stepperControl.increment;
            Maximum = stepperControl.maximum;
            Minimum = stepperControl.minimum;
            Value = stepperControl.value;
        }

        public int Increment { get; set; }

        public int Maximum { get; set; }

        public int Minimum { get; set; }

        public int Value { get; set; }


        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {

            MiracleStepper miracleStepper = new MiracleStepper();
            miracleStepper.stepperValue = new MiracleLabel
            {
                Text = this.Value.ToString(),
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                FontSize = 18
            };
            // The wrapper's Value is set here, while the inner stepper's own Value is set
            // separately once its range is in place.
            miracleStepper.Value = this.Value;

            View miracleStepperView = miracleStepper;
            miracleStepperView.IsEnabled = this.Enabled;
            // A read-only page context disables the stepper whatever Enabled holds.
            if (context.ReadOnly)
            {
                miracleStepperView.IsEnabled = !context.ReadOnly;
            }

            miracleStepper.stepper.Increment = this.Increment;
            // Maximum is set first when the new minimum exceeds the current maximum, so the range
            // stays valid at each step; the value is set last so it is checked against
            // the final range.
            if (this.Minimum > miracleStepper.stepper.Maximum)
            {
                miracleStepper.stepper.Maximum = this.Maximum;
                miracleStepper.stepper.Minimum = this.Minimum;
            }
            else
            {
                miracleStepper.stepper.Minimum = this.Minimum;
                miracleStepper.stepper.Maximum = this.Maximum;
            }
            miracleStepper.stepper.Value = this.Value;
            // Keeps the label in step with taps: with Increment 2 and Value 4, one tap up shows
            // "6".
            miracleStepper.stepper.ValueChanged += delegate (object sender, ValueChangedEventArgs e)
            {
                miracleStepper.stepperValue.Text = e.NewValue.ToString();
            };

            // Called after the label, range, value and handler are all assigned.
            miracleStepper.ProcessControl();

            return new ViewRendereResult() { View = miracleStepper };
        }
    }
}
