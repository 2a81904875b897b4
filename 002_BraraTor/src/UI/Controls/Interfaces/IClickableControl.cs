namespace BraraTor.Data
{
    /// <summary>
    /// A control that a trigger can click.
    /// </summary>
    public interface IClickableControl
    {
        void PerformClick();
    }
}
