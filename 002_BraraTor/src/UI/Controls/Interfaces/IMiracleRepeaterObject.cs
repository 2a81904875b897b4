namespace BraraTor.Data
{
    /// <summary>
    /// Marks a control that repeats its children per row; its children are not walked as a
    /// compound control's are.
    /// </summary>
    public interface IMiracleRepeaterObject
    {
    }
}
