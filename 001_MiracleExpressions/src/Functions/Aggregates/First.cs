/*
 * Keeps the first non-null item seen: while the running value is null each item replaces it, so
 * items null, x, y yield null, x, x.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Aggregates
{
    class First : AggregateFunction
    {
        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            resolved = true;
            return running==null? current: running;
        }
    }
}
