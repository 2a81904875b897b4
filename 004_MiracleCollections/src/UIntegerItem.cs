/*
 * Stores unsigned integers as ulong; toUInt32 and toUInt16 truncate the value.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class UIntegerItem : BaseDataItem<ulong>
    {
        public UIntegerItem(ulong data) : base(data)
        {
        }
    }
}
