/*
 * Copies a separator's settings from its service-side contract into plain properties, and builds a
 * MiracleSeparator from them when the page is rendered. The default constructor leaves every
 * property at its default, and the other constructor also passes the contract to the ControlDO
 * base.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// A line between controls, drawn in StrokeColor with the given thickness and spacing.
    /// </summary>
    public class SeparatorControlDO : ControlDO
    {
        public int Orientation { get; set; }
        public int SpacingAfter { get; set; }
        public int SpacingBefore { get; set; }
        public string StrokeColor { get; set; }
        public int Thickness { get; set; }

        public SeparatorControlDO()
        {
        }

        public SeparatorControlDO(SeparatorControl separatorControl) : base(separatorControl)
        {
            // The contract's orientation is stored as its integer value, so this property holds a
            // number, not the enum.
            Orientation = (int)separatorControl.orientation;
            SpacingAfter = separatorControl.spacingAfter;
            SpacingBefore = separatorControl.spacingBefore;
            StrokeColor = separatorControl.strokeColor;
            Thickness = separatorControl.thickness;
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var separator = new MiracleSeparator();
            // StrokeColor is kept as a hex string and is only turned into a color here, through
            // the base class helper ColorFromHex.
            separator.Color = ColorFromHex(StrokeColor);
            separator.Thickness = Thickness;
            separator.SpacingBefore = SpacingBefore;
            separator.SpacingAfter = SpacingAfter;
            return new ViewRendereResult() { View = separator };
        }
    }
}
