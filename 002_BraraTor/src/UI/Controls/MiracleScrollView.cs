using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Scroll view wrapping a page or pager page; adds nothing to ScrollView.
    /// </summary>
    public class MiracleScrollView : ScrollView
    {
    }
}
