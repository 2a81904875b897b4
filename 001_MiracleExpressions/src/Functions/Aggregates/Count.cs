/*
 * Counts the non-null items of a group: each call adds 1 for a non-null item and 0 for null to the
 * running int, so items a, null, b give 1, 1, 2.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Aggregates
{
    class Count : AggregateFunction
    {
        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            int cur = current == null ? 0 : 1;
            resolved = true;
            return running!=null?(int)running+ cur:cur;
        }
    }
}
