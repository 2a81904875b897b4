/*
 * A chain of member accesses, indexers and calls such as a.b[0].c, resolved left to right.
 * Contexts are tried from the top of the data stack down. The first part resolves against the
 * context, and each later part against the previous part's result. A success is cached in the root
 * ExpressionData, keyed by the starting context and the chain text.
 */
using System.Collections.Generic;
using System.Linq;
using Miracle.Expressions.Functions;

namespace Miracle.Expressions.Compiler.Parts
{
    class PartList : CompoundPart
    {
        protected List<ExpressionPart> parts = new List<ExpressionPart>();
        public IEnumerable<ExpressionPart> Parts { get { return parts.AsEnumerable(); } }
		
		/// <summary>
		/// Set on success to the 1-based position, counted from the bottom of the context stack, of
		/// the context that resolved the chain.
		/// </summary>
		int lastResolvedLevel = 0;
		
		public override string SimpleName
		{
			get { return ((parts != null && parts.Count > 0)? parts.Last().SimpleName:"Item"); }
		}

        public override bool AddSubPart(ExpressionPart part)
        {
            parts.Add(part);
            return true;
        }

        internal override object Resolve(ExpressionData expressionData, out bool resolved, GroupDataContext running, bool evaluateAllContexts = true, object setValue = null)
        {
            Stack<object> s;
			
			// Copying a Stack twice keeps its order, so Pop yields the top context first. With
			// evaluateAllContexts false, only the top context is tried.
			if(evaluateAllContexts) s = new Stack<object>(new Stack<object>( expressionData.Contexts));
			else {s = new Stack<object>(); s.Push(expressionData.Contexts.Peek());}
			
			// Monitoring and the result cache live on the root ExpressionData. exd is a sub-data
			// whose context stack is pushed per part.
			ExpressionData master = expressionData.Parent ?? expressionData;
			ExpressionData exd = expressionData.ToSubEx();
			
            while(s.Count> 0) {
                object cont = s.Pop(); 
                bool found = false;

                // The key uses the starting context, not the intermediate values cont takes below.
                CacheKey ck = new CacheKey(cont, this.ToString());
                int i;
                for (i = 0; i < parts.Count; i++)
                {
                    ExpressionPart part = parts[i];

                    bool pushed= false;
					// Each part sees the previous result as its current context and is resolved
					// with evaluateAllContexts false, so it cannot fall back to outer contexts.
					if(exd.Contexts.Peek() != cont) 
					{
						exd.Contexts.Push(cont);
						pushed = true;
					}
					master.MonitorIfRequired(part,cont);
                    // Only the last part receives setValue, so an assignment targets the final
                    // member.
                    if(i==parts.Count-1) {
                        cont = part.Resolve(exd, out found, running, false, setValue);
						master.MonitorIfRequired(null, cont);
		            }
		            else {
		                cont = part.Resolve(exd, out found, running,false);
                		// A null intermediate value ends the chain as not found.
                		if(cont == null) found = false;
					}
					
					if(pushed) exd.Contexts.Pop();


					if (!found)
                        break;
                    
				}
               // If the first part resolved but a later one failed, the chain fails without trying
               // outer contexts; only a miss on the first part moves on. Example: with a row above
               // a page, Customer.Name tries the page only when the row has no Customer.
               if (!found && i>0)
                {
                    resolved = false;
                    return null;
                }
                else if (found)
                {
                    resolved = true;
					lastResolvedLevel = s.Count+1;
                    return master.ResultCache[ck] = cont;
                }

            }

            resolved = false;
            return null;
        }

        /// <summary>
        /// Parts joined with '.', e.g. Customer.Name; this text also forms the cache key.
        /// </summary>
        public override string ToString()
        {
            return string.Join(".", parts);
        }
    }
}
