/*
 * Aggregate that ends with the last item: each call returns the current item, null included, and
 * discards the running value.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Aggregates
{
    class Last : AggregateFunction
    {
        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            resolved = true;
            return current;
        }
    }
}
