/*
 * Global function joining its parameter values with a separator taken from the first parameter. A
 * null or empty separator falls back to a comma, and null values join as empty text. The result
 * counts as resolved when the separator or any value resolved; otherwise the current context value
 * is returned unresolved.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;
using System.Linq;

namespace Miracle.Expressions.Functions.Globals
{
    class Concat: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 2; }
        }

        public override int MaxParameters
        {
            get { return -1; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();

            if (parameters.Count > 1)
            {
                object[] values = new object[parameters.Count - 1];
                bool resolved_l;
                string linkString = parameters[0].Resolve<string>(expressionData, out resolved_l, running);
                if (string.IsNullOrEmpty(linkString))
                {
                    linkString = ",";
                }
                for(int i = 1; i< parameters.Count; i++)
                {
                    bool resolvedTemp;
                    values[i - 1] = parameters[i].Resolve<object>(expressionData, out resolvedTemp, running);
                    // OR-ing means one resolved value is enough; unresolved values are still
                    // joined as whatever Resolve returned for them.
                    resolved_l |= resolvedTemp;
                }
                if ( resolved_l )
                {
                    resolved = true;
                    // A lone value that is an IEnumerable<object>, such as a List<string>, is
                    // joined element by element rather than as one item; separator "-" with values
                    // "a" and 1 gives "a-1".
                    if (values.Length == 1 && values[0] is IEnumerable<object> && !(values[0] is string))
                    {
                        return String.Join(linkString,(IEnumerable<object>)values[0]);
                    }
                    return String.Join(linkString, values);
                }

            }
            resolved = false;

            return current;
        }

        #endregion

    }
}
