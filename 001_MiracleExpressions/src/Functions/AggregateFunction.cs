using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;


namespace Miracle.Expressions.Functions
{
    /// <summary>
    /// Base for functions that fold over items, carrying a running value from one iteration to the
    /// next.
    /// </summary>
    public abstract class AggregateFunction
    {
        public string FunctionName
        {
            // The name shown in errors is the runtime class name, so renaming a subclass changes
            // messages.
            get { return GetType().Name; }
        }

        /// <summary>
        /// The minimum number of parameters required for the function.
        /// Negative number indicates that there is no minimum.
        /// </summary>
        public virtual int MinParameters
        {
            get { return 1; }
        }

        /// <summary>
        /// The maximum number of parameters required for the function.
        /// Negative number indicates that there is no maximum.
        /// </summary>
        public virtual int MaxParameters
        {
            get { return 1; }
        }

        /// <summary>
        /// A list of parameters for the function.
        /// </summary>
        /// <param name="paramList"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        internal virtual List<ExpressionPart> CompileParameters(List<string> paramList, Miracle.Expressions.Compiler.ExpressionCompiler.CompileFlags flags)
        {
            // Minimum 0 or below means no lower bound and a negative maximum means no upper bound;
            // the default is exactly one parameter.
            if ((MinParameters > 0 && paramList.Count < MinParameters) || (MaxParameters >= 0 && paramList.Count > MaxParameters))
            {
                throw new Miracle.Expressions.Error.InvalidParametersException(FunctionName, MinParameters, MaxParameters);
            }

            List<ExpressionPart> results = new List<ExpressionPart>();
            foreach (string paramVal in paramList)
            {
                // Every parameter is compiled up front, so a bad parameter fails at compile time
                // rather than per item.
                results.Add(Miracle.Expressions.Compiler.ExpressionCompiler.Compile(paramVal, flags));
            }
            return results;
        }

        internal object Invoke(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            return InvokeIteration(expressionData, current, running, parameters, out resolved);
        }

        /// <summary>
        /// Called once per item with the running value; resolved tells the caller whether this
        /// iteration produced a result.
        /// </summary>
        internal abstract object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved);
    }
}
