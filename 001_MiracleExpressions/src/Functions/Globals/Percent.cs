/*
 * Resolves the optional decimals first and then the base. A base of zero or less gives 0 rather
 * than dividing. A null context or an unresolved base returns the context unchanged with resolved
 * false.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    /// <summary>
    /// Returns the context value as a percentage of the first parameter, rounded to the decimals
    /// given by the second parameter (2 by default).
    /// </summary>
    class Percent : Function
    {
        public override int MinParameters { get { return 1; } }
        public override int MaxParameters { get { return 2; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            object param = expressionData.Contexts.Peek();
            int decimals = 2;
            // The decimals parameter's resolved flag is discarded. Math.Round throws when the
            // digits fall outside 0 to 15.
            if (parameters.Count > 1) decimals = parameters[1].Resolve<int>(expressionData, out _, running, true);
            if (parameters.Count > 0) {
                double percentageOf = parameters[0].Resolve<double>(expressionData, out resolved, running, true);
                if (resolved && param != null) {
                    resolved = true;
                    // Context 25 with Percent(200, 1) gives 25 * 100 / 200 = 12.5; context 1 with
                    // Percent(3) gives 33.33 after rounding to 2 decimals.
                    return percentageOf > 0 ? Math.Round(TypeMapper.ToType<double>(param) * 100 / percentageOf, decimals) : 0d;
                }
            }
            resolved = false;
            return param;
        }
    }
}
