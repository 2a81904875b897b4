/*
 * Converts arbitrary values to a requested type, reports through a success flag whether that
 * worked, and substitutes a type-specific default when it did not. Every public overload funnels
 * into ToType(object, Type, out bool). That method handles string targets first, then numeric
 * targets, then the rest, such as bool, DateTime, TimeSpan and string-encoded arrays, lists and
 * dictionaries; any exception inside it is caught and reported as failure. The overloads without
 * the out flag swap a failed result for NullToType, so callers get zero, false or null rather than
 * an exception. ToArray, ToList and ToDictionary split text with SplitValues and feed each piece
 * back through ToType, and every member is virtual so a subclass can replace any step.
 */
using System;
using System.Collections.Generic;
using BraraTor.Data.Bindings.Expressions.Compiler;

namespace Miracle.Expressions.Types
{
    /// <summary>
    /// Implements a best attempt default ITypeMapper type mapper interface for typical types but
    /// doesn't support more exotic types.
    /// </summary>
    public class DefaultTypeMapper : ITypeMapper
    {
        /// <summary>
        /// A failed conversion is replaced by NullToType&lt;T&gt;: ToType&lt;int&gt;("abc") gives
        /// 0, and a failed conversion to a reference type gives null.
        /// </summary>
        public virtual T ToType<T>(object item)
        {
            bool success;
            // Only a false flag triggers the default; a successful null result already arrives
            // here as default(T).
            var result = ToType<T>(item, out success);
            if (success == true)
                return result;

            return NullToType<T>();
        }

        public virtual T ToType<T>(object item, out bool success)
        {
            // All conversion work is done by the Type overload; this method only casts its result.
            var result = ToType(item, typeof(T), out success);
            return result == null ? default(T) : (T)result;
        }

        /// <summary>
        /// Non-generic twin of ToType&lt;T&gt;(item): a failed parse, which the out overload
        /// reports as null, becomes NullToType(targetType) here.
        /// </summary>
        public virtual object ToType(object item, Type targetType)
        {
            bool success;
            var result = ToType(item, targetType, out success);
            if (success)
                return result;
            return NullToType(targetType);
        }

