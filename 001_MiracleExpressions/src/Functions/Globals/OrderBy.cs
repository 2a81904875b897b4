/*
 * Sorts the sequence on top of the context stack by one or more key expressions, each written as
 * "expression [asc|desc]". CompileParameters turns each parameter into a SortParameterPart. Invoke
 * then chains SortBy: an OrderBy for the first key and a ThenBy for each later one. The result is
 * a lazy LINQ ordering, so the keys are evaluated when it is enumerated, not inside Invoke.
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

    internal class OrderBy : Function {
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

        /// <summary>
        /// The text is split on spaces: only the part before the first space is compiled as the
        /// key, so the key expression itself must contain no spaces. A second word starting with
        /// "asc" in any case, or no second word, means ascending; any other word means descending.
        /// </summary>
        internal override List<ExpressionPart> CompileParameters(List<string> paramList, ExpressionCompiler.CompileFlags flags) {
            List<ExpressionPart> parts = new List<ExpressionPart>();
            foreach (string param in paramList) {
                var p = new SortParameterPart();
                var what = param.Trim().Split(' ');

                if (what.Length > 1) {
                    p.Ascending = what[1].Trim().StartsWith("asc", StringComparison.OrdinalIgnoreCase);
                } else {
                    p.Ascending = true;
                }

                p.Expression = ExpressionCompiler.Compile(what[0], flags);
                parts.Add(p);
            }

            return parts;
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            object value = expressionData.Contexts.Peek();
            ExpressionData subData = expressionData.ToSubEx(null);

            if (value is IEnumerable) {
                var result = SortBy(subData, value as IEnumerable, parameters[0] as SortParameterPart, false);
                for (int i = 1; i < parameters.Count; i++) result = SortBy(subData, result, parameters[i] as SortParameterPart, true);
                resolved = true;
                return result;
            } else {
                resolved = false;
                return value;
            }
        }

        /// <summary>
        /// The key selector pushes each item onto tempData's stack, resolves the key, and pops it
        /// again. Because LINQ sorting is deferred, this push and pop happen whenever the returned
        /// sequence is enumerated.
        /// </summary>
        internal static IOrderedEnumerable<object> SortBy(ExpressionData tempData, IEnumerable items, SortParameterPart sortBy, bool thenBy, GroupDataContext running = null) {
            ExpressionPart sortKey = sortBy.Expression;
            bool ascending = sortBy.Ascending;

            Func<object, string> func = t => {
                tempData.Contexts.Push(t);
                bool runSub;
                object result = sortKey.Resolve(tempData, out runSub, running);
                tempData.Contexts.Pop();
                // Keys are compared as strings, so numbers sort as text: 10 comes before 9
                // ascending. An unresolved key becomes "", which sorts first in ascending order.
                if (runSub) return result + ""; else return "";
            };

            if (thenBy) {
                if (ascending) return (items as IOrderedEnumerable<object>).ThenBy(func);
                else return (items as IOrderedEnumerable<object>).ThenByDescending(func);
            } else {
                // The items are cast element by element to object, so sequences of value types
                // sort as well.
                if (ascending) return items.Cast<object>().OrderBy(func);
                else return items.Cast<object>().OrderByDescending(func);
            }
        }
    }
}
