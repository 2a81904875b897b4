/*
 * Global regex substitution on the current context value, which must be a string: parameter one is
 * the pattern, two the replacement and an optional third the option letters. Pattern and
 * replacement must both resolve; otherwise, or for a non-string context value or a null pattern,
 * the context value comes back unresolved. The replacement uses .NET substitution syntax, so $1
 * inserts the first captured group.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using System.Linq;
using System.Text.RegularExpressions;

namespace Miracle.Expressions.Functions.Globals
{
    class RegexpReplace: Function
    {
        #region Function Members

        public override int MinParameters
        {
            get { return 2; }
        }

        public override int MaxParameters
        {
            get { return 3; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();
            if (parameters.Count > 1)
            {

                bool resolvedLocal;
                string value = current as string;

                string pattren = parameters[0].Resolve<string>(expressionData, out resolvedLocal, running);
                string replace = parameters[1].Resolve<string>(expressionData, out bool replaceResolved, running);
                RegexOptions regexOptions = RegexOptions.None;
                // The letters m, i, w, s, r and e map to Multiline, IgnoreCase,
                // IgnorePatternWhitespace, Singleline, RightToLeft and ExplicitCapture, as in
                // Matches; other characters are ignored.
                if (parameters.Count > 2)
                {
                    var param = parameters[2].Resolve<string>(expressionData, out _, running) ?? "";
                    if (param.Contains('m')) regexOptions |= RegexOptions.Multiline;
                    if (param.Contains('i')) regexOptions |= RegexOptions.IgnoreCase;
                    if (param.Contains('w')) regexOptions |= RegexOptions.IgnorePatternWhitespace;
                    if (param.Contains('s')) regexOptions |= RegexOptions.Singleline;
                    if (param.Contains('r')) regexOptions |= RegexOptions.RightToLeft;
                    if (param.Contains('e')) regexOptions |= RegexOptions.ExplicitCapture;
                }
                if (resolvedLocal && replaceResolved && value != null && pattren != null)
                {
                    resolved = true;
                    if (regexOptions != RegexOptions.None)
                        return Regex.Replace(value, pattren, replace, regexOptions);
                    // "ab12" with pattern "\d" and replacement "#" gives "ab##".
                    return Regex.Replace(value, pattren, replace);
                }
            }
            resolved = false;
            return current;
        }

        #endregion
    }
}
