/*
 * Declares the operator contract: a name, a precedence and invocation on operand values, plus a
 * generic params delegate.
 */
using Miracle.Expressions.Compiler;

namespace Miracle.Expressions.Operators
{
    internal delegate Out OperationDelegate<In, Out>(params In[] values);

    internal interface Operator
    {
        int Precedence { get; set; }

        string Name { get; set; }

        object Invoke(params object[] values);
    }
}
