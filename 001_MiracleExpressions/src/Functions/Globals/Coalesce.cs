/*
 * Resolves its first parameter and returns it if it resolved and is not null; otherwise it returns
 * the second parameter resolved. The optional third parameter also rejects empty strings. Resolved
 * is always true.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class Coalesce : Function {
        public override int MinParameters {
            get {
                return 2;
            }
        }

        public override int MaxParameters {
            get {
                return 3;
            }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            resolved = true;
            if (parameters.Count > 1) {
                bool subResolved = false;
                object v = parameters[0].Resolve(expressionData, out subResolved);
                bool trimmed = parameters.Count > 2 ? parameters[2].Resolve<bool>(expressionData, out _) : false;

                // The third parameter only tests for null or empty; a string of spaces still
                // counts as a value. For example, ("", "x") returns "", while ("", "x", true)
                // returns "x".
                if (subResolved && v != null && (!(trimmed && v is string) || !string.IsNullOrEmpty(v as string))) return v;
                return parameters[1].Resolve(expressionData, out subResolved);
            } else {
                return null;
            }
        }
    }
}
