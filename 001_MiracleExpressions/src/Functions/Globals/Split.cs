/*
 * Splits the current context string on the separator given as the first parameter and returns the
 * pieces as an array.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Globals
{

    internal class Split : Function
    {
        public override int MinParameters => 1;
        public override int MaxParameters => 1;
        internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null)
        {
            var current = expressionData.Contexts.Peek();
            // Only a string context can be split; a null or non-string context fails.
            if (current != null && current is string && parameters.Count >= 1)
            {
                var sep = parameters[0].Resolve<string>(expressionData, out resolved, running);
                if (resolved)
                    return (current as string).Split(new[] { sep }, StringSplitOptions.None);
            }
            resolved = false;
            return current;
        }
    }

}
