/*
 * Does the same switch matching as SwitchCasePart, but with no subject expression: the value to
 * match is always the current context from Contexts.Peek(), and SwitchData supplies both the
 * result and the resolved flag.
 */
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class SwitchParameterPart : ExpressionPart
    {
        public override string SimpleName
        {
            get
            {
                return "Switch";
            }
        }

        internal SwitchPartData SwitchData { get; set; }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            object result = null;

            var subExpressionResult = expressionData.Contexts.Peek();

            result = SwitchData.ForValue(expressionData, subExpressionResult, out resolved);

            return result;
        }
    }
}
