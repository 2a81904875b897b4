/*
 * Provides the filter loop that Find, FindAll and Exists share. Each element of the context
 * collection is pushed onto a sub-expression's context stack, and the first parameter is resolved
 * as a bool against it. Matches are either returned at once or collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    abstract class BaseFind : Function
    {
        /// <summary>
        /// resolved is true on every return. An element whose filter does not resolve counts as a
        /// non-match. A non-enumerable context gives null in first-match mode and an empty list
        /// otherwise.
        /// </summary>
        internal static object ApplyFilter(ExpressionData expressionData, List<ExpressionPart> parameters, bool firstMatch, out bool resolved, GroupDataContext running = null)
        {
            var ret = new List<dynamic>();
            resolved = false;
            ExpressionData ed = expressionData.ToSubEx();
            object obj = expressionData.Contexts.Peek();
            var filter = parameters[0];
            if (obj is IEnumerable)
            {
                bool success = false;
                // An InvalidOperationException raised outside the filter, such as one from
                // enumerating a collection changed mid-loop, restarts the scan with the results
                // cleared. One raised by the filter itself propagates.
                while (!success)
                {
                    ret.RemoveAll(x=>true);
                    bool inFilter = false;
                    try {
                        foreach (var v in obj as IEnumerable)
                        {
                            ed.Contexts.Push(v);
                            bool resOk;
                            bool found;
                            inFilter = true;
                            try {
                                found = filter.Resolve<bool>(ed, out resOk, running, true);
                            } finally {
                                // The pop sits in finally so that a throwing filter still leaves
                                // the context stack as it was.
                                ed.Contexts.Pop();
                            }
                            inFilter = false;
                            if (resOk && found)
                            {

                                if (firstMatch)
                                {
                                    resolved = true;
                                    return v;
                                }
                                ret.Add((object)v);
                            }
                        }
                        success = true;
                    } catch (InvalidOperationException) {
                        if (inFilter)
                            throw;
                    }
                }
            }
            if (firstMatch)
            {
                resolved = true;
                return null;
            }
            else
            {
                resolved = true;
                return ret;
            }
        }
    }
}
