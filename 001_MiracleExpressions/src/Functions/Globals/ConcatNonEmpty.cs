/*
 * Global join that drops empty entries: parameter one is the separator, with null or empty
 * replaced by a comma, and each later parameter is kept only if it resolved, is not null and is
 * not an empty string. Resolution depends on the separator alone, so when every value is dropped
 * the result is an empty string marked resolved. An unresolved separator returns the context value
 * unresolved.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;

namespace Miracle.Expressions.Functions.Globals
{
    class ConcatNonEmpty: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 2; }
        }

        public override int MaxParameters
        {
            get { return -1; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();

            if (parameters.Count > 1)
            {
                List<object> values = new  List<object>(parameters.Count - 1);
                bool resolved_l;
                string linkString = parameters[0].Resolve<string>(expressionData, out resolved_l, running);
                if (string.IsNullOrEmpty(linkString))
                {
                    linkString = ",";
                }
                for(int i = 1; i< parameters.Count; i++)
                {
                    bool resolvedTemp;
                    var pvalue = parameters[i].Resolve<object>(expressionData, out resolvedTemp, running);
                    // Separator "/" with "a", "", null and "b" keeps only "a" and "b" and gives
                    // "a/b"; non-string values such as 0 are always kept.
                    if (resolvedTemp && pvalue != null && ( !(pvalue is string) || !string.IsNullOrEmpty(pvalue as string) ))
                        values.Add(pvalue);
                }
                if ( resolved_l )
                {
                    resolved = true;
                    // A single surviving value that is an IEnumerable<object> is joined element by
                    // element, with no filtering of the elements inside it.
                    if (values.Count == 1 && values[0] is IEnumerable<object> && !(values[0] is string))
                    {
                        return string.Join(linkString,(IEnumerable<object>)values[0]);
                    }
                    return string.Join(linkString, values);
                }

            }
            resolved = false;

            return current;
        }

        #endregion

    }
}
