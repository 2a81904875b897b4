namespace BraraTor.Data
{
    /// <summary>
    /// Marks an input control whose empty value is submitted as null instead of being left out.
    /// </summary>
    public interface IMiracleNullableControl
    {
    }
}
