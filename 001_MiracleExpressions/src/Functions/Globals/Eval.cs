/*
 * Evaluates text as an expression at run time. The first parameter is resolved and turned into a
 * string, compiled, and then resolved against the same expression data and running context.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    internal class Eval : Function
    {
        public override int MinParameters => 1;
        public override int MaxParameters => 2;
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null)
        {
            var current = expressionData.Contexts.Peek();
            if (parameters.Count > 0)
            {
                var str = parameters[0].Resolve<object>(expressionData, out resolved, running);
                // The parameter must resolve and the top context must be non-null; otherwise
                // control falls through to the failure return.
                if (resolved && current != null)
                {
                    resolved = true;
                    // Passing expressionData.LegacyMode compiles the nested text under the same
                    // mode as the calling expression.
                    var expr = ExpressionCompiler.Compile(str.ToString(), new ExpressionCompiler.CompileFlags { LegacyMode = expressionData.LegacyMode });
                    var ret = expr.Resolve<object>(expressionData, out resolved, running);
                    if (resolved && current != null)
                    {
                        resolved = true;
                        return ret;
                    }
                }
            }
            // On any failure, resolved is false and the top context is returned unchanged.
            resolved = false;
            return current;
        }
    }
}
