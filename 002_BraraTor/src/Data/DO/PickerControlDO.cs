using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// A picker; the service sends nothing beyond the common control properties.
    /// </summary>
    public class PickerControlDO : ControlDO
    {
        public PickerControlDO()
        {
        }

        public PickerControlDO(PickerControl pickerControl) : base(pickerControl)
        {
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            return new ViewRendereResult() { View = new MiraclePicker() };
        }
    }
}
