using System;

namespace Miracle.Expressions.Operators
{
    /// <summary>
    /// In is the operand type and Out the result type; the untyped entry point casts each argument
    /// to In before invoking.
    /// </summary>
    internal abstract class Op<In, Out> : Operator
    {
        public string Name { get; set; }
        public abstract int Precedence { get; set; }
        public OperationDelegate<In, Out> Invoke;

        /// <summary>
        /// Returns whether these operators allow short circuiting, this is applicable to chains of AND and OR operators
        /// </summary>
        public Func<In, bool> CanCutOff { get; set; }

        object Operator.Invoke(params object[] values)
        {
            In[] inValues = new In[values.Length];
            for (int i = 0; i < values.Length; i++)
                inValues[i] = (In)values[i];
            return Invoke(inValues);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
