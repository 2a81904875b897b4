/*
 * The null keyword: it behaves as a LiteralPart and differs only in printing as null.
 */
namespace Miracle.Expressions.Compiler.Parts
{
    class NullPart : LiteralPart
    {
        public override string ToString()
        {
            return "null";
        }
    }
}
