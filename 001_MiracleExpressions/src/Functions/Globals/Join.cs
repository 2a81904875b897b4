/*
 * Supplies the REGULAR join kind through its Type override. Unlike FullJoin, InnerJoin, LeftJoin
 * and RightJoin, which do not override the counts, it fixes its parameter count at exactly one.
 */
using System;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    class Join : BaseJoin
    {
        public override int MinParameters
        {
            get { return 1; }
        }

        public override int MaxParameters
        {
            get { return 1; }
        }

        protected override JoinType Type
        {
            get
            {
                return JoinType.REGULAR;
            }
        }
    }
}
