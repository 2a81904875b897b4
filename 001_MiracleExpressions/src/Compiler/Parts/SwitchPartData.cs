/*
 * Holds the branches of a switch: a map from case expressions to result expressions, plus an
 * optional default result and an optional result for null. ForValue chooses the branch for a value
 * and resolves it against the same ExpressionData with a null GroupDataContext.
 */
using Miracle.Expressions.Functions;
using BraraTor.Data.Bindings.Expressions.Compiler;
using System.Collections.Generic;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class SwitchPartData
    {
        public Dictionary<ExpressionPart, ExpressionPart> Cases
        {
            get
            {
                return this.cases;
            }
        }

        public ExpressionPart DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }

        public ExpressionPart NullValue
        {
            get
            {
                return this.nullValue;
            }
            set
            {
                this.nullValue = value;
            }
        }

        public object ForValue(ExpressionData expressionData, object value, out bool resolved)
        {
            resolved = true;
            ExpressionPart valueExpression = null;

            // A null value never reaches the cases; it uses NullValue, or DefaultValue when
            // NullValue is absent.
            if (value == null)
            {
                if (nullValue != null)
                    valueExpression = nullValue;
                else if (defaultValue != null)
                    valueExpression = defaultValue;
            }
            else
            {
                ExpressionPart key = null;

                // Case keys are re-resolved on every call and tried in dictionary order; the first
                // one whose non-null value compares equal with '=' wins. For example, value 2 with
                // cases 1→"a" and 2→"b" resolves to "b".
                foreach (var expression in this.cases.Keys)
                {
                    bool caseResolved;
                    var caseExpressionValue = expression.Resolve(expressionData, out caseResolved, (GroupDataContext)null);
                    if (caseResolved && caseExpressionValue != null && Utils.Compare(caseExpressionValue, value, '='))
                    {
                        key = expression;
                        break;
                    }
                }

                if (key != null)
                {
                    valueExpression = cases[key];
                }
                else if (defaultValue != null)
                {
                    valueExpression = defaultValue;
                }
            }

            // When no branch applies, the input is returned unchanged and marked unresolved, so
            // value 3 with no matching case and no default comes back as 3.
            if (valueExpression != null)
            {
                return valueExpression.Resolve(expressionData, out resolved, (GroupDataContext)null);
            }
            else
            {
                resolved = false;
                return value;
            }
        }

        private Dictionary<ExpressionPart, ExpressionPart> cases = new Dictionary<ExpressionPart, ExpressionPart>();

        private ExpressionPart defaultValue = null;

        private ExpressionPart nullValue = null;
    }
}
