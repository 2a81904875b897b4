using System.Collections.Generic;

namespace BraraTor.Data.DO.Base
{
    /// <summary>
    /// A control DO that holds other control DOs.
    /// </summary>
    public interface ICompoundControlDO
    {
        IEnumerable<ControlDO> GetChildren();
    }
}
