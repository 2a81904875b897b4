/*
 * Holds the static registries that map a function name used in expressions to the single Function
 * or AggregateFunction instance that serves it. Both dictionaries are built once, with the type,
 * and reused for every lookup. So one instance handles every call to its name, and a property set
 * on it, such as NamedSelection, applies to all of those calls. Keys use the default string
 * comparer, so they compare case-sensitively: Math_Abs is a key, math_abs is not. Some names share
 * a class: GroupByNamed and SelectNamed are GroupBy and Select with NamedSelection set, and
 * RegexReplace and RegexpReplace each get their own RegexpReplace instance.
 */
using System;
using System.Collections.Generic;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Functions;
using Miracle.Expressions.Functions.Aggregates;
using Miracle.Expressions.Functions.Globals;

namespace Miracle.Expressions.Functions
{
    internal sealed class FunctionsList
    {
        private static Dictionary<string, Predicate<object>> predicateCache = new Dictionary<string, Predicate<object>>();

        /// <summary>
        /// List of Expression's functions.
        /// </summary>
        private static Dictionary<string, Function> functions = new Dictionary<string, Function>()
        {
            {"Find", new Find()},
            {"FindAll", new FindAll()},
            {"Limit", new Limit()},
            {"Exists", new Exists()},
            {"GroupBy", new GroupBy()},
            {"GroupByNamed", new GroupBy() {NamedSelection = true}},
            {"Select", new Select()},
            { "SelectNamed", new Select() {NamedSelection = true}},
            {"OrderBy", new OrderBy()},

            {"Switch", new Switch()},
            {"Eval", new Eval()},
            {"Split", new Split()},

            {"IsDate", new IsDate()},
            {"IsToday", new IsToday()},
            {"AddPeriod", new AddPeriod()},
            {"ToUtc", new ToUtc()},
            {"ToLocalTime", new ToLocalTime()},
            {"Percent", new Percent()},
            {"Bool", new Bool()},

            {"Join", new Join()},
            {"FullJoin", new FullJoin()},
            {"InnerJoin", new InnerJoin()},
            {"LeftJoin", new LeftJoin()},
            {"RightJoin", new RightJoin()},

            {"ToList", new ToList()},
            {"ToDictionary", new ToDictionary()},
            {"ToDate", new ToDate()},
            {"Coalesce", new Coalesce()},
            {"ToObject", new ToObject()},
            {"ToObjectList", new ToObjectList()},

            {"Now", new Now()},
            {"UtcNow", new UtcNow()},

            {"Substring", new Substring()},
            {"Replace", new Replace()},
            {"ToUpper", new ToUpper()},
            {"ToLower", new ToLower()},
            {"ToNumber", new ToNumber()},
            {"ToString", new ToString()},
            {"Format", new Format()},
            {"Concat", new Concat()},
            {"ConcatNonEmpty", new ConcatNonEmpty()},
            {"Contains", new Contains()},
            {"RegexReplace", new RegexpReplace()},
            {"RegexpReplace", new RegexpReplace()},

            {"Matches", new Matches()},

            {"Math_Abs", new Functions.Globals.MathFunctions.Math_Abs()},
            {"Math_Acos", new Functions.Globals.MathFunctions.Math_Acos()},
            {"Math_Asin", new Functions.Globals.MathFunctions.Math_Asin()},
            {"Math_Atan", new Functions.Globals.MathFunctions.Math_Atan()},
            {"Math_Atan2", new Functions.Globals.MathFunctions.Math_Atan2()},
            {"Math_Cos", new Functions.Globals.MathFunctions.Math_Cos()},
            {"Math_Cosh", new Functions.Globals.MathFunctions.Math_Cosh()},
            {"Math_Exp", new Functions.Globals.MathFunctions.Math_Exp()},
            {"Math_Log", new Functions.Globals.MathFunctions.Math_Log()},
            {"Math_Max", new Functions.Globals.MathFunctions.Math_Max()},
            {"Math_Min", new Functions.Globals.MathFunctions.Math_Min()},
            {"Math_Pow", new Functions.Globals.MathFunctions.Math_Pow()},
            {"Math_Round", new Functions.Globals.MathFunctions.Math_Round()},
            {"Math_Sin", new Functions.Globals.MathFunctions.Math_Sin()},
            {"Math_Sinh", new Functions.Globals.MathFunctions.Math_Sinh()},
            {"Math_Sqrt", new Functions.Globals.MathFunctions.Math_Sqrt()},
            {"Math_Sum", new Functions.Globals.MathFunctions.Math_Sum()},
            {"Math_Tan", new Functions.Globals.MathFunctions.Math_Tan()},
            {"Math_Tanh", new Functions.Globals.MathFunctions.Math_Tanh()},
            {"Math_Pi", new Functions.Globals.MathFunctions.Math_Pi()},
        };

        /// <summary>
        /// Returns the live dictionary itself rather than a copy, so an entry a caller adds or
        /// replaces changes the function set for every later lookup.
        /// </summary>
        internal static Dictionary<string, Function> ExpressionFunctions
        {
            get { return FunctionsList.functions; }
        }

        /// <summary>
        /// Aggregates are kept apart from the plain functions. A name such as Max is registered
        /// only here, while Math_Max lives in the plain registry.
        /// </summary>
        private static Dictionary<string, AggregateFunction> aggregateFunctions = new Dictionary<string, AggregateFunction>() {
            {"Sum", new Sum()},
            {"Count", new Count()},
            {"Max", new Max()},
            {"Min", new Min()},
            {"GroupConcat", new GroupConcat()},

            {"First", new First()},
            {"Last", new Last()},
        };

        /// <summary>
        /// Like ExpressionFunctions, this exposes the live dictionary, not a copy.
        /// </summary>
        internal static Dictionary<string, AggregateFunction> AggregateFunctions
        {
            get { return FunctionsList.aggregateFunctions; }
        }
    }
}
