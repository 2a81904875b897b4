/*
 * A box-view control whose only own setting is a hex color, rendered as a MiracleBoxView filled
 * with that color.
 */
namespace BraraTor.Data.DO
{
    using BraraTor.Data.Bindings;
    using BraraTor.MMPServiceClient;
    using BraraTor.UI.Controls;

    using Newtonsoft.Json;

    using Xamarin.Forms;

    public class BoxViewControlDO : ControlDO
    {
        public BoxViewControlDO()
        {
        }

        public BoxViewControlDO(BoxViewControl boxView)
            : base(boxView)
        {
            this.Color = boxView.color;
        }

        public string Color { get; set; }

        /// <summary>
        /// The metadata, page context, list-cell flag and instance ID are all unused here. The
        /// result carries only the view.
        /// </summary>
        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            MiracleBoxView boxView = new MiracleBoxView();
            boxView.Color = this.ColorFromHex(this.Color);
            return new ViewRendereResult() {View = boxView};
        }

    }
}
