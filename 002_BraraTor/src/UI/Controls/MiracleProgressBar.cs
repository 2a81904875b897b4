using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Progress bar of the loading screens; adds nothing to ProgressBar.
    /// </summary>
    public class MiracleProgressBar : ProgressBar
    {
    }
}
