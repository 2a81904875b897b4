using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;

namespace BraraTor.Data.DO
{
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
            var picker = new MiraclePicker();
            return new ViewRendereResult() { View = picker };
        }
    }
}
