/*
 * Gives GenericDataItem's untyped Data slot a typed view for each concrete item.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public abstract class BaseDataItem<T> : GenericDataItem
    {
        internal BaseDataItem(T data) : base(data)
        {
            Data = data;
        }

        /// <summary>
        /// Casts Data back to T; throws if Data was reassigned another type.
        /// </summary>
        public T getData()
        {
            return (T) Data;
        }

        public void setData(T data)
        {
            Data = data;
        }
    }
}
