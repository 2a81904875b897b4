/*
 * Supplies the LEFT join kind to the shared BaseJoin logic through its Type override.
 */
using System;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    class LeftJoin : BaseJoin
    {
        protected override JoinType Type
        {
            get
            {
                return JoinType.LEFT;
            }
        }
    }
}
