/*
 * Renders a page layout by letting the subform base build the view, then setting that stack's
 * orientation and spacing from the stored values. The constructor hands the layout's controls to
 * the base as the subform's children.
 */
using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// A page's layout: a stack of its controls like a subform, in the layout's orientation and
    /// spacing.
    /// </summary>
    public class PageLayoutDO : PageSubformDO
    {
        public string Layout { get; set; }
        public int Orientation { get; set; }
        public int Spacing { get; set; }

        public PageLayoutDO()
        {
        }

        public PageLayoutDO(PageLayout pageLayout) : base(pageLayout, pageLayout.pageControls)
        {
            Layout = pageLayout.layout;
            Orientation = (int)pageLayout.orientation;
            Spacing = pageLayout.spacing;
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var result = base.GetRenderedView(metaData, context, isListViewCell, instanceID);
            // If the base returns any view other than a StackLayout, this cast throws
            // InvalidCastException.
            var stack = (StackLayout)result.View;
            // Any stored value other than Horizontal, including unknown ones, gives a vertical
            // stack.
            stack.Orientation = Orientation == (int)LayoutOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            stack.Spacing = Spacing;
            return result;
        }
    }
}
