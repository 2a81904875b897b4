/*
 * Renders a donut chart as a single TeeChart Donut series filled from DataSource, reading each
 * item's value and label through ValueBinding and KeyBinding. The Set methods copy the bindable
 * AngleRange and InnerRadiusFactor properties onto the series. They run once from
 * InitializeProperties and again whenever HandlePropertyChanged receives that property's name.
 * Each Set method does nothing while Series is null. Slices whose value is exactly zero get an
 * empty mark label.
 */
using Miracle.Expressions;
using BraraTor.UI.Utils;
using Steema.TeeChart.Styles;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
	public class MiracleDonutChart : MiracleBaseChart
	{
        /// <summary>
        /// Start and end angle in degrees; null is treated as the full circle from 0 to 360. A
        /// non-null array must hold at least two elements, because SetAngleRange reads indexes 0
        /// and 1.
        /// </summary>
        public static readonly BindableProperty AngleRangeProperty =
            BindableProperty.Create(
                propertyName: "AngleRange",
                returnType: typeof(double[]),
                declaringType: typeof(MiracleDonutChart),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public double[] AngleRange
        {
            get { return (double[]) GetValue(AngleRangeProperty); }
            set { SetValue(AngleRangeProperty, value); }
        }

        public static readonly BindableProperty RadiusFactorProperty =
            BindableProperty.Create(
                propertyName: "RadiusFactor",
                returnType: typeof(float),
                declaringType: typeof(MiracleDonutChart),
                defaultValue: 1.0f,
                defaultBindingMode: BindingMode.TwoWay);

        public float RadiusFactor
        {
            get { return (float) GetValue(RadiusFactorProperty); }
            set { SetValue(RadiusFactorProperty, value); }
        }

        public static readonly BindableProperty InnerRadiusFactorProperty =
            BindableProperty.Create(
                propertyName: "InnerRadiusFactor",
                returnType: typeof(float),
                declaringType: typeof(MiracleDonutChart),
                defaultValue: 0.85f,
                defaultBindingMode: BindingMode.TwoWay);

        public float InnerRadiusFactor
        {
            get { return (float) GetValue(InnerRadiusFactorProperty); }
            set { SetValue(InnerRadiusFactorProperty, value); }
        }

        public override BindableProperty GetBindableProperty(string property) => UIUtils.GetBindableProperty(GetType(), property, "DataSource");

        /// <summary>
        /// The base handler runs first. Then a matching property name re-applies only that one
        /// setting, and a null name matches none of them.
        /// </summary>
        public override void HandlePropertyChanged(string propertyName = null)
        {
            base.HandlePropertyChanged(propertyName);

            if (propertyName == RadiusFactorProperty.PropertyName)
            {
                SetRadiusFactor();
            }
            else if (propertyName == InnerRadiusFactorProperty.PropertyName)
            {
                SetInnerRadiusFactor();
            }
            else if (propertyName == AngleRangeProperty.PropertyName)
            {
                SetAngleRange();
            }
        }

        protected override Series[] BuildSeries()
        {
            var serie = new Donut();

            // Prepare styles..
            serie.Marks.Font = new Steema.TeeChart.Drawing.ChartFont();
            serie.ShowInLegend = true;
            serie.ColorEach = true;
            serie.EdgeStyle = Steema.TeeChart.Drawing.EdgeStyles.Flat;
            serie.DarkPen = true;
            serie.Circled = true;
            serie.GetSeriesMark += donut_GetSeriesMark;

			// Assign data..
			if (DataSource != null)
            {
                // Items are added in enumeration order, so that order sets the slice order; a null
                // DataSource leaves the series empty.
                foreach(object item in DataSource) 
                {
                    double value = ExpressionEngine.Eval<double>(item, ValueBinding, true);
                    string text = ExpressionEngine.Eval<string>(item, KeyBinding, true);

                    serie.Add(value, text);
                }
            }

            return new Series[] { serie };
        }

        public override void SetDrawLabelsInside()
        {
            base.SetDrawLabelsInside();

            // When labels are drawn inside, automatic circle resizing is switched off on every
            // series; with no Chart nothing changes.
            if (Chart != null && DrawLabelsInside)
            {
                foreach (var serie in Chart.Series)
                {
                    (serie as Donut).AutoCircleResize = false;
                }
            }
        }

        private void donut_GetSeriesMark(Series series, GetSeriesMarkEventArgs e)
        {
            double value = series.YValues[e.ValueIndex];
            // Only an exact zero blanks the mark, so zero-sized slices carry no label while tiny
            // nonzero ones keep theirs.
            if (value == 0)
            {
                e.MarkText = "";
            }
        }

        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            SetAngleRange();
            SetRadiusFactor();
            SetInnerRadiusFactor();
        }

        public void SetAngleRange()
        {
            if (Series != null)
            {
                foreach (Donut serie in Series)
                {
                    var range = AngleRange != null ? AngleRange : new double[] { 0.0, 360.0 };

                    // The int casts truncate any fractions. For example, range {90, 270} gives
                    // AngleSize 270 - 90 = 180 and RotationAngle 180 - 90 = 90.
                    serie.AngleSize = (int) (range[1] - range[0]);
                    serie.RotationAngle = 180 - (int) range[0];
                }
            }
        }

        public void SetRadiusFactor()
        {
        }

        public void SetInnerRadiusFactor()
        {
            if (Series != null)
            {
                foreach (Donut serie in Series)
                {
                    // The factor becomes a whole percentage by truncation, so the default 0.85
                    // gives DonutPercent 85 and 0.857 also gives 85.
                    serie.DonutPercent = (int) (InnerRadiusFactor * 100.0f);
                }
            }
        }
	}
}
