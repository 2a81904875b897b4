/*
 * Abstract base for chart controls. Its constructor copies the service BaseChart settings into
 * storable properties, with the label style enum flattened to int. SetDefaultParams lets a derived
 * class push those settings onto a MiracleBaseChart it has created. That method converts the
 * stored text into a float dictionary for data, a color array for the palette, and colors parsed
 * from hex.
 */
namespace BraraTor.Data.DO
{
    using BraraTor.MMPServiceClient;
    using BraraTor.UI.Controls;

    using Miracle.Expressions.Types;

    public abstract class BaseChartControlDO : ControlDO
    {
        public BaseChartControlDO()
        {
        }

        /// <summary>
        /// The ControlDO base constructor runs before these assignments, so shared control fields
        /// are already filled.
        /// </summary>
        public BaseChartControlDO(BaseChart baseChart)
            : base(baseChart)
        {
            this.DisplayName = baseChart.displayName;
            this.ShowLabels = baseChart.showLabels;
            this.AllowSelect = baseChart.allowSelect;
            this.DataSource = baseChart.dataSource;
            this.ValueBinding = baseChart.valueBinding;
            this.KeyBinding = baseChart.keyBinding;
            this.ColorEach = baseChart.colorEach;
            this.TextColor = baseChart.textColor;
            this.Palette = baseChart.palette;
            this.ShowBottomAxis = baseChart.showBottomAxis;
            this.ShowLeftAxis = baseChart.showLeftAxis;
            this.ShowLegend = baseChart.showLegend;
            this.ShowRightAxis = baseChart.showRightAxis;
            this.ShowTopAxis = baseChart.showTopAxis;
            this.LabelFontSize = baseChart.labelFontSize;
            this.LabelStyle = (int)baseChart.labelStyle;
            this.LabelTextColor = baseChart.labelTextColor;
            this.DrawLabelsInside = baseChart.drawLabelsInside;
        }

        public string DisplayName { get; set; }

        public bool ShowLabels { get; set; }

        public bool AllowSelect { get; set; }

        public string DataSource { get; set; }

        public string ValueBinding { get; set; }

        public string KeyBinding { get; set; }

        public bool ColorEach { get; set; }

        public string TextColor { get; set; }

        public string Palette { get; set; }

        public bool ShowBottomAxis { get; set; }

        public bool ShowLeftAxis { get; set; }

        public bool ShowLegend { get; set; }

        public bool ShowRightAxis { get; set; }

        public bool ShowTopAxis { get; set; }

        public int LabelFontSize { get; set; }

        public int LabelStyle { get; set; }

        public string LabelTextColor { get; set; }

        public bool DrawLabelsInside { get; set; }

        /// <summary>
        /// Derived classes call this with their own chart instance. DataSource goes through
        /// TypeMapper.ToDictionary&lt;float&gt;, Palette through TypeMapper.ToArray&lt;Color&gt;,
        /// and both text colors through ColorFromHex inherited from ControlDO.
        /// </summary>
        protected void SetDefaultParams(MiracleBaseChart chart)
        {
            chart.DataSource = TypeMapper.ToDictionary<float>(this.DataSource);
            chart.AllowSelect = this.AllowSelect;
            chart.DisplayName = this.DisplayName;
            chart.ShowLabels = this.ShowLabels;
            chart.Palette = TypeMapper.ToArray<Xamarin.Forms.Color>(this.Palette);
            // Only a null binding falls back to "[0]" for the key and "[1]" for the value. An
            // empty string is passed through unchanged.
            chart.KeyBinding = this.KeyBinding != null ? this.KeyBinding : "[0]";
            chart.ValueBinding = this.ValueBinding != null ? this.ValueBinding : "[1]";
            chart.ShowLeftAxis = this.ShowLeftAxis;
            chart.ShowRightAxis = this.ShowRightAxis;
            chart.ShowTopAxis = this.ShowTopAxis;
            chart.ShowBottomAxis = this.ShowBottomAxis;
            chart.ShowLegend = this.ShowLegend;
            chart.ColorEach = this.ColorEach;
            chart.TextColor = this.ColorFromHex(this.TextColor);
            chart.DrawLabelsInside = this.DrawLabelsInside;
            chart.LabelFontSize = this.LabelFontSize;
            chart.LabelTextColor = this.ColorFromHex(this.LabelTextColor);
            // The stored int is cast back to the chart's enum; it came from the service enum in
            // the constructor.
            chart.LabelStyle = (MiracleBaseChart.LabelStyles)this.LabelStyle;
        }
    }
}
