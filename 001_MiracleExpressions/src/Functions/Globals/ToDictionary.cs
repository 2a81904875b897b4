    /*
     * Builds a Dictionary<string, object> from parameters that each resolve to a
     * KeyValuePair<string, object>, in parameter order. Resolved is reported as true.
     */
    namespace Miracle.Expressions.Functions.Globals {
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToDictionary : Function {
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

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            resolved = true;

            var dictionary = new Dictionary<string, object>();
            foreach (ExpressionPart part in parameters) {
                var keyvalue = part.Resolve<KeyValuePair<string, object>>(expressionData, out resolved, running);
                // Dictionary.Add throws ArgumentException when two parameters share a key, and
                // ArgumentNullException for a null key.
                dictionary.Add(keyvalue.Key, keyvalue.Value);
            }

            resolved = true;
            return dictionary;
        }
    }
}
