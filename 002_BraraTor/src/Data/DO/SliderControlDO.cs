/*
 * Turns a slider control's stored range and value into a slider view with a numeric label beside
 * it for a dynamic page. The copying constructor takes the range and value from the service
 * SliderControl. GetRenderedView sets up the inner slider, keeps the label in step with each value
 * change and then processes the finished control.
 */
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class SliderControlDO : ControlDO
    {
        public SliderControlDO() : base()
        { }

        public SliderControlDO(SliderControl sliderControl) : base(sliderControl)
        {
            Maximum = sliderControl.maximum;
            Minimum = sliderControl.minimum;
            Value = sliderControl.value;
        }

        public int Maximum { get; set; }

        public int Minimum { get; set; }

        public int Value { get; set; }


        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {

            var view = new MiracleSlider();
            view.slider.Maximum = this.Maximum;
            view.slider.Minimum = this.Minimum;
            view.IsEnabled = this.Enabled;
            // A read-only page context disables the slider even when Enabled is true.
            if (context.ReadOnly)
            {
                view.IsEnabled = !context.ReadOnly;
            }
            view.sliderValue = new MiracleLabel
            {
                Text = this.Value.ToString(),
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                FontSize = 18
                

            };
            view.Value = this.Value;
            // The slider reports doubles, so the label can show fractions: a starting text of "5"
            // may become "5.3" while dragging, though Value is an int.
            view.slider.ValueChanged += delegate (object sender, ValueChangedEventArgs e) {
                 view.sliderValue.Text = e.NewValue.ToString();
            };
            view.ProcessControl();
            return new ViewRendereResult() { View = view};
        }

    }
}
