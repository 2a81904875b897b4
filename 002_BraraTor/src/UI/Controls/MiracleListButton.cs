namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Button inside a list row; it takes no focus, so the row keeps its tap.
    /// </summary>
    public class MiracleListButton : MiracleButton
    {
    }
}
