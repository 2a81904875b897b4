/*
 * Global switch function that replaces normal parameter compilation with a single switch part and
 * hands evaluation to that part.
 */
using System.Collections.Generic;
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;
using BraraTor.Data.Bindings.Expressions.Compiler;

namespace Miracle.Expressions.Functions.Globals
{
    class Switch:Function
    {
        public override int MinParameters { get{ return 1; } }
        public override int MaxParameters { get{ return -1; } }
        /// <summary>
        /// Instead of compiling each parameter, all raw parameter strings go to
        /// Utils.BuildSwitchCase under a new flags object built from the caller's with
        /// SwitchCasePart set, and the result is wrapped as the only parameter.
        /// </summary>
        internal override List<ExpressionPart> CompileParameters(List<string> paramList, ExpressionCompiler.CompileFlags flags)
        {
            var result = new List<ExpressionPart>();
            result.Add(new SwitchParameterPart { SwitchData = BraraTor.Data.Bindings.Expressions.Compiler.Utils.BuildSwitchCase(paramList, new ExpressionCompiler.CompileFlags(flags) { SwitchCasePart = true }) }); 
            return result;
        }

        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null)
        {
            // Any other first parameter yields null, unresolved.
            if((parameters[0]) is SwitchParameterPart)
            {
                var switchPart = (parameters[0] as SwitchParameterPart);
                return (object) switchPart.Resolve(expressionData, out resolved,running);
            }
            resolved = false;
            return null;
        }
    }
}
