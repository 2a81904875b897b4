/*
 * Pairs a sort key expression with its direction. Resolving forwards every argument, including
 * setValue, straight to Expression, so the key behaves like that expression; Ascending is not read
 * by this class.
 */
using Miracle.Expressions;
using Miracle.Expressions.Functions;
using System.Collections.Generic;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class SortParameterPart : ExpressionPart
    {
        public override string SimpleName
        {
            get
            {
                return "Sort";
            }
        }

        public override IEnumerable<ExpressionPart> SubParts
        {
            get
            {
                return new ExpressionPart[] { this.Expression };
            }
        }

        public bool Ascending { get; set; }

        public ExpressionPart Expression { get; set; }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            return this.Expression.Resolve(expressionData, out resolved, running, evaluateAllContexts, setValue);
        }
    }
}
