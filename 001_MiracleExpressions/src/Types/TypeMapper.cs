/*
 * Static entry point that forwards each conversion call to the mapper held by TypeMapperRegistry.
 * The mapper is read on every call, so one registered later takes effect for all conversions that
 * follow. Most ToType overloads are extension methods on object, which lets code write
 * value.ToType<int>(); the generic overload with an out flag is a plain static method. Results,
 * defaults and failure handling are whatever the current mapper provides, which is
 * DefaultTypeMapper until another is registered.
 */
using System;
using System.Collections.Generic;

namespace Miracle.Expressions.Types
{
    using BraraTor.Data.Bindings.Expressions.Compiler;
    public static class TypeMapper
    {
        /// <summary>
        /// Creates a default value value for not set or null values
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T NullToType<T>()
        {
            return TypeMapperRegistry.CurrentTypeMapper.NullToType<T>();
        }

        /// <summary>
        /// Creates a default value for non existent null values
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static object NullToType(Type targetType)
        {
            return TypeMapperRegistry.CurrentTypeMapper.NullToType(targetType);
        }

        public static T ToType<T>(this object item)
        {
            // No success flag comes back here; what a failed conversion returns is up to the
            // mapper, for DefaultTypeMapper the type's default.
            return TypeMapperRegistry.CurrentTypeMapper.ToType<T>(item);
        }

        public static T ToType<T>(object item, out bool success)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToType<T>(item, out success);
        }

        public static object ToType(this object item, Type targetType)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToType(item, targetType);
        }

        public static object ToType(this object item, Type targetType, out bool success)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToType(item, targetType, out success);
        }

        public static T[] ToArray<T>(string str)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToArray<T>(str);
        }

        public static List<T> ToList<T>(string str)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToList<T>(str);
        }

        public static Dictionary<string, T> ToDictionary<T>(string str)
        {
            return TypeMapperRegistry.CurrentTypeMapper.ToDictionary<T>(str);
        }
    }
}
