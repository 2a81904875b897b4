using System;
using System.Collections;
using System.Linq;
using Miracle.Expressions;
using Steema.TeeChart.Styles;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Chart of one or more series over the same items. Without SeriesList there is one series of
    /// the chart's Type over KeyBinding and ValueBinding. A value that is a list of numbers is
    /// reduced by the series' CompoundingType entry: max, min, sum or avg.
    /// </summary>
    public class MiracleCartesianChart : MiracleBaseChart
    {
        public string Type { get; set; }

        public string Color { get; set; }

        public CartesianChartSeries[] SeriesList { get; set; }

        /// <summary>
        /// Comma-separated, one entry per series; a missing entry means sum.
        /// </summary>
        public string CompoundingType { get; set; }

        protected override Series[] BuildSeries()
        {
            var list = SeriesList ?? new[] { new CartesianChartSeries { Title = DisplayName, Type = Type, Color = Color, KeyProperty = KeyBinding, ValueProperty = ValueBinding } };
            var compounding = (CompoundingType ?? "").Split(',');
            var series = new Series[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                series[i] = NewSeries(list[i].Type);
                if (DataSource == null)
                    continue;
                foreach (object item in DataSource)
                {
                    object value = ExpressionEngine.Eval<object>(item, list[i].ValueProperty, true);
                    series[i].Add(Compound(value, i < compounding.Length ? compounding[i].Trim() : ""), ExpressionEngine.Eval<string>(item, list[i].KeyProperty, true));
                }
            }
            return series;
        }

        private static Series NewSeries(string type)
        {
            switch ((type ?? "").Trim().ToLower())
            {
                case "line":
                    return new Line();
                case "pie":
                    return new Pie();
                case "doughnut":
                    return new Donut();
                default:
                    return new Bar();
            }
        }

        private static double Compound(object value, string compoundingType)
        {
            if (value == null)
                return 0;
            if (value is string || !(value is IEnumerable))
                return Convert.ToDouble(value);
            var numbers = ((IEnumerable)value).Cast<object>().Select(Convert.ToDouble).DefaultIfEmpty(0).ToList();
            switch (compoundingType.ToLower())
            {
                case "max":
                    return numbers.Max();
                case "min":
                    return numbers.Min();
                case "avg":
                    return numbers.Average();
                default:
                    return numbers.Sum();
            }
        }
    }
}
