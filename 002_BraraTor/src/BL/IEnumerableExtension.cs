/*
 * Filters a sequence to the items where at least one readable property whose declared type is
 * exactly PropertyType satisfies the predicate. The matching properties are found once by
 * reflection, and then each item is checked until one of its properties passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BraraTor.BL
{
    public static class IEnumerableExtension {
        public static IEnumerable<T> WhereAtLeastOneProperty<T,PropertyType>(this IEnumerable<T> source, System.Predicate<PropertyType> predicate) {
            var properties = typeof(T).GetRuntimeProperties().Where(prop=> prop.CanRead && prop.PropertyType == typeof(PropertyType)).ToArray();
            return source.Where(item=> properties.Any(prop=> PropertySatisfiesPredicate<T,PropertyType>(predicate,item,prop)));
        }

        static bool PropertySatisfiesPredicate<T,PropertyType>(System.Predicate<PropertyType> predicate, T item, PropertyInfo prop){
                try {
                    // If a getter, the cast or the predicate throws, that property counts as not
                    // satisfied, and the filter goes on instead of stopping.
                    return predicate.Invoke((PropertyType)prop.GetValue(item));
                } catch {
                    return false;
                }
        }
    }
}
