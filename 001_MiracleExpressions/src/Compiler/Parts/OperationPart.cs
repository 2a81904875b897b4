/*
 * Represents a binary operation between Parameter1 and Parameter2. AddSubPart only fills
 * Parameter2, so Parameter1 has to be assigned directly before the right operand is added;
 * CanAcceptMore turns false once the right side is present. Resolve evaluates the left operand and
 * then the right one against the same ExpressionData, and passes both values to Operator.Invoke.
 */
using Miracle.Expressions.Functions;
using Miracle.Expressions.Operators;
using System.Collections.Generic;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class OperationPart : CompoundPart
    {
        public override IEnumerable<ExpressionPart> SubParts
        {
            get
            {
                return new ExpressionPart[] { Parameter1, Parameter2 };
            }
        }

        public override string SimpleName
        {
            get
            {
                // Once the right operand exists its name is used; otherwise the left operand's
                // name is used.
                return this.Parameter2 != null
                                            ? this.Parameter2.SimpleName
                                            : this.Parameter1.SimpleName;
            }
        }

        internal Operators.Operator Operator { get; set; }

        internal ExpressionPart Parameter1 { get; set; }

        internal ExpressionPart Parameter2 { get; set; }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            if (this.Operator != null)
            {
                // Operands are evaluated without setValue, so an operation is read-only.
                var paramValue = this.Parameter1.Resolve(expressionData, out resolved, running, evaluateAllContexts);
                var paramValue2 = this.Parameter2.Resolve(expressionData, out resolved, running, evaluateAllContexts);
                // The result is reported resolved whenever an operator is present, even if an
                // operand did not resolve; that operand's value, usually null, is still passed to
                // the operator.
                resolved = true;
                return this.Operator.Invoke(paramValue, paramValue2);
            }

            resolved = false;
            return null;
        }

        /// <summary>
        /// Accepts exactly one part. A second call returns false and leaves Parameter2 unchanged.
        /// </summary>
        public override bool AddSubPart(ExpressionPart part)
        {
            if (Parameter2 == null)
            {
                Parameter2 = part;
                return true;
            }

            return false;
        }

        public override bool CanAcceptMore()
        {
            return Parameter2 == null;
        }

        public override string ToString()
        {
            // Prints the operands around the operator name with spaces; with an operator named
            // "+", operands a and b print as "a + b".
            return string.Format("{0} {1} {2}", Parameter1, Operator.Name, Parameter2);
        }
    }
}
