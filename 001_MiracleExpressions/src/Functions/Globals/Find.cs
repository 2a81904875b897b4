/*
 * Returns the first element of the context collection that the filter accepts, or null when none
 * does or the context is not enumerable.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class Find : BaseFind
    {
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            return ApplyFilter(expressionData, parameters, true, out resolved, running);
        }
    }
}
