using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using Xamarin.Forms;

namespace BraraTor.UI
{
    /// <summary>
    /// What a control hands to the action handler when one of its actions fires: the action, the
    /// control definition and view it came from, and the page it is on.
    /// </summary>
    public class ActionArgs
    {
        public ActionDO Action { get; set; }

        public ControlDO Control { get; set; }

        public PageDO Page { get; set; }

        public View UIControl { get; set; }

        public Page UIPage { get; set; }

        public PageContext PageContext { get; set; }

        /// <summary>
        /// The item the action concerns, such as the tapped list row.
        /// </summary>
        public object Data { get; set; }
    }
}
