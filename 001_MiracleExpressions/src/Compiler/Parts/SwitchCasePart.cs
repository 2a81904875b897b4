/*
 * Evaluates a switch. The value to match is the resolved Expression or, when Expression is null,
 * the current context from Contexts.Peek(). SwitchData then picks the branch and resolves it. The
 * result and the resolved flag both come from SwitchData.ForValue.
 */
using Miracle.Expressions.Functions;
using BraraTor.Data.Bindings.Expressions.Compiler;
using System.Collections.Generic;
using System.Linq;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class SwitchCasePart : ExpressionPart
    {
        public override string SimpleName
        {
            get
            {
                return "Switch";
            }
        }

        public override IEnumerable<ExpressionPart> SubParts
        {
            get
            {
                // Lists the subject first, then all case keys, then all case values, in the
                // dictionary's enumeration order; a null Expression still appears as a null entry.
                List<ExpressionPart> sub = new List<ExpressionPart>();

                sub.Add(this.Expression);

                foreach (var k in this.SwitchData.Cases.Keys)
                    sub.Add(k);

                foreach (var v in this.SwitchData.Cases.Values)
                    sub.Add(v);

                return sub.AsEnumerable();
            }
        }

        internal SwitchPartData SwitchData { get; set; }

        internal ExpressionPart Expression { get; set; }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            object result = null;

            // Whether the subject resolved is ignored, because ForValue overwrites resolved; an
            // unresolved subject usually arrives as null and takes the null branch.
            var subExpressionResult = this.Expression == null ? expressionData.Contexts.Peek() : Expression.Resolve(expressionData, out resolved, running);

            result = SwitchData.ForValue(expressionData, subExpressionResult, out resolved);

            return result;
        }
    }
}
