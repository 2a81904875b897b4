/*
 * Aggregate that joins a group's items through string.Format, so a null item shows up as empty
 * text.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Aggregates
{
    /// <summary>
    /// Builds one string from all items, placing the separator from the second parameter between
    /// them.
    /// </summary>
    class GroupConcat : AggregateFunction
    {
        public override int MaxParameters { get { return 2; } }

        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            var linkString = "";
            if (parameters != null && parameters.Count>1 )
            {
                bool resolved_l;
                // The separator is resolved again on every iteration with no group context; the
                // null is cast so the call binds to the Resolve overload taking a
                // GroupDataContext. With one parameter it stays empty, so items a and b give "ab",
                // and with "-" they give "a-b".
                linkString = string.Format("{0}",parameters[1].Resolve(expressionData,out resolved_l,(GroupDataContext)null, true));
            }
            resolved = true;
            return running!=null? string.Format("{0}{1}{2}",running,linkString,current): string.Format("{0}",current);
        }
    }
}
