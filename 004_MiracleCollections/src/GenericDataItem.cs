using System;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    /// <summary>
    /// Root of every value type; the KnownType list lets the data contract serializer read back any
    /// listed subclass through a GenericDataItem reference, so a new item type must be added here
    /// too.
    /// </summary>
    [DataContract]
    [KnownType(typeof(VariantItem))]
    [KnownType(typeof(GenericDataItem))]
    [KnownType(typeof(AddressItem))]
    [KnownType(typeof(BooleanItem))]
    [KnownType(typeof(ByteDataItem))]
    [KnownType(typeof(DateTimeItem))]
    [KnownType(typeof(DecimalItem))]
    [KnownType(typeof(EmailAddressItem))]
    [KnownType(typeof(FileItem))]
    [KnownType(typeof(GenericDataItemDictionary))]
    [KnownType(typeof(GenericDataItemList))]
    [KnownType(typeof(ImageItem))]
    [KnownType(typeof(IntegerItem))]
    [KnownType(typeof(ObjectItem))]
    [KnownType(typeof(ObjectListItem))]
    [KnownType(typeof(PhoneNumberItem))]
    [KnownType(typeof(StringItem))]
    [KnownType(typeof(TimeSpanItem))]
    [KnownType(typeof(URLItem))]
    [KnownType(typeof(UIntegerItem))]
    public abstract class GenericDataItem
    {
        /// <summary>
        /// The only serialized member on the base; subclasses keep their value here, boxed as
        /// object.
        /// </summary>
        [DataMember] public object Data { get; set; }

        internal GenericDataItem(object data)
        {
            Data = data;
        }

        /// <summary>
        /// Each toX accessor is a plain cast of the boxed value, so it throws InvalidCastException
        /// unless Data holds exactly that type, and NullReferenceException on null for value types.
        /// The 16 and 32 bit integers unbox the long or ulong that IntegerItem and UIntegerItem hold.
        /// </summary>
        public byte[] toByteArray()
        {
            return (byte[]) Data;
        }

        /// <summary>
        /// Throws NullReferenceException when Data is null.
        /// </summary>
        public String toString()
        {
            return Data.ToString();
        }
        public bool toBoolean()
        {
            return (bool)Data;
        }

        /// <summary>
        /// Expects a boxed ulong, as UIntegerItem stores; the value is truncated to 16 bits, so
        /// 65535 comes back as 65535 and 65536 as 0.
        /// </summary>
        public ushort toUInt16()
        {
            return (ushort) (ulong) Data;
        }

        /// <summary>
        /// Expects a boxed long; only the low 16 bits survive, so 40000L becomes -25536.
        /// </summary>
        public short toInt16()
        {
            return (short)(long)Data;
        }

        /// <summary>
        /// Expects a boxed ulong, as UIntegerItem stores.
        /// </summary>
        public uint toUInt32()
        {
            return (uint)(ulong)Data;
        }

        public int toInt32()
        {
            return (int)(long)Data;
        }

        public ulong toUInt64()
        {
            return (ulong)Data;
        }

        public long toInt64()
        {
            return (long)Data;
        }

        public DateTime toDateTime()
        {
            return (DateTime)Data;
        }

        public byte toByte()
        {
            return (byte)Data;
        }

        public decimal toDecimal()
        {
            return (decimal)Data;
        }

        public Single toSingle()
        {
            return (Single)Data;
        }

        /// <summary>
        /// Same cast as toSingle.
        /// </summary>
        public Single toFloat()
        {
            return (Single)Data;
        }

        public Double toDouble()
        {
            return (Double)Data;
        }

        /// <summary>
        /// Works only when Data itself holds an ObjectItem, not when this item is an ObjectItem.
        /// </summary>
        public ObjectItem toObjectItem()
        {
            return (ObjectItem)Data;
        }
    }
}
