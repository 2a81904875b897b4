using Xamarin.Forms;

namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Grid of the category tiles; adds nothing to Grid.
    /// </summary>
    public class MiracleGrid : Grid
    {
    }
}
