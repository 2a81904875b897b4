/*
 * Returns the current local time from DateTime.Now; it takes no parameters and sets resolved to
 * true on every call.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class Now : Function
    {
        public override int MinParameters { get { return 0; } }
        public override int MaxParameters { get { return 0; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            resolved = true;
            return DateTime.Now;
        }
    }
}
