/*
 * Tests whether the context value is a DateTime that matches the current local date, leaving the
 * comparison to MatchDates with the exactDay option.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class IsToday : Function
    {
        /// <summary>
        /// An optional exactDay parameter; false matches day and month only.
        /// </summary>
        public override int MinParameters { get { return 0; } }
        public override int MaxParameters { get { return 1; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            var param = expressionData.Contexts.Peek();
            resolved = true;
            bool exactDay = true;
            if (parameters.Count > 0) {
                // Here resolved comes only from this parameter; with no parameter it stays true. A
                // context that is not a DateTime still returns false as resolved.
                exactDay = parameters[0].Resolve<bool>(expressionData, out resolved, running, true);
            }
            return param is DateTime && BraraTor.Data.Bindings.Expressions.Compiler.Utils.MatchDates(DateTime.Now, (DateTime) param, exactDay);
        }
    }
}
