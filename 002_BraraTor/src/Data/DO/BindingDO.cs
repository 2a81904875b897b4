/*
 * Flat SQLite record of one data binding, copied field by field from the service Binding, with the
 * binding type enum kept as its int value. It links to its page and control only through the
 * PageID and PageControlID numbers.
 */
using Xamarin.Forms;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class BindingDO
    {
        [PrimaryKey]
        public int ID { get; set; }

        public string ApplicableAttribute { get; set; }
        public int BindingType { get; set; }
        public int PageID { get; set; }
        public int PageControlID { get; set; }
        public string StringFormat { get; set; }
        public string Value { get; set; }
        public bool LegacyMode { get; set; }

        public BindingDO()
        {
        }

        public BindingDO(MMPServiceClient.Binding binding) : this()
        {
            ApplicableAttribute = binding.applicableAttribute;
            ID = binding.bindingID;
            BindingType = (int)binding.bindingType;
            PageID = binding.pageID;
            PageControlID = binding.page_ControlID;
            Value = binding.value;
            StringFormat = binding.stringFormat;
            LegacyMode = binding.legacyMode;
        }
    }
}
