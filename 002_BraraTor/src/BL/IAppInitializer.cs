namespace BraraTor.BL
{
    /// <summary>
    /// Registers the platform services before the UI starts, and those that need the UI after it.
    /// </summary>
    public interface IAppInitializer
    {
        void AppInitialize(bool background = false);

        void AppInitializePostUI();
    }
}
