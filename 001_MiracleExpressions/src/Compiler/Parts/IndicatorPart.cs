/*
 * A '#' marker inside a switch block. It always resolves, to '#' followed by the stored text, e.g.
 * #abc for Value abc.
 */
using System;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    class IndicatorPart : ExpressionPart
    {
		public override string SimpleName
		{
			get { return "Indicator"; }
		}

        public String Value { get; set; }

        internal override object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            resolved = true;
            return "#"+Value;
        }
    }
}
