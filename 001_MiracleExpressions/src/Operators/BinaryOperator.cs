/*
 * Base for two-operand operators taking object inputs and giving T results.
 */
namespace Miracle.Expressions.Operators
{
    internal class BinaryOperator<T> : Op<object, T>
    {
        public override int Precedence { get; set; }
    }
}
