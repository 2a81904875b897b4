/*
 * Takes a window of the context collection. With one parameter it keeps the first max elements;
 * with two it skips offset elements and then keeps max. A max of zero or less keeps everything
 * after the offset: Limit(2, 3) over a, b, c, d, e, f gives c, d, e, while Limit(2, 0) gives c
 * through f. A non-enumerable context yields an empty list with resolved false.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;
using System.Collections;
using System.Linq.Expressions;

namespace Miracle.Expressions.Functions.Globals
{
    class Limit : Function
    {
        public override int MinParameters { get { return 1; } }
        public override int MaxParameters { get { return 2; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            var data = new List<object>();
            resolved = false;
            var subExpressionData = expressionData.ToSubEx();
            var source = expressionData.Contexts.Peek();
            if (source is IEnumerable) {
                bool rx;
                int offset = 0;
                int max = 0;
                // The parameters' resolved flags are ignored; only the count decides whether the
                // first parameter is the offset or the max.
                if (parameters.Count > 1) {
                    offset = parameters[0].Resolve<int>(expressionData, out rx, true);
                    max = parameters[1].Resolve<int>(expressionData, out rx, true);

                } else if (parameters.Count == 1) {
                    offset = 0;
                    max = parameters[0].Resolve<int>(expressionData, out rx, true);
                }
                resolved = true;
                int i = 0;
                int c = 0;
                foreach(var s in source as IEnumerable) {
                    // A negative offset acts like zero, since every index passes this test.
                    if (i >= offset){
                        data.Add(s);
                        c++;
                        if (max > 0 && c >= max) break;
                    }
                    i++;
                }
                return data;
            }
            return data;
        }
    }
}
