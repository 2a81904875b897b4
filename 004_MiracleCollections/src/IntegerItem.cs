/*
 * Stores every signed integer as long; toInt32 and toInt16 truncate it.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class IntegerItem : BaseDataItem<long>
    {
        public IntegerItem(long data) : base(data)
        {
        }
    }
}
