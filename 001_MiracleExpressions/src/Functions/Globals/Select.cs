/*
 * Projects the sequence on top of the context stack, evaluating every parameter once per item with
 * that item pushed onto a sub-evaluation's stack. Each item becomes its single value, a Selection
 * of all values, or a NamedSelection of name/value pairs. A context that is not IEnumerable is
 * returned unchanged, still with resolved true; a string context is IEnumerable, so it is
 * projected per character.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;


    internal class Select : Function {
        public override int MinParameters {
            get {
                return 1;
            }
        }

        public override int MaxParameters {
            get {
                return -1;
            }
        }

        public bool NamedSelection {
            get;
            set;
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            object value = expressionData.Contexts.Peek();
            ExpressionData subData = expressionData.ToSubEx(null);
            resolved = true;
            // Named output is chosen by the NamedSelection property, or by any parameter that is
            // an operation with the "@" operator. The choice covers every row of the result.
            bool toNamedSelection = this.NamedSelection || parameters.Any(t => t is OperationPart && (t as OperationPart).Operator.Name == "@");

            if (value is IEnumerable) {
                List<object> result = new List<object>();
                bool readed = false;
                bool inItem = false;

                // If an InvalidOperationException escapes outside item evaluation, the loop starts
                // the whole projection again; RemoveAll on result runs at the start of every pass.
                while (!readed) {
                    APIExtensions.RemoveAll(result);
                    try {
                        foreach (object item in (value as IEnumerable)) {
                            object[] vals = new object[parameters.Count];
                            subData.Contexts.Push(item);
                            inItem = true;

                            for (int i = 0; i < parameters.Count; i++) {
                                bool subResolved;
                                object subResolve = parameters[i].Resolve(subData, out subResolved);
                                if (!subResolved) {
                                    subResolve = null;
                                }

                                // Values that are already KeyValuePairs keep their own name. Any
                                // other value, including null from an unresolved parameter, is
                                // named by the parameter's SimpleName.
                                if (toNamedSelection && !(subResolve is KeyValuePair<string, object>)) {
                                    subResolve = new KeyValuePair<string, object>(parameters[i].SimpleName, subResolve);
                                }

                                vals[i] = subResolve;
                            }

                            if (toNamedSelection) {
                                result.Add(new NamedSelection(vals));
                            } else {
                                    // With one parameter, rows hold the bare value; with several,
                                    // they hold a Selection in parameter order.
                                    result.Add(vals.Length == 1 ? vals[0] : new Selection(vals));
                            }

                            subData.Contexts.Pop();
                            inItem = false;
                        }

                        readed = true;
                    } catch (InvalidOperationException) {
                        // An exception during an item's evaluation pops that item so the stack
                        // stays balanced, then is rethrown instead of retried.
                        if (inItem) {
                            subData.Contexts.Pop();
                            throw;
                        }
                    }
                }

                return result;
            } else return value;
        }
    }
}
