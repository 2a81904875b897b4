/*
 * Groups the elements of the context collection by the values of their non-aggregate parameters.
 * Aggregate parameters are filled through a GroupDataContext kept per group. Parameters are
 * compiled as aggregation sections. At run time each element is pushed onto a sub-expression
 * context stack, its plain parameters build a string key, and the first element seen for a key
 * supplies that group's selection array. Aggregate parameters are then resolved against the
 * group's context for each of its elements. Each group becomes a bare value, a Selection or a
 * NamedSelection, depending on the parameter count and on naming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    class GroupBy : Function
    {
        public override int MinParameters { get {
                return 1;
            }
        }

        public override int MaxParameters { get {
                return -1;
            }
        }

        public bool NamedSelection { get; set; }

        /// <summary>
        /// A MaxParameters of -1 turns off the upper bound, so any count of at least one passes.
        /// Each parameter is compiled with AggregationSection set on new flags built from the
        /// caller's flags.
        /// </summary>
        internal override List<ExpressionPart> CompileParameters(List<string> paramList, ExpressionCompiler.CompileFlags flags)
        {
            if ((MinParameters > 0 && paramList.Count < MinParameters) ||
                (MaxParameters >= 0 && paramList.Count > MaxParameters))
            {
                throw new InvalidParametersException(FunctionName, MinParameters, MaxParameters);
            }
            List<ExpressionPart> parameters = new List<ExpressionPart>();
            foreach (string param in paramList)
            {
                parameters.Add(ExpressionCompiler.Compile(param, 0, param.Length - 1, new ExpressionCompiler.CompileFlags(flags){AggregationSection=true}));
            }
            return parameters;
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null)
        {
            object obj = expressionData.Contexts.Peek();
            resolved = true;
            ExpressionData ed = expressionData.ToSubEx();

            // Naming is on when NamedSelection was set on this instance or when any top-level
            // parameter is an "@" operation; an "@" nested deeper inside a parameter does not
            // count.
            var hasNamedSelection = this.NamedSelection || parameters.Any(t => t is OperationPart && ((OperationPart)t).Operator.Name == "@");
            if (obj is IEnumerable)
            {
                List<dynamic> result = new List<dynamic>();

                bool success = false;
                // Each retry rebuilds the groups, group contexts and results from scratch. A throw
                // while an item is being processed pops that item's context and propagates. An
                // InvalidOperationException outside item processing, such as one from enumerating
                // a collection changed mid-loop, restarts the pass.
                while (!success)
                {
                    result.RemoveAll(x => true);
                    bool inItem = false;
                    try
                    {
                        Dictionary<string, object[]> groupedResults = new Dictionary<string, object[]>();
                        Dictionary<string, GroupDataContext> groupContexts = new Dictionary<string, GroupDataContext>();

                        foreach (var v in obj as IEnumerable)
                        {
                            StringBuilder groupKey = new StringBuilder();
                            object[] selection = new object[parameters.Count];
                            ed.Contexts.Push(v);
                            inItem = true;
                            for (int i = 0; i < parameters.Count; i++)
                            {
                                ExpressionPart param = parameters[i];
                                if (!HasAggregateFunction(param))
                                {
                                    bool resOk;
                                    object v1 = param.Resolve(ed, out resOk, running, true);
                                    object v2 = null;
                                    if (hasNamedSelection)
                                    {
                                        // With naming on, each plain value that is not already a
                                        // name/value pair is wrapped in one keyed by the
                                        // parameter's SimpleName; null is wrapped too.
                                        if (v1 == null || !(v1 is KeyValuePair<string, object>))
                                        {
                                            v1 = new KeyValuePair<string, object>(param.SimpleName, v1);
                                        }
                                    }
                                    if (v1 != null && v1 is KeyValuePair<string, object>)
                                    {
                                        v2 = ((KeyValuePair<string, object>)v1).Value;

                                    }
                                    else
                                    {
                                        v2 = v1;
                                    }
                                    // The slot keeps the value even when it did not resolve. Only
                                    // resolved values feed the key below, so an unresolved
                                    // parameter adds nothing to it.
                                    selection[i] = v1;
                                    // The key joins length-prefixed values with commas, so values
                                    // 1 and "a" give "1:1,1:a,", and null gives "-1:,".
                                    if (resOk)
                                    {
                                        string s = v2?.ToString();
                                        groupKey.Append(s == null ? -1 : s.Length).Append(":").Append(s).Append(",");
                                    }
                                }
                            }
                            string strKey = groupKey.ToString();
                            // An empty key means no plain parameter resolved, or every parameter
                            // contains an aggregate. Such an element joins no group and is fed to
                            // no aggregate.
                            if (strKey.Length > 0)
                            {
                                // The first element with a key stores its selection array. Later
                                // elements reuse that stored array, so plain slots keep the first
                                // element's values while aggregate slots are rewritten below.
                                if (!groupedResults.ContainsKey(strKey))
                                {
                                    groupedResults[strKey] = selection;
                                }
                                else
                                {
                                    selection = groupedResults[strKey];
                                }
                                GroupDataContext cdg;
                                if (groupContexts.ContainsKey(strKey))
                                {
                                    cdg = groupContexts[strKey];
                                }
                                else
                                {
                                    // Each key gets its own GroupDataContext, which is passed to
                                    // the aggregate parts as their running context.
                                    cdg = new GroupDataContext();
                                    groupContexts[strKey] = cdg;
                                }
                                for (int i = 0; i < parameters.Count; i++)
                                {
                                    ExpressionPart param = parameters[i];
                                    if (HasAggregateFunction(param))
                                    {
                                        bool rx;
                                        // Aggregates are resolved for every element of the group,
                                        // and each call overwrites the slot. The slot therefore
                                        // ends with the result from the group's last element.
                                        object v1 = param.Resolve(ed, out rx, cdg, true);
                                        if (this.NamedSelection)
                                        {
                                            if (v1 == null || !(v1 is KeyValuePair<string, object>))
                                            {
                                                v1 = new KeyValuePair<string, object>(param.SimpleName, v1);
                                            }
                                        }
                                        selection[i] = v1;
                                    }
                                }
                            }
                            ed.Contexts.Pop();
                            inItem = false;
                        }
                        // With naming on, every group becomes a NamedSelection. Otherwise a single
                        // parameter yields the bare value and more parameters yield a Selection
                        // list.
                        foreach (var v in groupedResults.Values)
                        {
                            if (hasNamedSelection)
                            {
                                result.Add(new NamedSelection(v));
                            }
                            else
                            {
                                if (v.Length == 1) result.Add(v[0]); else result.Add(new Selection(v));
                            }

                        }
                        success = true;
                    }
                    catch (InvalidOperationException)
                    {
                        if (inItem)
                        {
                            ed.Contexts.Pop();
                            throw;
                        }
                    }
                }
                return result;
            }
            // A non-enumerable context is returned unchanged with resolved false.
            resolved = false;
            return obj;
        }

        /// <summary>
        /// Walks the part and its SubParts recursively, so an aggregate call nested at any depth
        /// marks the whole parameter as an aggregate.
        /// </summary>
        private bool HasAggregateFunction(ExpressionPart part)
        {
            if (part is AggregateFunctionCallPart) return true;
            if (part.SubParts != null)
            {
                foreach (ExpressionPart p in part.SubParts)
                {
                    if (HasAggregateFunction(p)) return true;
                }
            }
            return false;
        }
    }
}
