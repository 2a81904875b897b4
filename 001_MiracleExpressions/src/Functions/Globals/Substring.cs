/*
 * Global substring of a string context value, taking a start index and an optional length; any
 * other context value is returned unresolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class Substring: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 1; }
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
                if(parameters.Count == 1)
                {
                    // With one parameter the tail from that index is returned, so "hello" with 2
                    // gives "llo"; an index past the end or below zero makes Substring throw.
                    int param = parameters[0].Resolve<int>(expressionData,out resolved, running);
                    if(resolved)
                        return (current as string).Substring(param);
                }
                else if(parameters.Count >= 2)
                {
                    int param1 = parameters[0].Resolve<int>(expressionData,out bool resolved1, running);
                    int param2 = parameters[1].Resolve<int>(expressionData,out resolved, running);
                    if(resolved1 && resolved)
                    {
                        string cstr = current as string;
                        // With two, a negative start or a range running past the end returns the
                        // whole string instead of throwing: "hello" with 1, 3 gives "ell", but
                        // with 3, 5 the end 8 exceeds length 5, so "hello" comes back.
                        if (param1 < 0 || cstr.Length < param1 + param2)
                            return cstr;
                        return cstr.Substring(param1,param2);
                    }
                }
            }
            resolved = false;

            return current;
        }

        #endregion

    }
}
