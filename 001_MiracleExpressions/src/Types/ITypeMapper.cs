/*
 * Declares type conversions: a value of a given type for null, any object to a given type (with or
 * without a success flag), and strings parsed into arrays, lists or string-keyed dictionaries.
 */
using System;
using System.Collections.Generic;

namespace Miracle.Expressions.Types
{
    public interface ITypeMapper
    {
        T NullToType<T>();

        object NullToType(Type targetType);

        T ToType<T>(object item);

        T ToType<T>(object item, out bool success);

        object ToType(object item, Type targetType);

        object ToType(object item, Type targetType, out bool success);

        T[] ToArray<T>(string str);

        List<T> ToList<T>(string str);

        Dictionary<string, T> ToDictionary<T>(string str);
    }
}
