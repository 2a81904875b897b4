using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions
{
    /// <summary>
    /// Holds the aggregate function data of a specific group.
    /// </summary>
    class GroupDataContext
    {
        /// <summary>
        /// Running state for each aggregate call part in one group, keyed by the call part
        /// instance.
        /// </summary>
        internal Dictionary<AggregateFunctionCallPart, object> Data = new Dictionary<AggregateFunctionCallPart, object>();
    }
}
