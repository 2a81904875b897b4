/*
 * Holds a byte array in Data by reference; toByteArray returns that same array.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class ByteDataItem : BaseDataItem<byte[]>
    {
        public ByteDataItem(byte[] data) : base(data)
        {
        }
    }
}
