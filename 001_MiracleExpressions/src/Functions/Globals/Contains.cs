/*
 * Global membership test over the current context value or an explicit one. With one parameter the
 * context value is searched for that parameter; with two, the first parameter is searched for the
 * second and both must resolve. Strings searched for a string or char use substring matching,
 * other enumerables are scanned element by element, and anything else returns the context value
 * unresolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class Contains: Function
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
            if (parameters.Count > 0)
            {
                bool resolvedLocal;
                object value = current;
                object param = parameters[0].Resolve<object>(expressionData, out resolvedLocal, running);
                if (parameters.Count > 1)
                {
                    value = param;
                    param =  parameters[1].Resolve<object>(expressionData, out bool paramResolved, running);
                    resolvedLocal &= paramResolved;
                }
                if (resolvedLocal)
                {
                    if (value is string && (param is string || param is char))
                    {
                        resolved = true;
                        string cstr = value as string;
                        if (param is string)
                            return cstr.Contains(param as string);
                        if(param is char)
                            return cstr.Contains(param.ToString());
                    }
                    else if (value is IEnumerable)
                    {
                        resolved = true;
                        // A string with a needle that is neither string nor char also lands here
                        // and is scanned as chars. An element matches by Equals, or when it is the
                        // same reference as the needle, both null included; if none match, the
                        // loop ends and the code below resets resolved to false and returns the
                        // context value.
                        foreach (var v in (value as IEnumerable))
                        {
                            if(v != null && v.Equals(param) )
                                return true;
                             if (v == param)
                                 return true;
                        }
                    }
                }
            }
            resolved = false;

            return current;
        }

        #endregion


    }
}
