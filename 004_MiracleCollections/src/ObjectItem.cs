/*
 * Wraps a string-keyed item dictionary as a nested object; every method works on the dictionary
 * from getData.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class ObjectItem : BaseDataItem<GenericDataItemDictionary>
    {
        public ObjectItem(GenericDataItemDictionary data)
            : base(data)
        {
        }

        /// <summary>
        /// Throws ArgumentException on a duplicate key; returns item for chained use.
        /// </summary>
        public GenericDataItem addItem(string key, GenericDataItem item)
        {
            getData().Add(key, item);
            return item;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a missing key.
        /// </summary>
        public GenericDataItem getItem(string key)
        {
            return getData()[key];
        }

        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        public void removeItem(string key)
        {
            getData().Remove(key);
        }

        public bool containsKey(string key)
        {
            return getData().ContainsKey(key);
        }
    }
}
