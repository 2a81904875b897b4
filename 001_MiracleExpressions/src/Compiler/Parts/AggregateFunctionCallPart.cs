/*
 * Calls an aggregate function whose result accumulates over repeated evaluations. Only the first
 * parameter is resolved here. Its value and the value this same part produced last time in the
 * running group context are passed to the function, and the new result is stored back under this
 * part.
 */
using System.Collections.Generic;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    class AggregateFunctionCallPart : ExpressionPart
    {

        internal AggregateFunction Function { get; set; }

        internal List<ExpressionPart> Parameters { get; set; }

		public override string SimpleName
		{
			get { return Function.FunctionName; }
		}

        internal override object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            resolved = true;
            // With no parameters nothing is aggregated, and null comes back marked as resolved.
            if (Parameters.Count > 0)
            {
                object actualParam = Parameters[0].Resolve(expressionData,out resolved,running,true);

                // Keyed by this part instance, so two aggregate calls in one expression keep
                // separate running values.
                object precalculatedData = (running != null &&  running.Data != null &&  running.Data.ContainsKey(this))? running.Data[this] : null;

                // The function's resolved flag replaces the one set by resolving the parameter.
                object res = Function.Invoke(expressionData,actualParam, precalculatedData, Parameters, out resolved);
                if (running != null && running.Data != null) running.Data[this] = res;
                
                return res;
            }
            else
            {
                return null;
            }
            
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", Function.FunctionName, string.Join(", ", Parameters));
        }
    }
}
