/*
 * Converts the first parameter to a number type chosen by an optional mode string, using
 * TypeMapper. In "auto" mode, and for any unrecognised mode, text that parses as int becomes int;
 * anything else becomes double. Null or unresolved input, or an unresolved mode, returns a zero
 * boxed as the mode's type.
 */
namespace Miracle.Expressions.Functions.Globals {
    using System;
    using System.Collections.Generic;

    using Miracle.Expressions.Compiler;
    using Miracle.Expressions.Compiler.Parts;
    using Miracle.Expressions.Types;

    using Dynamitey;

    using System.Dynamic;

    internal class ToNumber : Function {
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
            object value = null;
            resolved = true;
            string mode = "auto";
            if (parameters.Count > 0) value = parameters[0].Resolve(expressionData, out resolved);
            bool modeResolved = true;
            // A mode that resolves to null matches no case label, so the switches below fall to
            // default and act as "auto".
            if (parameters.Count > 1) mode = parameters[1].Resolve<string>(expressionData, out modeResolved);

            if (resolved && modeResolved && value != null) {
                String token = value.ToString();

                switch (mode) {
                    case "sbyte":
                        return TypeMapper.ToType<sbyte>(value);
                    case "short":
                        return TypeMapper.ToType<short>(value);
                    case "int":
                        return TypeMapper.ToType<int>(value);
                    case "long":
                        return TypeMapper.ToType<Int64>(value);
                    case "byte":
                        return TypeMapper.ToType<byte>(value);
                    case "ushort":
                        return TypeMapper.ToType<ushort>(value);
                    case "uint":
                        return TypeMapper.ToType<uint>(value);
                    case "ulong":
                        return TypeMapper.ToType<ulong>(value);
                    case "float":
                        return TypeMapper.ToType<float>(value);
                    case "double":
                        return TypeMapper.ToType<double>(value);
                    case "auto":
                    default:
                        // For example, "42" returns int 42. "4.5" and "3000000000" fail
                        // int.TryParse, so they go to TypeMapper as double, giving 4.5 and
                        // 3000000000.0.
                        int @int;
                        if (int.TryParse(value + "", out @int)) return @int;
                        return TypeMapper.ToType<double>(value);
                }
            } else {
                // Each zero is boxed in the requested type so callers get the same runtime type as
                // on success. For example, "long" gives a boxed Int64 0, not an Int32.
                switch (mode) {
                    case "sbyte":
                        return (sbyte)0;
                    case "short":
                        return (short)0;
                    case "int":
                        return 0;
                    case "long":
                        return 0L;
                    case "byte":
                        return (byte)0;
                    case "ushort":
                        return (ushort)0;
                    case "uint":
                        return 0u;
                    case "ulong":
                        return 0Lu;
                    case "float":
                        return 0f;
                    case "double":
                        return 0d;
                    case "auto":
                    default:
                        return 0;
                }
            }
        }
    }
}
