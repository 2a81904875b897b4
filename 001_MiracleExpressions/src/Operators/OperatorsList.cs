/*
 * Builds the shared table of binary operators, keyed by their one-character name, once in the
 * static constructor. Each entry is an Op subtype whose Invoke delegate receives both operand
 * values as an array, v[0] and v[1], and returns null or false when the operand types don't fit.
 * Arithmetic work is passed to Utils with the operator character and comparisons to Utils.Compare.
 * Key conversion goes through TypeMapper, so the currently registered mapper affects results.
 * Precedence values and CanCutOff delegates are only stored here, for the code that evaluates
 * operator chains.
 */
using System;
using System.Collections.Generic;

using BraraTor.Data.Bindings.Expressions.Compiler;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Operators
{
    public sealed class OperatorsList
    {
        /// <summary>
        /// Static dictionary shared by every caller in the assembly; only the static constructor
        /// fills it, and that runs before the first access to OperatorsList.
        /// </summary>
        internal static Dictionary<string, Operator> BinaryOperators = new Dictionary<string, Operator>();

        /// <summary>
        /// Precedence values from highest to lowest: * / % 109, + - 108, &lt; &gt; 107, = ! ~ #
        /// 106, &amp; 105, ^ 104, | 103, @ and : 100; operators sharing a value have the same rank.
        /// </summary>
        static OperatorsList()
        {
            #region Arithmetic Operators
            AddOperators(BinaryOperators,
            new ArithmeticOperator
            {
                Precedence = 108,
                Name = "+",
                Invoke = delegate(object[] v)
                {
                    // A list paired with a string yields a new List<string>, one entry per list
                    // item.
                    if (((v[0] is System.Collections.IList) && (v[1] is string)) || ((v[0] is string) && (v[1] is System.Collections.IList)))
                    {
                        List<string> result = new List<string>();
                        System.Collections.IList list = v[0] is System.Collections.IList ? ((System.Collections.IList)v[0]) : ((System.Collections.IList)v[1]);
                        string str = v[0] is string ? (string)v[0] : (string)v[1];
                        foreach (object o in list)
                        {
                            // The string always goes after each item, whichever side it came from:
                            // ["a","b"] + "x" and "x" + ["a","b"] both give ["ax","bx"].
                            result.Add(string.Format("{0}{1}", o, str));
                        }
                        return result;
                    }
                    // Items are paired by index, with the first list driving the loop: ["a","b"] +
                    // [1,2] gives ["a1","b2"].
                    if ((v[0] is System.Collections.IList) || (v[1] is System.Collections.IList))
                    {
                        List<string> result = new List<string>();
                        int i = 0;
                        foreach (object o in (System.Collections.IList)v[0])
                        {
                            result.Add(string.Format("{0}{1}", o, ((System.Collections.IList)v[1])[i++]));
                        }
                        return result;
                    }
                    // With any string operand the two values are joined by string.Format, which
                    // writes a null as empty text: "a" + 1 gives "a1".
                    if ((v[0] is string) || (v[1] is string))
                        return string.Format("{0}{1}", v[0], v[1]);

                    // Numeric operands are handed to Utils together with the operator character;
                    // when no branch applies the result is null.
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return Utils.ToBiggerTypeOperation(v[0], v[1], '+');

                    return null;
                }
            },
            new ArithmeticOperator
            {
                Precedence = 108,
                Name = "-",
                Invoke = delegate(object[] v)
                {
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return BraraTor.Data.Bindings.Expressions.Compiler.Utils.ToBiggerTypeOperation(v[0], v[1], '-');

                    return null;
                },
            },
            new ArithmeticOperator
            {
                Precedence = 109,
                Name = "*",
                Invoke = delegate(object[] v)
                {
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return BraraTor.Data.Bindings.Expressions.Compiler.Utils.ToBiggerTypeOperation(v[0], v[1], '*');

                    return null;
                }
            },
            new ArithmeticOperator
            {
                Precedence = 109,
                Name = "/",
                Invoke = delegate(object[] v)
                {
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return BraraTor.Data.Bindings.Expressions.Compiler.Utils.ToBiggerTypeOperation(v[0], v[1], '/');

                    return null;
                }
            },
            new ArithmeticOperator
            {
                Precedence = 109,
                Name = "%",
                Invoke = delegate(object[] v)
                {
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return BraraTor.Data.Bindings.Expressions.Compiler.Utils.ToBiggerTypeOperation(v[0], v[1], '%');

                    return null;
                }
            },
            new ArithmeticOperator
            {
                Precedence = 104,
                Name = "^",
                Invoke = delegate(object[] v)
                {
                    if (v[0].SupportsOperators() && v[1].SupportsOperators())
                        return BraraTor.Data.Bindings.Expressions.Compiler.Utils.ToBiggerTypeOperation(v[0], v[1], '^');
                    // Only checked after the SupportsOperators test fails; on two bools ^ is
                    // exclusive or, so true ^ true gives false and true ^ false gives true.
                    if (v[0] is bool && v[1] is bool)
                        return TypeMapper.ToType<bool>(v[0]) ^ TypeMapper.ToType<bool>(v[1]);
                    // Any other operand pair yields null; the CanCutOff delegate below takes
                    // object because ArithmeticOperator's input type is object.
                    return null;
                },
                CanCutOff = delegate(object currentTruth)
                    { return false; } // never cut off
            }
            #endregion 
            );
            
            #region Boolean operators
            // Operands arrive as bool[] because Op's Operator.Invoke casts each value to bool
            // first, so an operand that isn't a bool makes that cast throw before this code runs.
            AddOperators(BinaryOperators,
            new BoolOperator
            {
                Precedence = 105,
                Name = "&",
                Invoke = delegate(bool[] v)
                {
                    // Its CanCutOff returns true once the current value is false, since false &
                    // anything stays false.
                    return v[0] && v[1];
                },
                CanCutOff = delegate (bool currentTruth)
                    { return !currentTruth; }
            },
            new BoolOperator
            {
                Precedence = 103,
                Name = "|",
                Invoke = delegate(bool[] v)
                {
                    // Its CanCutOff returns true once the current value is true, since true |
                    // anything stays true.
                    return v[0] || v[1];
                },
                CanCutOff = delegate (bool currentTruth)
                    { return currentTruth; }
            }
            #endregion
            );

            #region Compare Operator
            // = and ! and the ordering operators defer to Utils.Compare with their character; ~
            // and # are worked out here.
            AddOperators(BinaryOperators,
            new CompareOperator
            {
                Precedence = 106,
                Name = "=",
                Invoke = delegate(object[] v)
                {
                    return Utils.Compare(v[0], v[1], '=');
                }
            },
            new CompareOperator
            {
                Precedence = 106,
                Name = "!",
                Invoke = delegate(object[] v)
                {
                    return Utils.Compare(v[0], v[1], '!');
                }
            },
            new CompareOperator
            {
                Precedence = 106,
                Name = "~",
                Invoke = delegate(object[] v)
                {
                    // ~ tests whether the second operand contains the first: "ell" ~ "hello" is
                    // true.
                    if (v[0] is string && v[1] is string)
                    {
                        // String contains a particular bit of data
                        string search = v[0] as string;
                        string objectVal = v[1] as string;

                        // String.Contains is ordinal and case-sensitive, so "ELL" ~ "hello" is
                        // false.
                        return objectVal.Contains(search);

                    }
                    else if (v[1] is System.Collections.IEnumerable)
                    {
                        // List or Enumerable Value - find it
                        var resultEnum = (v[1] as System.Collections.IEnumerable).GetEnumerator();
                        // Each element is matched with its own Equals, so types must match: a
                        // boxed int 2 is not found among long values. A string second operand with
                        // a non-string first operand is walked as chars, so only a char can match
                        // it.
                        while (resultEnum.MoveNext())
                        {
                            if (resultEnum.Current.Equals(v[0]))
                                return true;
                        }
                    }
                    // Also reached when the second operand is neither a string nor enumerable,
                    // e.g. 5 ~ 7.
                    return false;
                }
            },
            new CompareOperator
            {
                Precedence = 106,
                Name = "#",
                Invoke = delegate(object[] v)
                {
                    // The reference check first lets two nulls or the same instance match; equal
                    // boxed values held in separate instances go on to the text test.
                    if (v[0] == v[1])
                        return true;
                    // Otherwise it does a case-insensitive substring test on the ToString texts:
                    // "ELL" # "hello" and 12 # 3124 are both true.
                    if (v[0] != null && v[1] != null && v[1].ToString().IndexOf(v[0].ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                        return true;

                    return false;
                }
            },
            new CompareOperator
            {
                Precedence = 107,
                Name = "<",
                Invoke = delegate(object[] v)
                {
                    return Utils.Compare(v[0], v[1], '<');
                }
            },
            new CompareOperator
            {
                Precedence = 107,
                Name = ">",
                Invoke = delegate(object[] v)
                {
                    return Utils.Compare(v[0], v[1], '>');
                }
            }
            #endregion
            );
            

            #region General Operator
            // @ and : both build a KeyValuePair whose key is the operand converted to string
            // through TypeMapper: with @ the second operand is the key, with : the first is.
            AddOperator(BinaryOperators,
            new GeneralOperator
            {
                Precedence = 100,
                Name = "@",
                Invoke = delegate(object[] v)
                {
                    return new KeyValuePair<string, object>(TypeMapper.ToType<string>(v[1]), v[0]);
                }
            });
            AddOperator(BinaryOperators,
            new GeneralOperator
            {
                Precedence = 100,
                Name = ":",
                Invoke = delegate(object[] v)
                {
                    return new KeyValuePair<string, object>(TypeMapper.ToType<string>(v[0]), v[1]);
                }
            });
            #endregion
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a name already present; raised inside the
        /// static constructor, this surfaces as a TypeInitializationException on first use of
        /// OperatorsList, so every Name must be unique.
        /// </summary>
        private static void AddOperator<T>(Dictionary<string, T> target, T op)
            where T : Operator
        {
            target.Add(op.Name, op);
        }

        /// <summary>
        /// Adds in argument order, stopping at the first name that is already present.
        /// </summary>
        private static void AddOperators<T>(Dictionary<string, T> target, params T[] ops)
            where T : Operator
        {
            foreach (var op in ops)
            {
                AddOperator<T>(target, op);
            }
        }
    }
}
