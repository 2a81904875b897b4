/*
 * Turns a name/value collection into an ExpandoObject, so its entries become dynamic members. The
 * input is the single parameter when exactly one is given; otherwise it is the top of the context
 * stack. NamedSelection and Dictionary<string, object> values are converted, other values are
 * returned unchanged, and null stays null.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToObject : Function {
        public override int MinParameters {
            get {
                return 0;
            }
        }

        public override int MaxParameters {
            get {
                return -1;
            }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            resolved = true;
            object value = null;

            // With zero or two or more parameters, none are resolved and the context is used. The
            // single parameter's resolved status is ignored.
            if (parameters.Count == 1) {
                bool subresolved = false;
                value = parameters[0].Resolve(expressionData, out subresolved);
            } else {
                value = expressionData.Contexts.Peek();
            }

            if (value != null) {
                if (value is NamedSelection || value is Dictionary<string, object>) {
                    ExpandoObject eo = new ExpandoObject();
                    ICollection<KeyValuePair<string, object>> c = eo;
                    // NamedSelection keys are turned into strings, with a null key becoming "".
                    // Two entries with the same key make ToDictionary throw ArgumentException.
                    Dictionary<string, object> dictionary = value is NamedSelection ? (value as NamedSelection).ToDictionary(t => t.Key + "", t => t.Value) : value as Dictionary<string, object>;

                    foreach (var key in dictionary) {
                        c.Add(key);
                    }

                    return eo;
                } else {
                    return value;
                }
            } else return null;
        }
    }
}
