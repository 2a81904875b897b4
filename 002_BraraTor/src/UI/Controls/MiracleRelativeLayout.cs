using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Relative layout of the category banners; adds nothing to RelativeLayout.
    /// </summary>
    public class MiracleRelativeLayout : RelativeLayout
    {
    }
}
