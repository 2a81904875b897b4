/*
 * Supplies the INNER join kind to the shared BaseJoin logic through its Type override.
 */
using System;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    class InnerJoin : BaseJoin
    {
        protected override JoinType Type
        {
            get
            {
                return JoinType.INNER;
            }
        }
    }
}
