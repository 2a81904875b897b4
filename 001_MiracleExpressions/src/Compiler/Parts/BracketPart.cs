/*
 * Wraps a parenthesised sub-expression as its single child. Resolution passes every argument
 * straight through to that child.
 */
using System.Collections.Generic;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    class BracketPart : CompoundPart
    {
        public override IEnumerable<ExpressionPart> SubParts
        {
            get
            {
                return new ExpressionPart[] { Expression };
            }
        }

		public override string SimpleName
		{
			get { return "Item"; }
		}
		
		public bool BracketEnded{get;set;}

        public ExpressionPart Expression { get; set; }

        public override bool CanAcceptMore()
        {
            return !BracketEnded;
        }
        
        /// <summary>
        /// Until BracketEnded is set, each call replaces the held expression; after that, adding
        /// throws MalformedExpressionException. ExpressionCompiler sets the flag once the contents
        /// are compiled.
        /// </summary>
        public override bool AddSubPart(ExpressionPart part)
        {
            if(!BracketEnded) Expression = part;
            else throw new Miracle.Expressions.Error.MalformedExpressionException();
            return true;
        }

        public override string ToString()
        {
            return string.Format("({0})", Expression);
        }

        internal override object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            return Expression.Resolve(expressionData, out resolved, running, evaluateAllContexts, setValue);
        }
    }
}
