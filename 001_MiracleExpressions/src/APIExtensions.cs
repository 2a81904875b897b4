/*
 * Adds an extension that empties any IList by removing the element at index zero until Count is
 * zero.
 */
using System.Collections;
using System.Collections.Generic;

namespace Miracle.Expressions
{
    public static class APIExtensions
    {
        public static void RemoveAll<T>(this T collection) where T : IList
        {
            while (collection.Count > 0)
                collection.RemoveAt(0);
        }
    }
}
