/*
 * Comparison operator kind: object operands and a bool result, via BinaryOperator<bool>.
 */
namespace Miracle.Expressions.Operators
{
    internal class CompareOperator : BinaryOperator<bool>
    {
    }
}
