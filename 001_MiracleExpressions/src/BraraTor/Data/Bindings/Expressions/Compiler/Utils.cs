/*
 * Runtime helpers for an expression compiler. They do arithmetic and comparison on boxed values of
 * mixed types, scan expression text for matching brackets, assemble switch cases from compiled
 * parts, and look up properties by reflection with caching. Compare tests plain equality first,
 * then IComparable, and lastly falls back to ToBiggerTypeOperation, which SupportsOperators gates
 * and which picks a common type from the two operand types. BuildSwitchCase has SplitEnclosure cut
 * a braced list at its top-level commas, compiles each piece with ExpressionCompiler.Compile, and
 * sorts the results into cases. GetIndexer and GetProperty both read one per-type property map
 * held in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using Miracle.Expressions.Compiler;
using Miracle.Expressions.Compiler.Parts;
using Miracle.Expressions.Error;
using Miracle.Expressions.Types;
using System.Linq;

namespace BraraTor.Data.Bindings.Expressions.Compiler
{
    static class Utils
    {
        /// <summary>
        /// Holds the GetIndexer result for each type, including null when a type has no Item
        /// property, so a type that misses is not scanned again.
        /// </summary>
        static Dictionary<Type, PropertyInfo> indexerCache = new Dictionary<Type, PropertyInfo>();
        /// <summary>
        /// Maps each type to its name-to-property map, filled by GetPropertiesMap on the first
        /// lookup for that type. Nothing in this class removes entries from it, and neither cache
        /// uses any locking.
        /// </summary>
        static Dictionary<Type, Dictionary<string, PropertyInfo>> propertiesCache = new Dictionary<Type, Dictionary<string, PropertyInfo>>();



        /// <summary>
        /// True only for the eleven boxed numeric types listed. Char, null and every other type
        /// give false.
        /// </summary>
        internal static bool IsNumericType(this object v)
        {
            return (v is sbyte || v is Int32 || v is Int16 || v is Int64 || v is Byte ||
              v is UInt32 || v is UInt16 || v is UInt64 || v is Single || v is Double ||
              v is Decimal);
        }

        /// <summary>
        /// Compare uses this to decide whether its numeric fallback through ToBiggerTypeOperation
        /// may be tried.
        /// </summary>
        internal static bool SupportsOperators(this object v)
        {
            return IsNumericType(v) || v is DateTime || v is TimeSpan;
        }

        /// <summary>
        /// Converts target to the widest type that either v1 or v2 has, testing types in the order
        /// below. For example, Int32 with Double gives target.ToType&lt;Double&gt;(). A pair with
        /// none of these types, Decimal included, returns target unchanged.
        /// </summary>
        internal static object ToBiggerType(object v1, object v2, object target)
        {
            if (v1 is Double || v2 is Double) return target.ToType<Double>();
            else if (v1 is Single || v2 is Single) return target.ToType<Single>();
            else if (v1 is Int64 || v2 is Int64) return target.ToType<Int64>();
            else if (v1 is Int32 || v2 is Int32) return target.ToType<Int32>();
            else if (v1 is Int16 || v2 is Int16) return target.ToType<Int16>();
            else if (v1 is SByte || v2 is SByte) return target.ToType<SByte>();
            else if (v1 is UInt64 || v2 is UInt64) return target.ToType<UInt64>();
            else if (v1 is UInt32 || v2 is UInt32) return target.ToType<UInt32>();
            else if (v1 is UInt16 || v2 is UInt16) return target.ToType<UInt16>();
            else if (v1 is Byte || v2 is Byte) return target.ToType<Byte>();
            else return target;
        }

        /// <summary>
        /// Applies op after widening both operands to one type. The first branch whose type test
        /// matches picks that type, in the order Decimal, Double, Single, Int64, Int32, Int16,
        /// SByte, UInt64, UInt32, UInt16, Byte. Signed types win over unsigned ones, except that a
        /// UInt32 with a narrower or signed type is computed as Int64, which holds both. The op
        /// codes are '+', '-', '*', '/', '%', '^' (XOR), '=', '!' (not equal), '&gt;' and '&lt;'.
        /// Any other op, or any pair of types that matches no branch (a DateTime with a number, for
        /// example), falls through to null.
        /// Callers treat null as "no result".
        /// </summary>
        internal static object ToBiggerTypeOperation(object v1, object v2, char op)
        {
            // Decimal division or modulo by zero throws DivideByZeroException. The Double and
            // Single branches return infinity or NaN instead.
            if (v1 is Decimal || v2 is Decimal) switch (op)
                {
                    case '+': return v1.ToType<Decimal>() + v2.ToType<Decimal>();
                    case '-': return v1.ToType<Decimal>() - v2.ToType<Decimal>();
                    case '*': return v1.ToType<Decimal>() * v2.ToType<Decimal>();
                    case '/': return v1.ToType<Decimal>() / v2.ToType<Decimal>();
                    case '%': return v1.ToType<Decimal>() % v2.ToType<Decimal>();
                    // Decimal, Double and Single have no ^ operator, so both operands go through
                    // Int64 and the XOR result is converted back to the branch type.
                    case '^': return ((object)(v1.ToType<Int64>() ^ v2.ToType<Int64>())).ToType<Decimal>();
                    case '=': return v1.ToType<Decimal>() == v2.ToType<Decimal>();
                    case '!': return v1.ToType<Decimal>() != v2.ToType<Decimal>();
                    case '>': return v1.ToType<Decimal>() > v2.ToType<Decimal>();
                    case '<': return v1.ToType<Decimal>() < v2.ToType<Decimal>();
                }

            if (v1 is Double || v2 is Double) switch (op)
                {
                    case '+': return v1.ToType<Double>() + v2.ToType<Double>();
                    case '-': return v1.ToType<Double>() - v2.ToType<Double>();
                    case '*': return v1.ToType<Double>() * v2.ToType<Double>();
                    case '/': return v1.ToType<Double>() / v2.ToType<Double>();
                    case '%': return v1.ToType<Double>() % v2.ToType<Double>();
                    case '^': return ((object)(v1.ToType<Int64>() ^ v2.ToType<Int64>())).ToType<Double>();
                    case '=': return v1.ToType<Double>() == v2.ToType<Double>();
                    case '!': return v1.ToType<Double>() != v2.ToType<Double>();
                    case '>': return v1.ToType<Double>() > v2.ToType<Double>();
                    case '<': return v1.ToType<Double>() < v2.ToType<Double>();
                }
            if (v1 is Single || v2 is Single) switch (op)
                {
                    case '+': return v1.ToType<Single>() + v2.ToType<Single>();
                    case '-': return v1.ToType<Single>() - v2.ToType<Single>();
                    case '*': return v1.ToType<Single>() * v2.ToType<Single>();
                    case '/': return v1.ToType<Single>() / v2.ToType<Single>();
                    case '%': return v1.ToType<Single>() % v2.ToType<Single>();
                    case '^': return ((object)(v1.ToType<Int64>() ^ v2.ToType<Int64>())).ToType<Single>();
                    case '=': return v1.ToType<Single>() == v2.ToType<Single>();
                    case '!': return v1.ToType<Single>() != v2.ToType<Single>();
                    case '>': return v1.ToType<Single>() > v2.ToType<Single>();
                    case '<': return v1.ToType<Single>() < v2.ToType<Single>();
                }

            // Worked case: UInt32 3 with Int32 -5. Exactly one operand is UInt32 and neither is
            // UInt64, so the sum is 3L + -5L = -2. Two UInt32 values fail the inequality test and
            // reach the UInt32 branch. UInt32 with UInt64 reaches the UInt64 branch.
            if (v1 is Int64 || v2 is Int64 || ((v1 is UInt32) != (v2 is UInt32) && !(v1 is UInt64 || v2 is UInt64))) switch (op)
                {
                    case '+': return v1.ToType<Int64>() + v2.ToType<Int64>();
                    case '-': return v1.ToType<Int64>() - v2.ToType<Int64>();
                    case '*': return v1.ToType<Int64>() * v2.ToType<Int64>();
                    // In this branch and every integer branch below, dividing or taking modulo by
                    // zero throws DivideByZeroException.
                    case '/': return v1.ToType<Int64>() / v2.ToType<Int64>();
                    case '%': return v1.ToType<Int64>() % v2.ToType<Int64>();
                    case '^': return v1.ToType<Int64>() ^ v2.ToType<Int64>();
                    case '=': return v1.ToType<Int64>() == v2.ToType<Int64>();
                    case '!': return v1.ToType<Int64>() == v2.ToType<Int64>() == false;
                    case '>': return v1.ToType<Int64>() > v2.ToType<Int64>();
                    case '<': return v1.ToType<Int64>() < v2.ToType<Int64>();
                }

            if (v1 is Int32 || v2 is Int32) switch (op)
                {
                    case '+': return v1.ToType<Int32>() + v2.ToType<Int32>();
                    case '-': return v1.ToType<Int32>() - v2.ToType<Int32>();
                    case '*': return v1.ToType<Int32>() * v2.ToType<Int32>();
                    case '/': return v1.ToType<Int32>() / v2.ToType<Int32>();
                    case '%': return v1.ToType<Int32>() % v2.ToType<Int32>();
                    case '^': return v1.ToType<Int32>() ^ v2.ToType<Int32>();
                    case '=': return v1.ToType<Int32>() == v2.ToType<Int32>();
                    case '!': return v1.ToType<Int32>() == v2.ToType<Int32>() == false;
                    case '>': return v1.ToType<Int32>() > v2.ToType<Int32>();
                    case '<': return v1.ToType<Int32>() < v2.ToType<Int32>();
                }

            // C# promotes Int16, SByte, UInt16 and Byte operands to int. So here and in those
            // later branches, +, -, *, /, % and ^ box an Int32 rather than the branch type, while
            // comparisons box a bool.
            if (v1 is Int16 || v2 is Int16) switch (op)
                {
                    case '+': return v1.ToType<Int16>() + v2.ToType<Int16>();
                    case '-': return v1.ToType<Int16>() - v2.ToType<Int16>();
                    case '*': return v1.ToType<Int16>() * v2.ToType<Int16>();
                    case '/': return v1.ToType<Int16>() / v2.ToType<Int16>();
                    case '%': return v1.ToType<Int16>() % v2.ToType<Int16>();
                    case '^': return v1.ToType<Int16>() ^ v2.ToType<Int16>();
                    case '=': return v1.ToType<Int16>() == v2.ToType<Int16>();
                    case '!': return v1.ToType<Int16>() == v2.ToType<Int16>() == false;
                    case '>': return v1.ToType<Int16>() > v2.ToType<Int16>();
                    case '<': return v1.ToType<Int16>() < v2.ToType<Int16>();
                }

            if (v1 is SByte || v2 is SByte) switch (op)
                {
                    case '+': return v1.ToType<SByte>() + v2.ToType<SByte>();
                    case '-': return v1.ToType<SByte>() - v2.ToType<SByte>();
                    case '*': return v1.ToType<SByte>() * v2.ToType<SByte>();
                    case '/': return v1.ToType<SByte>() / v2.ToType<SByte>();
                    case '%': return v1.ToType<SByte>() % v2.ToType<SByte>();
                    case '^': return v1.ToType<SByte>() ^ v2.ToType<SByte>();
                    case '=': return v1.ToType<SByte>() == v2.ToType<SByte>();
                    case '!': return v1.ToType<SByte>() == v2.ToType<SByte>() == false;
                    case '>': return v1.ToType<SByte>() > v2.ToType<SByte>();
                    case '<': return v1.ToType<SByte>() < v2.ToType<SByte>();
                }
            // Only pairs without any signed integer type reach this point, because the Int64,
            // Int32, Int16 and SByte branches come first. For example, UInt64 with Int32 is
            // computed as Int32.
            if (v1 is UInt64 || v2 is UInt64) switch (op)
                {
                    case '+': return v1.ToType<UInt64>() + v2.ToType<UInt64>();
                    case '-': return v1.ToType<UInt64>() - v2.ToType<UInt64>();
                    case '*': return v1.ToType<UInt64>() * v2.ToType<UInt64>();
                    case '/': return v1.ToType<UInt64>() / v2.ToType<UInt64>();
                    case '%': return v1.ToType<UInt64>() % v2.ToType<UInt64>();
                    case '^': return v1.ToType<UInt64>() ^ v2.ToType<UInt64>();
                    case '=': return v1.ToType<UInt64>() == v2.ToType<UInt64>();
                    case '!': return v1.ToType<UInt64>() == v2.ToType<UInt64>() == false;
                    case '>': return v1.ToType<UInt64>() > v2.ToType<UInt64>();
                    case '<': return v1.ToType<UInt64>() < v2.ToType<UInt64>();
                }

            if (v1 is UInt32 || v2 is UInt32) switch (op)
                {
                    case '+': return v1.ToType<UInt32>() + v2.ToType<UInt32>();
                    case '-': return v1.ToType<UInt32>() - v2.ToType<UInt32>();
                    case '*': return v1.ToType<UInt32>() * v2.ToType<UInt32>();
                    case '/': return v1.ToType<UInt32>() / v2.ToType<UInt32>();
                    case '%': return v1.ToType<UInt32>() % v2.ToType<UInt32>();
                    case '^': return v1.ToType<UInt32>() ^ v2.ToType<UInt32>();
                    case '=': return v1.ToType<UInt32>() == v2.ToType<UInt32>();
                    case '!': return v1.ToType<UInt32>() == v2.ToType<UInt32>() == false;
                    case '>': return v1.ToType<UInt32>() > v2.ToType<UInt32>();
                    case '<': return v1.ToType<UInt32>() < v2.ToType<UInt32>();
                }

            if (v1 is UInt16 || v2 is UInt16) switch (op)
                {
                    case '+': return v1.ToType<UInt16>() + v2.ToType<UInt16>();
                    case '-': return v1.ToType<UInt16>() - v2.ToType<UInt16>();
                    case '*': return v1.ToType<UInt16>() * v2.ToType<UInt16>();
                    case '/': return v1.ToType<UInt16>() / v2.ToType<UInt16>();
                    case '%': return v1.ToType<UInt16>() % v2.ToType<UInt16>();
                    case '^': return v1.ToType<UInt16>() ^ v2.ToType<UInt16>();
                    case '=': return v1.ToType<UInt16>() == v2.ToType<UInt16>();
                    case '!': return v1.ToType<UInt16>() == v2.ToType<UInt16>() == false;
                    case '>': return v1.ToType<UInt16>() > v2.ToType<UInt16>();
                    case '<': return v1.ToType<UInt16>() < v2.ToType<UInt16>();
                }

            if (v1 is Byte || v2 is Byte) switch (op)
                {
                    case '+': return v1.ToType<Byte>() + v2.ToType<Byte>();
                    case '-': return v1.ToType<Byte>() - v2.ToType<Byte>();
                    case '*': return v1.ToType<Byte>() * v2.ToType<Byte>();
                    case '/': return v1.ToType<Byte>() / v2.ToType<Byte>();
                    case '%': return v1.ToType<Byte>() % v2.ToType<Byte>();
                    case '^': return v1.ToType<Byte>() ^ v2.ToType<Byte>();
                    case '=': return v1.ToType<Byte>() == v2.ToType<Byte>();
                    case '!': return v1.ToType<Byte>() == v2.ToType<Byte>() == false;
                    case '>': return v1.ToType<Byte>() > v2.ToType<Byte>();
                    case '<': return v1.ToType<Byte>() < v2.ToType<Byte>();
                }

            if (v1 is DateTime && v2 is DateTime) switch (op)
                {
                    case '+': return v1.ToType<DateTime>();
                    // Subtracting one DateTime from another yields a TimeSpan.
                    case '-': return v1.ToType<DateTime>() - v2.ToType<DateTime>();
                    case '*': return v1.ToType<DateTime>();
                    case '/': return v1.ToType<DateTime>();
                    case '%': return v1.ToType<DateTime>();
                    case '^': return v1.ToType<DateTime>();
                    case '=': return v1.ToType<DateTime>() == v2.ToType<DateTime>();
                    case '!': return v1.ToType<DateTime>() == v2.ToType<DateTime>() == false;
                    case '>': return v1.ToType<DateTime>() > v2.ToType<DateTime>();
                    case '<': return v1.ToType<DateTime>() < v2.ToType<DateTime>();
                }

            if (v1 is TimeSpan && v2 is TimeSpan) switch (op)
                {
                    case '+': return v1.ToType<TimeSpan>() + v2.ToType<TimeSpan>();
                    case '-': return v1.ToType<TimeSpan>() - v2.ToType<TimeSpan>();
                    case '*': return v1.ToType<TimeSpan>();
                    case '/': return v1.ToType<TimeSpan>();
                    case '%': return v1.ToType<TimeSpan>();
                    case '^': return v1.ToType<TimeSpan>();
                    case '=': return v1.ToType<TimeSpan>() == v2.ToType<TimeSpan>();
                    case '!': return v1.ToType<TimeSpan>() == v2.ToType<TimeSpan>() == false;
                    case '>': return v1.ToType<TimeSpan>() > v2.ToType<TimeSpan>();
                    case '<': return v1.ToType<TimeSpan>() < v2.ToType<TimeSpan>();
                }

            // C# defines adding or subtracting a TimeSpan only with the DateTime on the left,
            // which this case already has.
            if (v1 is DateTime && v2 is TimeSpan) switch (op)
                {
                    case '+': return v1.ToType<DateTime>() + v2.ToType<TimeSpan>();
                    case '-': return v1.ToType<DateTime>() - v2.ToType<TimeSpan>();
                    case '*': return v1.ToType<DateTime>();
                    case '/': return v1.ToType<DateTime>();
                    case '%': return v1.ToType<DateTime>();
                    case '^': return v1.ToType<DateTime>();
                    case '=': return false;
                    case '!': return true;
                    case '>': return true;
                    case '<': return false;
                }

            // The operands are reordered so the DateTime is on the left, the only side C# accepts
            // for DateTime with TimeSpan arithmetic.
            if (v1 is TimeSpan && v2 is DateTime) switch (op)
                {
                    case '+': return v2.ToType<DateTime>() + v1.ToType<TimeSpan>();
                    case '-': return v2.ToType<DateTime>() - v1.ToType<TimeSpan>();
                    case '*': return v2.ToType<DateTime>();
                    case '/': return v2.ToType<DateTime>();
                    case '%': return v2.ToType<DateTime>();
                    case '^': return v2.ToType<DateTime>();
                    case '=': return false;
                    case '!': return true;
                    case '>': return false;
                    case '<': return true;
                }
            // Reached for any op outside the ten codes and for any type pair that no branch above
            // accepts.
            return null;
        }

        /// <summary>
        /// Passing no delimiter makes SplitEnclosure build no list. It only validates the text and
        /// reports in endIndex where the enclosure closes.
        /// </summary>
        internal static void MarkEnclosure(string path, int startIndex, char startChar, char endChar, out int endIndex)
        {
            SplitEnclosure(path, startIndex, startChar, endChar, out endIndex);
        }

        /// <summary>
        /// Scans from just after the opening startChar at startIndex to its matching endChar and
        /// returns the text between them, split at top-level delimiters. Worked case: "{a,(b,c)}"
        /// with startIndex 0 and ',' gives "a" and "(b,c)", with endIndex 8. The comma inside the
        /// parentheses stays in the part because the paren depth is 1 there.
        /// </summary>
        internal static List<string> SplitEnclosure(string path, int startIndex, char startChar, char endChar, out int endIndex, char delimiter = '\0')
        {
            // With no delimiter the method returns null, and only endIndex matters.
            var result = delimiter != '\0' ? new List<string>() : null;
            // Depth of startChar/endChar nesting. It starts at 1 because the character at
            // startIndex is taken to be the opener, and it is not checked.
            int balance = 1;
            // Separate counters track braces, single quotes, parentheses, square brackets and
            // double quotes. The two quote counters only toggle between 0 and 1.
            int balanceInc = 0;
            int balanceInd = 0;
            int balancePar = 0;
            int balanceInv = 0;
            int balanceInq = 0;

            var currentPart = new StringBuilder();

            int i = startIndex + 1;
            for (; i < path.Length; i++)
            {
                char c = path[i];

                // Inside a string or char literal only its closing quote counts.
                if ((balanceInq == 1 && c != '"') || (balanceInd == 1 && c != '\''))
                {
                    currentPart.Append(c);
                    continue;
                }

                // Sums the nesting before this character updates any counter. So an opening
                // bracket can itself still split, a closing bracket does not, and a delimiter
                // splits only when nothing else is open.
                int b = balanceInc + balanceInd + balancePar + balanceInv + balanceInq;

                // startChar and endChar are tested before the generic bracket branches. When
                // startChar is '{', for example, braces change balance and balanceInc stays 0.
                if (c == startChar)
                {
                    ++balance;
                }
                else if (c == endChar)
                {
                    if (balance > 0)
                    {
                        --balance;
                        if (balance == 0)
                        {
                            // Leaves i on the matching endChar, which is never appended to a part.
                            break;
                        }
                    }
                    else
                    {
                        throw new UnterminatedEnclosureException(startChar, endChar);
                    }
                }
                else if (c == '"')
                {
                    balanceInq = balanceInq == 1 ? 0 : 1;
                }
                else if (c == '\'')
                {
                    balanceInd = balanceInd == 1 ? 0 : 1;
                }
                else if (c == '(')
                {
                    ++balancePar;
                }
                else if (c == ')')
                {
                    // A ')' with no open '(' inside the enclosure throws at once. The '}' and ']'
                    // branches below do the same.
                    if (balancePar > 0)
                    {
                        --balancePar;
                    }
                    else
                    {
                        throw new UnterminatedEnclosureException('(', ')');
                    }
                }
                else if (c == '{')
                {
                    ++balanceInc;
                }
                else if (c == '}')
                {
                    if (balanceInc > 0)
                    {
                        --balanceInc;
                    }
                    else
                    {
                        throw new UnterminatedEnclosureException('{', '}');
                    }
                }
                else if (c == '[')
                {
                    ++balanceInv;
                }
                else if (c == ']')
                {
                    if (balanceInv > 0)
                    {
                        --balanceInv;
                    }
                    else
                    {
                        throw new UnterminatedEnclosureException('[', ']');
                    }
                }

                // Splits only at the outermost level: no nested startChar, no open bracket and no
                // open quote. Any other character, including a nested delimiter, is kept in the
                // current part.
                if (delimiter != '\0' && balance == 1 && b == 0 && c == delimiter)
                {
                    result.Add(currentPart.ToString());
                    currentPart.Clear();
                }
                else
                {
                    currentPart.Append(c);
                }
            }
            // Reaching this point with an open double quote means the text ended inside a string
            // literal. An open single quote runs to the end of the text and then fails the balance
            // check below.
            if (balanceInq > 0) throw new UnterminatedStringLiteralException();
            // The final part is trimmed, and it is added only if it is not empty, so "{a,}" yields
            // just "a".
            if (delimiter != '\0' && currentPart.Length > 0) result.Add(currentPart.ToString().Trim());

            // The text ended before the matching endChar was found.
            if (balance > 0)
            {
                throw new UnterminatedEnclosureException(startChar, endChar);
            }

            // On success, endIndex is the index of the matching endChar.
            endIndex = i;
            return result;
        }

        /// <summary>
        /// Cuts the braced list that starts at startIndex into comma-separated cases, then sorts
        /// them with the list overload. endIndex comes back on the closing brace.
        /// </summary>
        internal static SwitchPartData BuildSwitchCase(string path, int startIndex, out int endIndex, ExpressionCompiler.CompileFlags flags)
        {
            var caseList = Utils.SplitEnclosure(path, startIndex, '{', '}', out endIndex, ',');
            return BuildSwitchCase(caseList, flags);
        }

        /// <summary>
        /// Compiles each case text with the given flags. Suppose the entries compile to K = A, to a
        /// null part = B, and to a plain C. The result then has Cases[K] = A, NullValue = B and
        /// DefaultValue = C.
        /// </summary>
        internal static SwitchPartData BuildSwitchCase(List<string> caseList, ExpressionCompiler.CompileFlags flags)
        {
            var result = new SwitchPartData();
            var defaultValue = false;
            var nullValue = false;
            foreach (var cas in caseList)
            {
                var ep = ExpressionCompiler.Compile(cas, flags);
                // Only a top-level '=' operation counts as a keyed case. Any other compiled form
                // is taken as the default value.
                if (ep is OperationPart && (ep as OperationPart).Operator.Name == "=")
                {
                    var cp = ep as OperationPart;

                    // An indicator spelled "default" in any letter case sets the default. This
                    // path has no duplicate check, but it sets the flag, so a later bare default
                    // expression throws.
                    if (cp.Parameter1 is IndicatorPart && (cp.Parameter1 as IndicatorPart).Value.Equals("default", StringComparison.OrdinalIgnoreCase))
                    {
                        defaultValue = true;
                        result.DefaultValue = cp.Parameter2;
                    }
                    else if (cp.Parameter1 is NullPart)
                    {
                        // Only one null case is allowed, so a second one throws.
                        if (nullValue) throw new BadExpressionException("Switch can have only one null value case");
                        result.NullValue = cp.Parameter2;
                        nullValue = true;
                    }
                    else
                    {
                        // Assigning through the indexer means a key equal to an earlier one
                        // replaces that entry instead of throwing.
                        result.Cases[cp.Parameter1] = cp.Parameter2;
                    }
                }
                else
                {
                    // A bare default expression throws if any default, in either form, was set
                    // before it.
                    if (defaultValue) throw new BadExpressionException("Switch can have only one default case");
                    result.DefaultValue = ep;
                    defaultValue = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the property named "Item" from the cached property map, or null if there is
        /// none. The result is cached per type.
        /// </summary>
        internal static PropertyInfo GetIndexer(Type type)
        {
            if (!indexerCache.ContainsKey(type))
            {
                PropertyInfo Result = null;
                // Map keys are unique, so at most one "Item" property can match. With overloaded
                // indexers only the one the map kept is found.
                foreach (var item in GetProperties(type))
                {
                    if (item.Name == "Item")
                    {
                        Result = item;
                    }
                }
                indexerCache[type] = Result;
            }
            return indexerCache[type];
        }

        // PCL additional members
        internal static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            // Returns the values of the cached map, so each property name appears once.
            return GetPropertiesMap(type).Values;
        }

        /// <summary>
        /// Builds the name-to-property map for a type on first request and returns the same cached
        /// dictionary instance after that.
        /// </summary>
        internal static Dictionary<string, PropertyInfo> GetPropertiesMap(Type type)
        {
            if (!propertiesCache.ContainsKey(type))
            {
                var map = new Dictionary<string, PropertyInfo>();
                // GetRuntimeProperties includes inherited properties. When names repeat, as with
                // overloaded indexers or hidden members, the later entry overwrites the earlier
                // one.
                foreach (PropertyInfo propertyInfo in type.GetRuntimeProperties())
                {
                    map[propertyInfo.Name] = propertyInfo;
                }
                propertiesCache[type] = map;
            }
            return propertiesCache[type];
        }

        /// <summary>
        /// A case-sensitive lookup in the cached map. It returns null when the type has no property
        /// with that name.
        /// </summary>
        internal static PropertyInfo GetProperty(Type type, string name)
        {
            var map = GetPropertiesMap(type);
            return map.ContainsKey(name) ? map[name] : null;
        }

        internal static bool MatchDates(DateTime d1, DateTime d2, bool matchYear)
        {
            // With matchYear, only the date parts are compared and the time of day is ignored.
            // Without it, only day and month count, so the same calendar day in two different
            // years matches.
            return matchYear ? d1.Date == d2.Date : d1.Day == d2.Day && d1.Month == d2.Month;
        }

        /// <summary>
        /// Evaluates the comparison codes '=', '!', '&gt;' and '&lt;' between two boxed values.
        /// Worked case: Compare(3, 5.0, '&lt;'). Int32.Equals on a Double is false, and Int32 is
        /// not assignable from Double, so the numeric fallback computes 3.0 &lt; 5.0 in the Double
        /// branch and returns true.
        /// </summary>
        internal static bool Compare(object v1, object v2, char op)
        {
            // Identical references, two nulls, or Equals returning true make the result true only
            // for '='. So '>' and '<' on equal values give false.
            if (v1 == v2 || v1 != null && v1.Equals(v2))
            {
                return op == '=';
            }
            else
            {
                // Uses CompareTo only when v2's type is v1's type or a subtype of it. This keeps
                // CompareTo from getting an argument of an unrelated type.
                if (v1 != null && v2 != null && v1 is IComparable && v1.GetType().GetTypeInfo().IsAssignableFrom(v2.GetType().GetTypeInfo()))
                {
                    var compare = (v1 as IComparable).CompareTo(v2);
                    switch (op)
                    {
                        case '=': return compare == 0;
                        case '!': return compare != 0;
                        case '>': return compare > 0;
                        case '<': return compare < 0;
                    }
                }
                else if (v1 != null && v2 != null && Utils.SupportsOperators(v1) && Utils.SupportsOperators(v2))
                {
                    // A null result, meaning an unsupported op or type pair, falls through to the
                    // default below.
                    var x = Utils.ToBiggerTypeOperation(v1, v2, op);
                    if (x != null) return x.ToType<Boolean>();
                }
            }
            // Anything still undecided counts as not equal. This covers one null operand,
            // unrelated types and ops outside the four comparison codes.
            return op == '!';
        }
    }
}
