using BraraTor.Data.Bindings;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Controls;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class RepeaterControlDO : ControlDO
    {
        [Ignore]
        public ButtonControlDO AddButtonDO { get; set; }
        [Ignore]
        public ButtonControlDO RemoveButtonDO { get; set; }
        [Ignore]
        public ControlDO TemplateControlDO { get; set; }

        public RepeaterControlDO()
        {
        }

        public RepeaterControlDO(RepeaterControl repeaterControl) : base(repeaterControl)
        {
        }

        protected override ViewRendereResult GetRenderedView(AppMetaDataDO metaData, PageContext context, bool isListViewCell, int instanceID = 0)
        {
            return new ViewRendereResult() { View = new MiracleStackLayout() };
        }
    }
}
