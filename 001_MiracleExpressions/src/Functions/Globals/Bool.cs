/*
 * Resolves the first parameter as a bool and returns it with that parameter's resolved flag; with
 * no parameters it returns false, unresolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class Bool : Function
    {
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            if (parameters.Count > 0) {
                return parameters[0].Resolve<bool>(expressionData, out resolved, running, true);
            } else {
                resolved = false;
                return false;
            }
        }
    }
}
