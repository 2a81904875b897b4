using Miracle.Expressions.Types;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// DonutChartControlDO
    /// </summary>
    public class DonutChartControlDO : BaseChartControlDO
    {
        /// <summary>
        /// Gets or sets angle range. e.g. [0,270]
        /// </summary>
        public string AngleRange { get; set; }

        /// <summary>
        /// Gets or sets radius factor. it's the ratio of radius to its container. It should be between 0 and 1 and default is 0.65
        /// </summary>
        public float RadiusFactor { get; set; }

        /// <summary>
        /// Gets or sets innerRadiusFactor. it's the ratio between inner radius and radius. it should be between 0 and 1 and default is 0.5
        /// </summary>
        public float InnerRadiusFactor { get; set; }

        /// <summary>
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public DonutChartControlDO()
        {
        }

        /// <summary>
        /// This constructor is for internal use. Do not call it from your code.
        /// </summary>
        /// <param name="donutChart">Used for Xamarin Forms Donut Chart DO.</param>
        public DonutChartControlDO(DonutChartControl donutChart) : base(donutChart)
        {
            this.AngleRange = donutChart.angleRange;
            this.RadiusFactor = donutChart.radiusFactor;
            this.InnerRadiusFactor = donutChart.innerRadiusFactor;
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
            var dChart = new MiracleDonutChart();

            this.SetDefaultParams(dChart);
            // AngleRange is stored as text such as "[0,270]" and is converted to a double array
            // only at render time.
            dChart.AngleRange = TypeMapper.ToArray<double>(this.AngleRange);
            // The factors are passed through without a range check, even though the documented
            // range is 0 to 1.
            dChart.InnerRadiusFactor = InnerRadiusFactor;
            dChart.RadiusFactor = RadiusFactor;

            return new ViewRendereResult()
            {
                ContainsChart = true,
                View = dChart
            };
        }
    }
}
