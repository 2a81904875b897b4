/*
 * Running sum for a group whose result type follows the type of each item. Strings are parsed as
 * doubles, booleans combine as a logical OR, byte, short and int add into an int, long into a
 * long, double into a double and float into a float, each converting the running value first. Null
 * items and items of any other type leave the running value as it is, or give 0 when there is none
 * yet.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;

namespace Miracle.Expressions.Functions.Aggregates
{
    class Sum : AggregateFunction
    {
        internal override object InvokeIteration(ExpressionData expressionData, object current, object running, List<ExpressionPart> parameters, out bool resolved)
        {
            resolved = true;
            if (current != null)
            {
                if (current is string)
                {
                    // double.Parse uses the current culture and throws on text that is not a
                    // number; items "1.5" then "2" give 1.5 then 3.5.
                    return double.Parse((string)current)+ (running!=null? Convert.ToDouble(running) :0);
                }
                if (current is bool)
                {
                    // Each side maps to 1 or 0 and a positive total becomes true, so false with
                    // false stays false and any true makes the result true.
                    return ((((bool)current?1:0) + (running!=null?(Convert.ToBoolean(running)?1:0):0))>0?1:0)!=0;
                }
                if (current is byte)
                {
                    // Byte and short additions widen to int, so the running total is an int.
                    return ((byte)current) + (running!=null? (int)running : 0);
                }
                if (current is int)
                {
                    return ((int)current) + (running!=null? (int)running : 0);
                }
                if (current is short)
                {
                    return ((short)current) + (running!=null? (int)running : 0);
                }
                if (current is long)
                {
                    return ((long)current) + (running!=null? Convert.ToInt64(running) : 0);
                }
                if (current is double)
                {
                    return ((double)current) + (running!=null? Convert.ToDouble(running) : 0);
                }
                if (current is float)
                {
                    return ((float)current) + (running!=null?Convert.ToSingle(running):0);
                }
            }
            return running!=null? running : 0;
        }
    }
}
