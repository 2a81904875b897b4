/*
 * Resolves to the current data context itself, the object returned by Contexts.Peek(). It always
 * reports resolved and ignores setValue.
 */
using Miracle.Expressions;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class SelfPart : ExpressionPart
    {
        public override string SimpleName
        {
            get
            {
                return "Self";
            }
        }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            resolved = true;

            return expressionData.Contexts.Peek();
        }
    }
}
