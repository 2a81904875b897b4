/*
 * Turns a switch control's stored toggle state into a switch view for a dynamic page, with the
 * state copied from the service SwitchControl.
 */
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Dynamic;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class SwitchControlDO : ControlDO
    {
        public SwitchControlDO() : base()
        { }

        public SwitchControlDO(SwitchControl switchControl) : base(switchControl)
        {
            IsToggled = switchControl.isToggled;
        }


        public bool IsToggled { get; set; }


        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, Bindings.PageContext context, bool isListViewCell, int instanceID = 0)
        {
            var view = new MiracleSwitch();
            // Only the initial toggle state and Enabled are applied; no change handler is attached
            // here.
            view.IsToggled = this.IsToggled;
            view.IsEnabled = this.Enabled;

            return new ViewRendereResult() { View = view };
        }
    }
}
