/*
 * Calls an ordinary function. The compiled parameter parts are handed over unevaluated, together
 * with the data and running context, so the function decides how each argument is resolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Functions;
using System.Linq;

namespace Miracle.Expressions.Compiler.Parts
{
    class FunctionCallPart : ExpressionPart
    {
		public override IEnumerable<ExpressionPart> SubParts
		{
			get { return Parameters.AsEnumerable(); }
		}

        internal Function Function { get; set; }

        internal List<ExpressionPart> Parameters { get; set; }
		
		public override string SimpleName
		{
			get { return Function.FunctionName; }
		}

        internal override object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            // With no Function set, the call reports unresolved and returns null.
            if (Function != null)
            {
                return Function.Invoke(expressionData,Parameters, out resolved,running);
            }
            
            resolved = false;
            return null;
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", Function.FunctionName, string.Join(", ", Parameters));
        }
    }
}
