using System.Collections.Generic;

namespace BraraTor
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Empties the list one item at a time, so an observable list reports a Remove for each
        /// item where Clear reports only a Reset.
        /// </summary>
        public static void RemoveAll<T>(this IList<T> list)
        {
            while (list.Count > 0)
            {
                list.RemoveAt(list.Count - 1);
            }
        }
    }
}
