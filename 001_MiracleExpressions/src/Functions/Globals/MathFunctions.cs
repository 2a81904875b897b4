/*
 * Groups the expression language's numeric functions as nested Function types. Sum, Min and Max
 * take any number of parameters, flatten sequence arguments into decimals, and fold them. Binary
 * and Unary are templates: they resolve one or two typed parameters and pass them to SubInvoke,
 * which each concrete class implements with the matching System.Math call. All of these report
 * resolved as true, even when an argument could not be resolved.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    public class MathFunctions {
        /// <summary>
        /// Adds every resolved parameter as decimal; unresolved parameters are skipped. For
        /// example, Sum([1,2], 3) resolves the list, adds 1 and 2, then adds 3 to give 6. With
        /// nothing resolved the result is 0.
        /// </summary>
        internal class Math_Sum : Function {
            public override int MinParameters {
                get {
                    return 1;
                }
            }

            public override int MaxParameters {
                get {
                    return -1;
                }
            }

            internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
                resolved = true;
                decimal result = default(decimal);
                foreach (ExpressionPart part in parameters) {
                    object subresult = part.Resolve<object>(expressionData, out resolved, running);
                    if (resolved) {
                        // A string is IEnumerable too, but it is excluded here so that text such
                        // as "12" is converted as one number rather than walked character by
                        // character.
                        if (subresult is IEnumerable && !(subresult is string)) {
                            IEnumerable enumerable = subresult as IEnumerable;
                            IEnumerator enumerator = enumerable.GetEnumerator();

                            while (enumerator.MoveNext()) {
                                result += TypeMapper.ToType<decimal>(enumerator.Current);
                            }
                        } else {
                            // A scalar argument is resolved a second time, now as decimal, and the
                            // second resolution's status is not checked before adding.
                            result += part.Resolve<decimal>(expressionData, out resolved, running);
                        }
                    }
                }

                resolved = true;
                return result;
            }
        }

        /// <summary>
        /// Keeps the smallest decimal over all resolved values, with sequences flattened. For
        /// example, Min([5,2], 7) gives 2. If no value resolves, the default 0 is returned.
        /// </summary>
        internal class Math_Min : Function {
            public override int MinParameters {
                get {
                    return 1;
                }
            }

            public override int MaxParameters {
                get {
                    return -1;
                }
            }

            internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
                resolved = true;
                decimal result = default(decimal);
                bool hasValue = false;
                foreach (ExpressionPart part in parameters) {
                    object subresult = part.Resolve<object>(expressionData, out resolved, running);
                    if (resolved) {
                        if (subresult is IEnumerable && !(subresult is string)) {
                            IEnumerable enumerable = subresult as IEnumerable;
                            IEnumerator enumerator = enumerable.GetEnumerator();

                            while (enumerator.MoveNext()) {
                                decimal value = TypeMapper.ToType<decimal>(enumerator.Current);
                                // hasValue makes the first value seen become the result, so the
                                // starting 0 never wins over all-positive inputs.
                                if (!hasValue || value <= result) result = value;
                                hasValue = true;
                            }
                        } else {
                            decimal value = part.Resolve<decimal>(expressionData, out resolved, running);
                            if (!hasValue || value <= result) result = value;
                            hasValue = true;
                        }
                    }
                }

                resolved = true;
                return result;
            }
        }

        /// <summary>
        /// Same fold as Math_Min with the comparison reversed. For example, Max([5,2], 7) gives 7,
        /// and the result is 0 if nothing resolves.
        /// </summary>
        internal class Math_Max : Function {
            public override int MinParameters {
                get {
                    return 1;
                }
            }

            public override int MaxParameters {
                get {
                    return -1;
                }
            }

            internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
                resolved = true;
                decimal result = default(decimal);
                bool hasValue = false;
                foreach (ExpressionPart part in parameters) {
                    object subresult = part.Resolve<object>(expressionData, out resolved, running);
                    if (resolved) {
                        if (subresult is IEnumerable && !(subresult is string)) {
                            IEnumerable enumerable = subresult as IEnumerable;
                            IEnumerator enumerator = enumerable.GetEnumerator();

                            while (enumerator.MoveNext()) {
                                decimal value = TypeMapper.ToType<decimal>(enumerator.Current);
                                if (!hasValue || value >= result) result = value;
                                hasValue = true;
                            }
                        } else {
                            decimal value = part.Resolve<decimal>(expressionData, out resolved, running);
                            if (!hasValue || value >= result) result = value;
                            hasValue = true;
                        }
                    }
                }

                resolved = true;
                return result;
            }
        }

        /// <summary>
        /// Template for two-argument functions. The concrete class fixes the parameter and result
        /// types, and SubInvoke does the arithmetic.
        /// </summary>
        internal abstract class Binary<T1, T2, Result> : Function {
            internal abstract Result SubInvoke(T1 param1, T2 param2);

            public override int MinParameters {
                get {
                    return 1;
                }
            }

            public override int MaxParameters {
                get {
                    return 2;
                }
            }

            internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
                resolved = true;
                Result result = default(Result);
                T1 param1 = default(T1);
                T2 param2 = default(T2);

                // The second parameter is resolved first. When it is absent, param2 stays
                // default(T2), which is 0 for the numeric types used below; Round and Log treat
                // that 0 as "no second argument".
                if (parameters.Count > 1) {
                    param2 = parameters[1].Resolve<T2>(expressionData, out resolved, running);
                }

                if (resolved) param1 = parameters[0].Resolve<T1>(expressionData, out resolved, running);
                if (resolved) result = this.SubInvoke(param1, param2);

                // If either parameter failed to resolve, SubInvoke is skipped and default(Result),
                // 0 for double, is returned as a resolved value.
                resolved = true;
                return result;
            }
        }

        /// <summary>
        /// Round(2.567, 2) gives 2.57, and Round(2.5) uses Math.Round's default banker's rounding
        /// to give 2. Math.Round throws ArgumentOutOfRangeException for digit counts below 0 or
        /// above 15.
        /// </summary>
        internal class Math_Round : MathFunctions.Binary<double, int, double> {
            internal override double SubInvoke(double param1, int param2) {
                if (param2 == 0) return Math.Round(param1);
                else return Math.Round(param1, param2);
            }
        }

        internal class Math_Pow : MathFunctions.Binary<double, double, double> {
            internal override double SubInvoke(double param1, double param2) {
                return Math.Pow(param1, param2);
            }
        }

        /// <summary>
        /// A base of 0, or no second parameter, gives the natural logarithm; otherwise Log(8, 2)
        /// gives 3.
        /// </summary>
        internal class Math_Log : MathFunctions.Binary<double, double, double> {
            internal override double SubInvoke(double param1, double param2) {
                if (param2 == 0) return Math.Log(param1);
                else return Math.Log(param1, param2);
            }
        }

        internal class Math_Atan2 : MathFunctions.Binary<double, double, double> {
            internal override double SubInvoke(double param1, double param2) {
                return Math.Atan2(param1, param2);
            }
        }

        /// <summary>
        /// Template for one-argument functions. The single parameter is resolved as T1 and passed
        /// to SubInvoke only when it resolved.
        /// </summary>
        internal abstract class Unary<T1, Result> : Function {
            internal abstract Result SubInvoke(T1 param1);

            public override int MinParameters {
                get {
                    return 1;
                }
            }

            public override int MaxParameters {
                get {
                    return 1;
                }
            }

            internal override object Invoke(ExpressionData expressionData, List<ExpressionPart> parameters, out bool resolved, GroupDataContext running = null) {
                resolved = true;
                Result result = default(Result);
                T1 param1 = default(T1);

                if (resolved) param1 = parameters[0].Resolve<T1>(expressionData, out resolved, running);
                if (resolved) result = this.SubInvoke(param1);
                // As in Binary, an unresolved argument yields default(Result), still reported as
                // resolved.
                resolved = true;
                return result;
            }
        }

        internal class Math_Abs : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Abs(param1);
            }
        }

        internal class Math_Sqrt : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Sqrt(param1);
            }
        }

        internal class Math_Asin : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Asin(param1);
            }
        }

        internal class Math_Acos : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Acos(param1);
            }
        }

        internal class Math_Atan : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Atan(param1);
            }
        }

        internal class Math_Sin : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Sin(param1);
            }
        }

        internal class Math_Cos : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Cos(param1);
            }
        }

        internal class Math_Tan : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Tan(param1);
            }
        }

        internal class Math_Sinh : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Sinh(param1);
            }
        }

        internal class Math_Cosh : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Cosh(param1);
            }
        }

        internal class Math_Tanh : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Tanh(param1);
            }
        }

        internal class Math_Exp : MathFunctions.Unary<double, double> {
            internal override double SubInvoke(double param1) {
                return Math.Exp(param1);
            }
        }

        /// <summary>
        /// The required parameter is a digit count: Pi(0) returns Math.PI unrounded, and Pi(2)
        /// returns 3.14.
        /// </summary>
        internal class Math_Pi : MathFunctions.Unary<int, double> {
            internal override double SubInvoke(int param1) {
                if (param1 == 0) return Math.PI;
                else return Math.Round(Math.PI, param1);
            }
        }
    }
}
