namespace BraraTor.UI.Controls
{
    /// <summary>
    /// One series of a cartesian chart: its type (line, bar, column, pie, doughnut) and the
    /// expressions giving each item's key and value.
    /// </summary>
    public class CartesianChartSeries
    {
        public string Title { get; set; }

        public string Type { get; set; }

        public string Color { get; set; }

        public string KeyProperty { get; set; }

        public string ValueProperty { get; set; }
    }
}
