/*
 * Operator kind whose operands and result are both bool, with precedence.
 */
namespace Miracle.Expressions.Operators
{
    internal class BoolOperator : Op<bool, bool>
    {
        public override int Precedence { get; set; }
    }
}
