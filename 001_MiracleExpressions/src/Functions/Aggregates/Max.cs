using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using IComparable = System.IComparable;

namespace Miracle.Expressions.Functions.Aggregates
{
    /// <summary>
    /// Tracks the largest comparable item; a non-comparable item resets the result to that item,
    /// and a null item leaves it unchanged.
    /// </summary>
    class Max : AggregateFunction
    {
        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            resolved = true;
            if (current != null && running != null && current is IComparable)
            {
                if ((current as IComparable).CompareTo(running) > 0)
                {
                    return current;
                }
                else
                {
                    return running;
                }                    
            }
            else
                return current ?? running;
        }
    }
}
