/*
 * Converts the context DateTime with DateTime.ToLocalTime, where a value of Local kind is kept and
 * an Unspecified one is treated as UTC. Any other context comes back unchanged with resolved
 * false. No parameters are accepted.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class ToLocalTime : Function
    {
        public override int MinParameters { get { return 0; } }
        public override int MaxParameters { get { return 0; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            var param = expressionData.Contexts.Peek();
            if (param is DateTime || param is DateTime?) {
                param = (param as DateTime?).Value.ToLocalTime();
                resolved = true;
            } else {
                resolved = false;
            }
            return param;
        }
    }
}
