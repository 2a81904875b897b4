// Stands in for Steema TeeChart: a chart keeps its series, a series keeps the values and labels it is given and its
// style settings. Nothing is drawn, so no mark is asked for.
using System.Collections.Generic;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
    public class Chart
    {
        public List<Series> Series { get; } = new List<Series>();
    }
}

namespace Steema.TeeChart.Drawing
{
    public class ChartFont
    {
    }

    public enum EdgeStyles
    {
        Flat
    }
}

namespace Steema.TeeChart.Styles
{
    public delegate void GetSeriesMarkEventHandler(Series series, GetSeriesMarkEventArgs e);

    public class GetSeriesMarkEventArgs : System.EventArgs
    {
        public int ValueIndex { get; set; }

        public string MarkText { get; set; }
    }

    public class SeriesMarks
    {
        public ChartFont Font { get; set; }
    }

    public abstract class Series
    {
        public List<double> YValues { get; } = new List<double>();

        public List<string> Labels { get; } = new List<string>();

        public SeriesMarks Marks { get; } = new SeriesMarks();

        public bool ShowInLegend { get; set; }

        public bool ColorEach { get; set; }

        public event GetSeriesMarkEventHandler GetSeriesMark;

        // returns the index of the added point
        public int Add(double value, string text)
        {
            YValues.Add(value);
            Labels.Add(text);
            return YValues.Count - 1;
        }
    }

    public class Donut : Series
    {
        public EdgeStyles EdgeStyle { get; set; }

        public bool DarkPen { get; set; }

        public bool Circled { get; set; }

        public bool AutoCircleResize { get; set; } = true;

        public int AngleSize { get; set; } = 360;

        public int RotationAngle { get; set; }

        public int DonutPercent { get; set; } = 50;
    }
}
