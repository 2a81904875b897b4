namespace BraraTor.UI.Utils
{
    /// <summary>
    /// Size of the slate a popup's content is laid out on, centred on the screen.
    /// </summary>
    public static class MiracleRatioSlate
    {
        public const double VIRTUAL_WIDTH = 320;
        public const double VIRTUAL_HEIGHT = 240;
    }
}
