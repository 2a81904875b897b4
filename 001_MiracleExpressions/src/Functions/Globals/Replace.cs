/*
 * Global literal text replacement on a string context value, taking the search text and the
 * replacement text; any other context value is returned unresolved.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class Replace: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 2; }
        }

        public override int MaxParameters
        {
            get { return 2; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();
            if (current != null && current is string)
            {
                if(parameters.Count >= 2)
                {
                    string param1 = parameters[0].Resolve<string>(expressionData,out bool resolved1, running);
                    string param2 = parameters[1].Resolve<string>(expressionData,out resolved, running);
                    // Both must resolve; when only the first fails, resolved is reset to false
                    // below and the context value returned unchanged. string.Replace is ordinal
                    // and throws on a null or empty search text; a null replacement removes
                    // matches, so "a-b" with "-" and null gives "ab".
                    if(resolved1 && resolved)
                        return (current as string).Replace(param1,param2);
                }
            }
            resolved = false;

            return current;
        }

        #endregion

    }
}
