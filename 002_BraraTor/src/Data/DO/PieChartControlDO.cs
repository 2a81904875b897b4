using Miracle.Expressions.Types;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// PieChartControlDO
    /// </summary>
    public class PieChartControlDO : BaseChartControlDO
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
        /// This is default constructor for the internal use.
        /// In your code, <c>CreateInstance</c> should be used instead.
        /// See <see cref="BraraTor.Data.InstanceFactory.CreateInstance"/>
        /// </summary>
        public PieChartControlDO()
        {
        }

        /// <summary>
        /// This constructor is for internal use. Do not call it from your code.
        /// </summary>
        /// <param name="pieChart">Used for Xamarin Forms Pie Chart DO.</param>
        public PieChartControlDO(PieChartControl pieChart) : base(pieChart)
        {
            this.AngleRange = pieChart.angleRange;
            this.RadiusFactor = pieChart.radiusFactor;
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
            var pChart = new MiraclePieChart();

            // The base chart parameters are applied before the pie-specific ones, so the values
            // set after this take precedence.
            this.SetDefaultParams(pChart);
            // Text such as "[0,270]" becomes the array {0, 270} here; RadiusFactor is passed
            // through without a range check.
            pChart.AngleRange = TypeMapper.ToArray<double>(this.AngleRange);
            pChart.RadiusFactor = this.RadiusFactor;

            return new ViewRendereResult()
            {
                ContainsChart = true,
                View = pChart
            };
        }
    }
}
