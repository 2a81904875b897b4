/*
 * Base for functions called from expressions: CompileParameters checks the argument count and
 * compiles each argument text, Invoke runs the function over those compiled parts, and
 * ResolveParameter resolves one part and requests change monitoring on its result.
 */
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;
using Miracle.Expressions.Functions;
using Miracle.Expressions.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Miracle.Expressions
{
    abstract class Function
    {
        internal abstract object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null);

        /// <summary>
        /// Uses the runtime class name, so the subclass name is what InvalidParametersException
        /// reports.
        /// </summary>
        public string FunctionName { get { return this.GetType().Name; } }

        public virtual int MinParameters { get { return 1; } }
        public virtual int MaxParameters { get { return 1; } }

        internal virtual List<ExpressionPart> CompileParameters(List<string> paramList, ExpressionCompiler.CompileFlags flags)
        {
            // A MinParameters of zero or below skips the lower check and a negative MaxParameters
            // skips the upper one; with the defaults of 1 and 1, exactly one argument is accepted.
            if ((MinParameters > 0 && paramList.Count < MinParameters)
                    || ((MaxParameters >= 0 && paramList.Count > MaxParameters)))
            {

                throw new InvalidParametersException(FunctionName, MinParameters, MaxParameters);
            }

            List<ExpressionPart> theExpressions = new List<ExpressionPart>();

            foreach (var item in paramList)
            {
                theExpressions.Add(ExpressionCompiler.Compile(item, flags));
            }

            return theExpressions;
        }

        internal virtual object ResolveParameter<T>(ExpressionPart parameter, ExpressionData data, out bool resolved, bool evaluateAllContexts = true, GroupDataContext running = null)
        {
            object parsed = parameter.Resolve<T>(data, out resolved, running, evaluateAllContexts);

            // When there is a Parent, handlers are recorded on it and removed by its
            // UnBindHandlers, and its MonitorExpression decides whether anything is attached.
            if (data.Parent != null)
                data.Parent.MonitorIfRequired(parameter, parsed);
            else
                data.MonitorIfRequired(parameter, parsed);

            return parsed;
        }
    }
}
