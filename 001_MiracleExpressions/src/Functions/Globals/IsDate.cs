/*
 * Checks whether the context DateTime matches a date given as the first parameter. The optional
 * second parameter, exactDay (true by default), is passed on to MatchDates. The parameter text is
 * trimmed and parsed with DateTime.TryParse. The result is false with resolved false when the
 * context is not a DateTime, when the date is null, or when either parameter fails to resolve.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{
    class IsDate : Function
    {
        public override int MinParameters { get { return 1; } }
        public override int MaxParameters { get { return 2; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            var ret = new object();
            var param = expressionData.Contexts.Peek();
            resolved = false;
            object dataStamp = null;
            bool exactDay = true;
            if (parameters.Count > 0)
            {
                // The first parameter is trimmed; a null result from Resolve stays null.
                dataStamp = parameters.Count > 0 ? parameters[0].Resolve<string>(expressionData, out resolved, running, true)?.Trim() : DateTime.Now.ToString();
                // exactDay defaults to true; both parameters must resolve.
                bool exactResolved = true;
                if (parameters.Count > 1) exactDay = parameters[1].Resolve<bool>(expressionData, out exactResolved, running, true);
                resolved &= exactResolved;
            } else {
                resolved = false;
            }
            // All four conditions must hold before any parsing. Failing any one of them clears
            // resolved and returns false.
            if (resolved && param != null && param is DateTime && dataStamp != null) {
                DateTime dt;
                bool tmpRet = false;
                if (dataStamp is DateTime) {
                    dt = (DateTime) dataStamp;
                    tmpRet = true;
                } else
                    tmpRet = DateTime.TryParse(dataStamp.ToString(), out dt);
                // A date string that does not parse gives false but keeps resolved true, since
                // both parameters did resolve.
                ret = tmpRet && BraraTor.Data.Bindings.Expressions.Compiler.Utils.MatchDates(dt, (DateTime) param, exactDay);
            }
            else {
                resolved = false;
                ret = false;
            }
            return ret;
        }
    }
}
