/*
 * Builds one Pie series from DataSource and keeps the pie's arc in step with AngleRange. For each
 * slice, the expression engine evaluates ValueBinding to get the value and KeyBinding to get the
 * label. The arc is applied from the AngleRange property-changed callback. Because SetAngleRange
 * does nothing while Series is null, it runs again from InitializeProperties, so a range set
 * before the series existed still takes effect.
 */
using Miracle.Expressions;
using Steema.TeeChart.Styles;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Pie chart over the arc given by AngleRange, [start, end] in degrees.
    /// </summary>
    public class MiraclePieChart : MiracleBaseChart
    {
        public static readonly BindableProperty AngleRangeProperty =
            BindableProperty.Create("AngleRange", typeof(double[]), typeof(MiraclePieChart), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MiraclePieChart)bindable).SetAngleRange());

        public static readonly BindableProperty RadiusFactorProperty =
            BindableProperty.Create("RadiusFactor", typeof(float), typeof(MiraclePieChart), 1.0f);

        public double[] AngleRange
        {
            get { return (double[])GetValue(AngleRangeProperty); }
            set { SetValue(AngleRangeProperty, value); }
        }

        public float RadiusFactor
        {
            get { return (float)GetValue(RadiusFactorProperty); }
            set { SetValue(RadiusFactorProperty, value); }
        }

        protected override Series[] BuildSeries()
        {
            var serie = new Pie();
            // With no DataSource the series is still returned, just without slices.
            if (DataSource != null)
            {
                foreach (object item in DataSource)
                {
                    serie.Add(ExpressionEngine.Eval<double>(item, ValueBinding, true), ExpressionEngine.Eval<string>(item, KeyBinding, true));
                }
            }
            return new Series[] { serie };
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();
            SetAngleRange();
        }

        /// <summary>
        /// A null AngleRange is the full circle.
        /// </summary>
        public void SetAngleRange()
        {
            if (Series != null)
            {
                var range = AngleRange != null ? AngleRange : new double[] { 0.0, 360.0 };
                foreach (Pie serie in Series)
                {
                    // For example, a range of [90, 270] gives AngleSize 180 and RotationAngle 90,
                    // while the default [0, 360] gives 360 and 180. The int casts truncate any
                    // fractions.
                    serie.AngleSize = (int)(range[1] - range[0]);
                    serie.RotationAngle = 180 - (int)range[0];
                }
            }
        }
    }
}
