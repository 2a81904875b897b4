/*
 * Converts one parameter to a DateTime. DateTime values pass through, and anything else is parsed
 * from its ToString text. Null, unresolved or unparsable input yields DateTime.MinValue, with
 * resolved left as the parameter's resolution set it.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToDate : Function {
        public override int MinParameters {
            get {
                return 1;
            }
        }

        public override int MaxParameters {
            get {
                return 1;
            }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            object value = null;

            resolved = true;
            if (parameters.Count > 0) value = parameters[0].Resolve(expressionData, out resolved);
            if (resolved && value != null) {
                DateTime date;
                bool result = false;

                if (value is DateTime) {
                    date = (DateTime)value;
                    result = true;
                } else {
                    // DateTime.TryParse without a format provider uses the current culture, so the
                    // same text can parse differently on machines with different culture settings.
                    result = DateTime.TryParse(value.ToString(), out date);
                }

                if (result) return date;
            }

            return DateTime.MinValue;
        }
    }
}