        public virtual object ToType(object item, Type targetType, out bool success)
        {
            // The try covers every branch, so Parse, Convert overflow, ChangeType and ToDictionary
            // errors all end in the catch below.
            try
            {
                // success starts true and only a failed TryParse or the catch set it false, so a
                // null item and an empty string both count as successes.
                success = true;
                // A value already of the target type, or any value when the target is object,
                // skips conversion and is returned unchanged at the end; a null item gets
                // NullToType with success still true.
                if (item != null && item.GetType() != targetType && targetType != typeof(object))
                {
                    if (targetType == typeof(string))
                    {
                        // Any non-null value converts to string through ToString, e.g. true gives
                        // "True".
                        return item.ToString();
                    }
                    else if (targetType == typeof(sbyte) ||
                        targetType == typeof(short) ||
                        targetType == typeof(int) ||
                        targetType == typeof(long) ||
                        targetType == typeof(byte) ||
                        targetType == typeof(ushort) ||
                        targetType == typeof(uint) ||
                        targetType == typeof(ulong) ||
                        targetType == typeof(double) ||
                        targetType == typeof(float) ||
                        targetType == typeof(decimal))
                    {
                        // IsNumericType picks the numeric-to-numeric path, where Convert does the
                        // rounding and range checks.
                        if (item.IsNumericType())
                        {
                            // numeric to numeric
                            if (targetType == typeof(sbyte))
                            {
                                return Convert.ToSByte(item);
                            }
                            if (targetType == typeof(short))
                            {
                                return Convert.ToInt16(item);
                            }
                            if (targetType == typeof(int))
                            {
                                // Convert.ToInt32 rounds halves to the even neighbour, so 2.5
                                // gives 2 and 3.5 gives 4; a value out of range such as 3e10
                                // throws OverflowException, which is caught as failure.
                                return Convert.ToInt32(item);
                            }
                            if (targetType == typeof(long))
                            {
                                return Convert.ToInt64(item);
                            }
                            if (targetType == typeof(byte))
                            {
                                // For example, 300 to byte overflows, so ToType<byte>(300) returns
                                // 0 with success false.
                                return Convert.ToByte(item);
                            }
                            if (targetType == typeof(ushort))
                            {
                                return Convert.ToUInt16(item);
                            }
                            if (targetType == typeof(uint))
                            {
                                return Convert.ToUInt32(item);
                            }
                            if (targetType == typeof(ulong))
                            {
                                return Convert.ToUInt64(item);
                            }
                            if (targetType == typeof(double))
                            {
                                return Convert.ToDouble(item);
                            }
                            if (targetType == typeof(float))
                            {
                                return Convert.ToSingle(item);
                            }
                            if (targetType == typeof(decimal))
                            {
                                return Convert.ToDecimal(item);
                            }

                            return Convert.ChangeType(item, targetType);

                        }


                        // Only strings reach this parsing; any other non-numeric item goes through
                        // Convert.ChangeType below, and a failed conversion is caught as failure.
                        if (item is string)
                        {
                            // string to numeric
                            if (string.IsNullOrEmpty(item as string))
                            {
                                // Empty text maps to the target's zero and still counts as
                                // success: "" to int gives 0.
                                return NullToType(targetType);
                            }

                            // Each numeric target uses its own TryParse with the current culture;
                            // on failure success turns false and null is returned. The integer
                            // parsers reject a decimal point, so "1.5" to int fails.
                            if (targetType == typeof(sbyte))
                            {
                                sbyte num;
                                if (sbyte.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(short))
                            {
                                short num;
                                if (short.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(int))
                            {
                                int num;
                                if (int.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(long))
                            {
                                long num;
                                if (long.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(byte))
                            {
                                byte num;
                                if (byte.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(ushort))
                            {
                                ushort num;
                                if (ushort.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(uint))
                            {
                                uint num;
                                if (uint.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(ulong))
                            {
                                ulong num;
                                if (ulong.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(double))
                            {
                                // double.TryParse also accepts exponents, e.g. "1e3" gives 1000.
                                double num;
                                if (double.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(float))
                            {
                                float num;
                                if (float.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }
                            if (targetType == typeof(decimal))
                            {
                                decimal num;
                                if (decimal.TryParse(item as string, out num))
                                {
                                    return num;
                                }
                                success = false;

                                return null;
                            }

                            return Convert.ChangeType(item, targetType);
                        }

                        // Non-numeric, non-string values such as bool go through
                        // Convert.ChangeType: true to int gives 1. A type that can't be converted
                        // makes it throw, which is reported as failure.
                        return Convert.ChangeType(item, targetType);
                    }
                    else
                    {
                        // Reached for targets that are neither string nor numeric; each Parse
                        // works on the ToString text and throws on bad input, which the catch
                        // reports as failure.
                        if (targetType == typeof(Int32))
                            return Int32.Parse(item.ToString());
                        if (targetType == typeof(sbyte))
                            return sbyte.Parse(item.ToString());
                        if (targetType == typeof(byte))
                            return byte.Parse(item.ToString());
                        if (targetType == typeof(Int64))
                            return Int64.Parse(item.ToString());
                        if (targetType == typeof(Int16))
                            return Int16.Parse(item.ToString());
                        if (targetType == typeof(UInt32))
                            return UInt32.Parse(item.ToString());
                        if (targetType == typeof(UInt64))
                            return UInt64.Parse(item.ToString());
                        if (targetType == typeof(UInt16))
                            return UInt16.Parse(item.ToString());
                        if (targetType == typeof(double))
                            return double.Parse(item.ToString());
                        if (targetType == typeof(float))
                            return Single.Parse(item.ToString());
                        // bool never fails here: only text equal to "True" in any letter case
                        // gives true, so "yes" and 1 both give false.
                        if (targetType == typeof(bool))
                            return item.ToString().Equals("True", StringComparison.OrdinalIgnoreCase);
                        if (targetType == typeof(decimal))
                            return decimal.Parse(item.ToString());
                        // DateTime and TimeSpan parse the ToString text with the current culture,
                        // e.g. "01:30:00" to TimeSpan gives 90 minutes.
                        if (targetType == typeof(DateTime))
                            return DateTime.Parse(item.ToString());
                        if (targetType == typeof(TimeSpan))
                            return TimeSpan.Parse(item.ToString());
                        // Collection targets are built only from string items; a non-string item
                        // with such a target, or any target not listed, falls through and is
                        // returned unchanged.
                        if (item is string)
                        {
                            // For example, "1, 2;3" to Int32[] gives [1, 2, 3], and "a=1;b=2" to
                            // Dictionary<string, Int32> maps a to 1 and b to 2.
                            if (targetType == typeof(string[]))
                                return ToArray<string>(item.ToString());
                            if (targetType == typeof(Byte[]))
                                return ToArray<Byte>(item.ToString());
                            if (targetType == typeof(Int32[]))
                                return ToArray<Int32>(item.ToString());
                            if (targetType == typeof(Single[]))
                                return ToArray<Single>(item.ToString());
                            if (targetType == typeof(double[]))
                                return ToArray<double>(item.ToString());
                            if (targetType == typeof(Int64[]))
                                return ToArray<Int64>(item.ToString());
                            if (targetType == typeof(bool[]))
                                return ToArray<bool>(item.ToString());
                            if (targetType == typeof(decimal[]))
                                return ToArray<decimal>(item.ToString());
                            if (targetType == typeof(object[]))
                                return ToArray<object>(item.ToString());
                            if (targetType == typeof(List<string>))
                                return ToList<string>(item.ToString());
                            if (targetType == typeof(List<Byte>))
                                return ToList<Byte>(item.ToString());
                            if (targetType == typeof(List<Int32>))
                                return ToList<Int32>(item.ToString());
                            if (targetType == typeof(List<Single>))
                                return ToList<Single>(item.ToString());
                            if (targetType == typeof(List<double>))
                                return ToList<double>(item.ToString());
                            if (targetType == typeof(List<decimal>))
                                return ToList<decimal>(item.ToString());
                            if (targetType == typeof(List<Int64>))
                                return ToList<Int64>(item.ToString());
                            if (targetType == typeof(List<bool>))
                                return ToList<bool>(item.ToString());
                            if (targetType == typeof(List<object>))
                                return ToList<object>(item.ToString());
                            if (targetType == typeof(Dictionary<string, string>))
                                return ToDictionary<string>(item.ToString());
                            if (targetType == typeof(Dictionary<string, Byte>))
                                return ToDictionary<Byte>(item.ToString());
                            if (targetType == typeof(Dictionary<string, Int32>))
                                return ToDictionary<Int32>(item.ToString());
                            if (targetType == typeof(Dictionary<string, Single>))
                                return ToDictionary<Single>(item.ToString());
                            if (targetType == typeof(Dictionary<string, double>))
                                return ToDictionary<double>(item.ToString());
                            if (targetType == typeof(Dictionary<string, decimal>))
                                return ToDictionary<decimal>(item.ToString());
                            if (targetType == typeof(Dictionary<string, Int64>))
                                return ToDictionary<Int64>(item.ToString());
                            if (targetType == typeof(Dictionary<string, bool>))
                                return ToDictionary<bool>(item.ToString());
                            if (targetType == typeof(Dictionary<string, object>))
                                return ToDictionary<object>(item.ToString());
                        }
                    }
                }
                else if (item == null)
                    return NullToType(targetType);

                // Opps - no idea what to make of this
                return item;
            }
            catch (Exception)
            {
                // Whatever went wrong above, this overload hands back the target's default with
                // success false instead of letting the exception out.
                success = false;
                return NullToType(targetType);
            }
        }

        /// <summary>
        /// Creates a default value value for not set or null values
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public virtual T NullToType<T>()
        {
            // The result of NullToType(Type) is unboxed or cast to T: for int the boxed 0 becomes
            // 0, and for a reference type null stays null.
            return (T)this.NullToType(typeof(T));
        }

        /// <summary>
        /// Creates a default value for non existent null values
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public virtual object NullToType(Type targetType)
        {
            // Each listed type gets its zero boxed as exactly that type (0L for long, (byte)0 for
            // byte), so callers can unbox it to that type; every other type gets null.
            if (targetType == typeof(Int32))
                return 0;
            if (targetType == typeof(Byte))
                return (byte)0;
            if (targetType == typeof(SByte))
                return (sbyte)0;
            if (targetType == typeof(Int64))
                return 0L;
            if (targetType == typeof(Int16))
                return (short)0;
            if (targetType == typeof(UInt32))
                return 0u;
            if (targetType == typeof(UInt64))
                return (ulong)0;
            if (targetType == typeof(UInt16))
                return (ushort)0;
            if (targetType == typeof(double))
                return 0.0;
            if (targetType == typeof(Single))
                return 0f;
            if (targetType == typeof(decimal))
                return new decimal(0);
            if (targetType == typeof(bool))
                return false;
            if (targetType == typeof(DateTime))
                return new DateTime();
            if (targetType == typeof(TimeSpan))
                return new TimeSpan();
            return null;
        }
        /// <summary>
        /// Null or whitespace input yields null, not an empty array. Each item is trimmed before
        /// conversion.
        /// </summary>
        public virtual T[] ToArray<T>(string str)
        {
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                var result = new List<T>();
                var vals = this.SplitValues(str);
                foreach (var val in vals)
                {
                    // Items go through the ToType overload without the out flag, so a bad item
                    // becomes the default instead of failing the whole array. "1,x,3" to int[]
                    // gives [1, 0, 3], an empty entry in "1,,2" gives 0, and "a,,b" to string[]
                    // keeps the empty string.
                    result.Add((T)ToType(val.Trim(), typeof(T)));
                }
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Same splitting and per-item conversion as ToArray, returning the List itself; blank text
        /// gives null.
        /// </summary>
        public virtual List<T> ToList<T>(string str)
        {
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                var result = new List<T>();
                var vals = this.SplitValues(str);
                foreach (var val in vals)
                {
                    result.Add((T)ToType(val.Trim(), typeof(T)));
                }
                return result;
            }
            return null;
        }

        public virtual Dictionary<string, T> ToDictionary<T>(string str)
        {
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                var result = new Dictionary<string, T>();
                var vals = this.SplitValues(str);
                foreach (var val in vals)
                {
                    // Each entry is split at every '=', and only the first two parts are used:
                    // "a=1=2" maps a to 1. Keys are not trimmed, so "a=1, b=2" gives the key " b".
                    var keyValue = val.Split(new char[] { '=' });
                    // An entry without '=' (an empty one included) makes keyValue[1] throw
                    // IndexOutOfRangeException, and a repeated key makes Add throw
                    // ArgumentException; when called from ToType, either one is caught and
                    // reported as failure.
                    result.Add(keyValue[0], (T)ToType(keyValue[1], typeof(T)));
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns an array of data values as split by , \r\n or ;
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string[] SplitValues(string str)
        {
            // Empty entries are kept, so "1,,2" yields three items; a CRLF line break counts as a
            // single separator.
            return str.Replace("\r\n", "\n").Split(new char[] { ',', ('\r'), ('\n'), (';') });
        }
    }
}
