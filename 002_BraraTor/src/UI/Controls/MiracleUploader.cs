namespace BraraTor.UI.Controls
{
    /// <summary>
    /// Control holding a file to upload; an upload trigger fired from it sends FilePath.
    /// </summary>
    public class MiracleUploader : MiracleStackLayout
    {
        public string FilePath { get; set; }
    }
}
