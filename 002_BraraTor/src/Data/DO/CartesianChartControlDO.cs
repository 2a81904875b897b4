using Miracle.Expressions.Types;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// CartesianChartControlDO
    /// </summary>
    public class CartesianChartControlDO : BaseChartControlDO
    {
        /// <summary>
        /// Gets or sets the chart's type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets color for column, bar chart.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets series' titles, separated by comma. For ex.Total Product, Total Order
        /// </summary>
        public string Titles { get; set; }

        /// <summary>
        /// Gets or sets series' types, each is of value column  , bar  , line  , doughnut  , pie  , separated by comma. for ex. line, bar
        /// </summary>
        public string Types { get; set; }

        /// <summary>
        /// Gets or sets series' colors separated by comma. for ex. red, blue
        /// </summary>
        public string Colors { get; set; }

        /// <summary>
        /// Gets or sets Backable attributes in arrays' data source that is used as xaxis. for ex. ['q1','q2']
        /// </summary>
        public string KeyProperties { get; set; }

        /// <summary>
        /// Gets or sets value properties. separated by Comma.  ex. units,revenue
        /// </summary>
        public string ValueProperties { get; set; }

        /// <summary>
        /// Gets or sets define how to compound a series that contains array as items. combining using comma. e.g. max,avg. 
        /// </summary>
        public string CompoundingType { get; set; }

        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public CartesianChartControlDO()
        {
        }

        /// <summary>
        /// This constructor is for internal use. Do not call it from your code.
        /// </summary>
        /// <param name="cartesianChart">Used for Xamarin Forms Cartesian Chart DO.</param>
        public CartesianChartControlDO(CartesianChartControl cartesianChart) : base(cartesianChart)
        {
            this.Type = cartesianChart.type;
            this.Color = cartesianChart.color;
            this.Titles = cartesianChart.titles;
            this.Types = cartesianChart.types;
            this.Colors = cartesianChart.colors;
            this.KeyProperties = cartesianChart.keyProperties;
            this.ValueProperties = cartesianChart.valueProperties;
            this.CompoundingType = cartesianChart.compoundingType;
        }

        /// <summary>
        /// One series is built per title; the types, colors, key and value arrays are indexed by
        /// the same position, so each must have at least as many entries as titles. Any null or
        /// empty array gives null for the whole series list.
        /// </summary>
        private BraraTor.UI.Controls.CartesianChartSeries[] ToCartesianSeries(string[] titles, string[] types, string[] colors, string[] keyProperties, string[] valueProperties)
        {
            if (titles != null && types != null && colors != null && keyProperties != null && valueProperties != null &&
                titles.Length > 0 && types.Length > 0 && colors.Length > 0 && keyProperties.Length > 0 && valueProperties.Length > 0)
            {
                var list = new System.Collections.Generic.List<BraraTor.UI.Controls.CartesianChartSeries>();
                // Example: titles "A,B" with types "line,bar" give two series, A as line and B as
                // bar.
                for (int i = 0; i < titles.Length; i++)
                {
                    list.Add(new BraraTor.UI.Controls.CartesianChartSeries
                    {
                        Title = titles[i],
                        Type = types[i],
                        Color = colors[i],
                        KeyProperty = keyProperties[i],
                        ValueProperty = valueProperties[i]
                    }
                    );
                }
                return list.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Gets View Of IControl
        /// </summary>
        /// <param name="metaData">Mata Data</param>
        /// <param name="context">Page Context</param>
        /// <param name="isListViewCell">Is List View Cell</param>
        /// <param name="instanceID"> instance ID</param>
        /// <returns>A Rendered View</returns>
        protected override ViewRendereResult GetRenderedView(BraraTor.Data.DO.AppMetaDataDO metaData,
            BraraTor.Data.Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var cChart = new MiracleCartesianChart();

            // Shared chart parameters from the base are applied first, and then the
            // cartesian-specific values are set on top.
            this.SetDefaultParams(cChart);
            cChart.Type = this.Type;
            cChart.Color = this.Color;
            // Each comma-separated string is converted to an array through TypeMapper before the
            // series are paired by position.
            cChart.SeriesList = ToCartesianSeries(TypeMapper.ToArray<string>(this.Titles),
                TypeMapper.ToArray<string>(this.Types), TypeMapper.ToArray<string>(this.Colors), TypeMapper.ToArray<string>(this.KeyProperties), TypeMapper.ToArray<string>(this.ValueProperties));
            cChart.CompoundingType = this.CompoundingType;

            return new ViewRendereResult()
            {
                ContainsChart = true,
                View = cChart
            };
        }
    }
}
