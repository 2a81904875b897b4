/*
 * Global regex test on the current context value, which must be a string. The first parameter is
 * the pattern and an optional second holds option letters; the result is true when at least one
 * match exists. A pattern that fails to resolve, a non-string context value or a null pattern
 * gives false with resolved false, rather than the context value the string functions return.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using System.Linq;
using System.Text.RegularExpressions;

namespace Miracle.Expressions.Functions.Globals
{
    class Matches: Function
    {

        #region Function Members

        public override int MinParameters
        {
            get { return 1; }
        }

        public override int MaxParameters
        {
            get { return 2; }
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters,
            out bool resolved, GroupDataContext running = null)
        {
            object current = expressionData.Contexts.Peek();
            if (parameters.Count > 0)
            {

                bool resolvedLocal;
                string value = current as string;
                
                string pattren = parameters[0].Resolve<string>(expressionData, out resolvedLocal, running);
                RegexOptions regexOptions = RegexOptions.None;
                // Each listed letter adds a flag and other characters are ignored: m Multiline, i
                // IgnoreCase, w IgnorePatternWhitespace, s Singleline, r RightToLeft, e
                // ExplicitCapture; "im" gives IgnoreCase and Multiline. A null option string
                // counts as empty and its resolution state is discarded.
                if (parameters.Count > 1)
                {
                    var param = parameters[1].Resolve<string>(expressionData, out _, running) ?? "";
                    if (param.Contains('m')) regexOptions |= RegexOptions.Multiline;
                    if (param.Contains('i')) regexOptions |= RegexOptions.IgnoreCase;
                    if (param.Contains('w')) regexOptions |= RegexOptions.IgnorePatternWhitespace;
                    if (param.Contains('s')) regexOptions |= RegexOptions.Singleline;
                    if (param.Contains('r')) regexOptions |= RegexOptions.RightToLeft;
                    if (param.Contains('e')) regexOptions |= RegexOptions.ExplicitCapture;
                }
                // Resolution is judged from the pattern.
                if (resolvedLocal && value != null && pattren != null)
                {
                    resolved = true;
                    // An invalid pattern makes Regex throw ArgumentException.
                    if (regexOptions != RegexOptions.None)
                        return Regex.Matches(value, pattren, regexOptions).Count>0;
                    return (Regex.Matches(value, pattren).Count>0);
                }
            }
            resolved = false;
            return false;
        }

        #endregion

    }
}
