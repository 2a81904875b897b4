/*
 * Applies ToObject to every item of a sequence, taken from the single parameter or from the top of
 * the context stack. It returns a new list of converted items. Values that are not sequences are
 * returned unconverted, and null stays null.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System.Collections;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToObjectList : Function {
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
            ToObject toObject = new ToObject();

            if (parameters.Count == 1) {
                bool subresolved = false;
                value = parameters[0].Resolve(expressionData, out subresolved);
            } else {
                value = expressionData.Contexts.Peek();
            }

            if (value != null) {
                if (value is IEnumerable) {
                    List<object> result = new List<object>();

                    foreach (object item in value as IEnumerable) {
                        // Each item is pushed onto the caller's own context stack, not a
                        // sub-evaluation, so that ToObject, called with no parameters, converts
                        // the top of the stack. It is popped right after.
                        expressionData.Contexts.Push(item);
                        bool subresolved;
                        result.Add(toObject.Invoke(expressionData, new List<ExpressionPart>(), out subresolved, running));
                        expressionData.Contexts.Pop();
                    }

                    return result;
                } else return value;
            } else return null;
        }
    }
}
