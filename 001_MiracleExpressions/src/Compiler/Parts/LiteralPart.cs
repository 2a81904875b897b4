/*
 * Holds a constant taken from the expression text; resolving always reports success and returns
 * Value, ignoring contexts, the group context and any setValue.
 */
using Miracle.Expressions;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    internal class LiteralPart : ExpressionPart
    {
        internal object Value { get; set; }

        public override string SimpleName
        {
            get
            {
                return "Item";
            }
        }

        internal override object Resolve(ExpressionData expressionData,
                                         out bool resolved,
                                         GroupDataContext running,
                                         bool evaluateAllContexts = true,
                                         object setValue = null)
        {
            resolved = true;

            return this.Value;
        }

        /// <summary>
        /// Chars print in single quotes and strings in double quotes, so 'a' and "a" stay distinct;
        /// other values use default formatting, and a null value prints as empty.
        /// </summary>
        public override string ToString()
        {
            if (Value is char)
                return string.Format("'{0}'", Value);
            else if (Value is string)
                return string.Format("\"{0}\"", Value);
            else
                return string.Format("{0}", Value);
        }
    }
}
