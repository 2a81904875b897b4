/*
 * General operator kind with object operands and object result, like ArithmeticOperator.
 */
namespace Miracle.Expressions.Operators
{
    internal class GeneralOperator : BinaryOperator<object>
    {
    }
}
