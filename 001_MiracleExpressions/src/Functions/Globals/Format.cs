/*
 * Global function applying a composite format string, its only parameter, to the current context
 * value; a null context value or an unresolved or null format returns the context value
 * unresolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class Format: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 1; }
        }

        public override int MaxParameters
        {
            get { return 1; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();
            if (current != null && parameters.Count == 1)
            {
                string format = parameters[0].Resolve<string>(expressionData,out resolved, running);
                // Resolved is true only when the format resolved to a value.
                if (resolved && format != null)
                {
                    resolved = true;
                    // The context value fills placeholder {0}, so "[{0}]" with 5 gives "[5]"; a
                    // format naming a higher index such as {1} makes string.Format throw
                    // FormatException.
                    return string.Format(format,current);
                }
            }
            resolved = false;

            return current;
        }

        #endregion

    }
}
