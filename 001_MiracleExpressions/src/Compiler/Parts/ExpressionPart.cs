/*
 * Base type of every compiled expression node. Subclasses implement one Resolve that evaluates
 * against an ExpressionData and an optional running group context, and may receive a value to set.
 * The other overloads build on it: they convert the result with TypeMapper.ToType, then cast to
 * the requested type. The public overloads supply no running context.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Functions;
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Compiler.Parts
{
    public abstract class ExpressionPart
    {
		
		public abstract string SimpleName {get;}
		
        internal abstract object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null);
		/// <summary>
		/// Leaf parts return null rather than an empty sequence.
		/// </summary>
		public virtual IEnumerable<ExpressionPart> SubParts
		{
			get { return null; }
		}
		
        /// <summary>
        /// The resolved flag comes from evaluation alone; conversion happens afterwards and does
        /// not change it.
        /// </summary>
        internal object Resolve(ExpressionData expressionData, out bool resolved, Type targetType, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            object o = Resolve(expressionData, out resolved, running, evaluateAllContexts, setValue);
            return TypeMapper.ToType(o,targetType);
        }

        internal T Resolve<T>(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            
           object val = Resolve(expressionData, out resolved, typeof(T), running, evaluateAllContexts,setValue);
           return (T)val;
        }

        public object Resolve(ExpressionData expressionData, out bool resolved, Type targetType, bool evaluateAllContexts = true, object setValue = null)
        {
            return Resolve(expressionData, out resolved, targetType, (GroupDataContext)null, evaluateAllContexts, setValue);
        }

        /// <summary>
        /// Returns the raw value with no type conversion, evaluating all contexts.
        /// </summary>
        public object Resolve(ExpressionData expressionData, out bool resolved)
        {
            return Resolve(expressionData, out resolved, (GroupDataContext)null);
        }

        public T Resolve<T>(ExpressionData expressionData, out bool resolved, bool evaluateAllContexts = true, object setValue = null)
        {
            return Resolve<T>(expressionData, out resolved, (GroupDataContext)null, evaluateAllContexts, setValue);
        }
    }
}
