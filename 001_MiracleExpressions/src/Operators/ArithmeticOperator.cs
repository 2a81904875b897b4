/*
 * Arithmetic operator kind: object operands, object result, settable precedence.
 */
namespace Miracle.Expressions.Operators
{
    internal class ArithmeticOperator : BinaryOperator<object>
    {
        public override int Precedence { get; set; }
    }
}
