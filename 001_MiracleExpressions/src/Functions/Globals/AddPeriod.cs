/*
 * Shifts the current context value, a DateTime or a TimeSpan, by an amount in a named unit. The
 * amount is read as a long, 0 when absent, and the unit as a string, empty when absent. The unit
 * picks a TimeSpan that is then added to the value, except that months and years on a DateTime go
 * through calendar arithmetic instead. Any other context value comes back unchanged with resolved
 * false.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Functions.Globals
{
    class AddPeriod : Function
    {
        public override int MinParameters { get { return 1; } }
        public override int MaxParameters { get { return 2; } }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
            var param = expressionData.Contexts.Peek();
            bool r;
            // The resolved flags of both parameters are not consulted; resolved is set only from
            // the context type further down.
            long time = parameters.Count > 0 ? parameters[0].Resolve<long>(expressionData, out r, true) : 0L;
            string timeunit = (parameters.Count > 1 ? parameters[1].Resolve<string>(expressionData, out r, true) : "") ?? "";
            TimeSpan resultingTimeSpan = TimeSpan.FromTicks(0);
            if (param != null) {
                // Units are matched after ToLower, so Days, DAYS and days all pick the same case.
                switch(timeunit.ToLower()) {
                    case "day":
                    case "days":
                        resultingTimeSpan = TimeSpan.FromDays(time);
                        break;
                    case "week":
                    case "weeks":
                        resultingTimeSpan = TimeSpan.FromDays(time * 7);
                        break;
                    case "month":
                    case "months":
                        // On a DateTime, months use AddMonths, which keeps calendar lengths: 31
                        // January plus one month gives the last day of February. The TimeSpan
                        // stays zero, so the later Add changes nothing more.
                        if (param is DateTime || param is DateTime?) { 
                            param = ((DateTime?) param).Value.AddMonths((int)time);
                        } else {
                            // A TimeSpan has no calendar, so a month counts as 30 days: a span of
                            // 1 day plus 2 months becomes 61 days.
                            resultingTimeSpan = TimeSpan.FromDays(30 * time); // A month more or less
                        }
                        break;
                    case "yr":
                    case "yrs":
                    case "year":
                    case "years":
                        if (param is DateTime || param is DateTime?)
                        {
                            param = ((DateTime?) param).Value.AddYears((int)time);
                        } else {
                            // In the same way, a year on a TimeSpan counts as 365 days.
                            resultingTimeSpan = TimeSpan.FromDays(365 * time); // A year more or less
                        }
                        break;
                    case "hr":
                    case "hrs":
                    case "hour":
                    case "hours":
                        resultingTimeSpan = TimeSpan.FromHours(time);
                        break;
                    case "min":
                    case "mins":
                    case "minute":
                    case "minutes":
                        resultingTimeSpan = TimeSpan.FromMinutes(time);
                        break;
                    case "sec":
                    case "secs":
                    case "second":
                    case "seconds":
                        resultingTimeSpan = TimeSpan.FromSeconds(time);
                        break;
                    case "ms":
                    case "millisec":
                    case "millisecs":
                    case "millisecond":
                    case "milliseconds":
                        resultingTimeSpan = TimeSpan.FromMilliseconds(time);
                        break;
                    case "tick":
                    case "ticks":
                    // Unknown units and the empty default unit fall into the ticks branch:
                    // AddPeriod(5) or AddPeriod(5, "fortnight") adds 5 ticks.
                    default:
                        resultingTimeSpan = TimeSpan.FromTicks(time);
                        break;
                }
                // Only DateTime and TimeSpan values are shifted. A null context skips the switch
                // entirely and is returned as null with resolved false.
                if (param is DateTime || param is DateTime?)
                {
                    param = ((DateTime?) param).Value.Add(resultingTimeSpan);
                    resolved = true;
                } else if (param is TimeSpan || param is TimeSpan?)
                {
                    param = ((TimeSpan?) param).Value.Add(resultingTimeSpan);
                    resolved = true;
                } else {
                resolved = false;
                }
            } else {
                resolved = false;
            }
            return param;
        }
    }
}
