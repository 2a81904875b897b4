/*
 * Global function that turns the current context value into text through its own ToString and
 * always reports the result as resolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class ToString: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 0; }
        }

        public override int MaxParameters
        {
            get { return 0; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();
            resolved = true;
            // A null context value becomes an empty string rather than null.
            return current != null ? current.ToString() : "";
        }

        #endregion

    }
}
