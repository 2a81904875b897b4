/*
 * Returns a list of every element of the context collection that the filter accepts, empty when
 * none match or the context is not enumerable.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class FindAll : BaseFind
    {
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            return ApplyFilter(expressionData, parameters, false, out resolved, running);
        }
    }
}
