/*
 * Reports whether any element of the context collection passes the filter, using ApplyFilter in
 * first-match mode; a matching element that is itself null also yields false.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class Exists : BaseFind
    {
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            return ApplyFilter(expressionData, parameters, true, out resolved, running) != null;
        }
    }
}
