/*
 * Image that adds an IsClickable flag, stored but not read by this class, and the
 * IMiracleBindableObject bookkeeping. It passes "Source" as its main property name to the UIUtils
 * lookup.
 */
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI.Utils;
using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Image that, when clickable, shows the touch.
    /// </summary>
    public class MiracleImage : Image, IMiracleBindableObject
    {
        public bool IsClickable { get; set; }

        public int? ID { get; set; }

        public ControlDO Control { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPdfVisible { get; set; }

        public bool IsPdfVisiblePropertyChanged { get; set; }

        public BindableProperty GetBindableProperty(string property)
        {
            return UIUtils.GetBindableProperty(GetType(), property, "Source");
        }
    }
}
