/*
 * Wraps an ordered item list as an array-like value; methods act on the list from getData.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    [KnownType(typeof(GenericDataItemList))]
    public sealed class ObjectListItem : BaseDataItem<GenericDataItemList>
    {
        public ObjectListItem(GenericDataItemList data) : base(data)
        {
        }

        public GenericDataItem addItem(GenericDataItem item)
        {
            getData().Add(item);
            return item;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0 to Count minus 1.
        /// </summary>
        public GenericDataItem getItem(int index)
        {
            return getData()[index];
        }

        /// <summary>
        /// Removes the first reference-equal match, if any.
        /// </summary>
        public void removeItem(GenericDataItem item)
        {
            getData().Remove(item);
        }
    }
}
