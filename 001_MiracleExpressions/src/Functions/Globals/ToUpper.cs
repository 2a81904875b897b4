/*
 * Global function raising the case of a string context value using the current culture's casing
 * rules.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class ToUpper: Function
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
            // Null and non-string context values come back unchanged with resolved false, so
            // non-text data passes through untouched.
            if (current != null && current is string)
            {
                resolved = true;
                return (current as string).ToUpper();
            }
            resolved = false;
            return current;
        }

        #endregion

    }
}
