/*
 * Builds a List<object> holding each parameter's resolved value in order. In legacy mode, the
 * parameters are kept as trimmed literal text instead of being compiled.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToList : Function {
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

        internal override List<ExpressionPart> CompileParameters(List<string> paramList, ExpressionCompiler.CompileFlags flags) {
            // In legacy mode, "ToList(a, b)" produces the strings "a" and "b" instead of
            // evaluating a and b as expressions.
            if (flags.LegacyMode) {
                List<ExpressionPart> parts = new List<ExpressionPart>();
                foreach (string param in paramList) {
                    parts.Add(new LiteralPart {
                        Value = param.Trim()
                    });
                }
                return parts;
            } else {
                return base.CompileParameters(paramList, flags);
            }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            resolved = true;
            List<object> result = new List<object>();
            foreach (ExpressionPart part in parameters) {
                // Values are added even when a parameter fails to resolve, so the list always has
                // one entry per parameter.
                object subresult = part.Resolve(expressionData, out resolved, running);
                result.Add(subresult);
            }

            resolved = true;
            return result;
        }
    }
}
