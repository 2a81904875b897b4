using XLabs.Forms.Controls;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// The app's separator line; adds nothing to the XLabs separator.
    /// </summary>
    public class MiracleSeparator : Separator
    {
    }
}
