/*
 * Base for parts that take child parts during compilation; CanAcceptMore defaults to true.
 */
namespace Miracle.Expressions.Compiler.Parts
{
    abstract class CompoundPart : ExpressionPart
    {
        public abstract bool AddSubPart(ExpressionPart part);
        
        public virtual bool CanAcceptMore()
        {
            return true;
        }
    }
}
