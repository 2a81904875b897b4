/*
 * Defines string-keyed dictionaries of data items, one general and one per item type, all
 * serialized by DataContractSerializer as collections of key/value entries.
 * GenericDataItemDictionary is the backing store of ObjectItem and may nest further dictionaries
 * and lists, which is why it lists them as known types. Each class offers an empty constructor and
 * a copying one; lookup, add and remove come unchanged from Dictionary, so duplicate keys throw on
 * Add and missing keys throw on the indexer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    /// <summary>
    /// The known types let the serializer rebuild values whose declared type is GenericDataItem as
    /// ObjectItem, nested dictionaries or lists; the other concrete items are listed on
    /// GenericDataItem itself.
    /// </summary>
    [CollectionDataContract]
    [KnownType(typeof(GenericDataItem))]
    [KnownType(typeof(object))]
    [KnownType(typeof(ObjectItem))]
    [KnownType(typeof(GenericDataItemDictionary))]
    [KnownType(typeof(GenericDataItemList))]
    public class GenericDataItemDictionary : Dictionary<string, GenericDataItem>
    {
        /// <summary>
        /// Keys use the default comparer, so they are case-sensitive: "Name" and "name" are two
        /// entries.
        /// </summary>
        public GenericDataItemDictionary() : base()
        {
        }

        /// <summary>
        /// Copies the entries of input into a new dictionary, so later adds or removes on either
        /// leave the other alone; the items themselves are shared, not cloned. A null input throws
        /// ArgumentNullException.
        /// </summary>
        public GenericDataItemDictionary(IDictionary<string, GenericDataItem> input) : base(input)
        {
        }
    }

    /// <summary>
    /// Typed variant that only accepts StringItem values; the remaining dictionaries follow the
    /// same pattern for their item types.
    /// </summary>
    [CollectionDataContract]
    public class StringItemDictionary : Dictionary<string, StringItem>
    {
        public StringItemDictionary() : base()
        {
        }

        /// <summary>
        /// As with every copying constructor here, only the key/value pairs are copied; the
        /// StringItem objects are the same instances.
        /// </summary>
        public StringItemDictionary(IDictionary<string, StringItem> input) : base(input)
        {
        }
    }

    [CollectionDataContract]
    public class DateTimeItemDictionary : Dictionary<string, DateTimeItem>
    {
        public DateTimeItemDictionary()
            : base()
        {
        }

        public DateTimeItemDictionary(IDictionary<string, DateTimeItem> input)
            : base(input)
        {
        }
    }
    /// <summary>
    /// Values are whole AddressItem objects, so lookup by key yields the formatted address in Data.
    /// </summary>
    [CollectionDataContract]
    public class AddressItemDictionary : Dictionary<string, AddressItem>
    {
        public AddressItemDictionary()
            : base()
        {
        }

        public AddressItemDictionary(IDictionary<string, AddressItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class IntegerItemDictionary : Dictionary<string, IntegerItem>
    {
        public IntegerItemDictionary()
            : base()
        {
        }

        public IntegerItemDictionary(IDictionary<string, IntegerItem> input)
            : base(input)
        {
        }
    }
    /// <summary>
    /// Pairs with IntegerItemDictionary; values hold ulong, read via toUInt64 or the truncating
    /// toUInt16 and toUInt32.
    /// </summary>
    [CollectionDataContract]
    public class UIntegerItemDictionary : Dictionary<string, UIntegerItem>
    {
        public UIntegerItemDictionary()
            : base()
        {
        }

        public UIntegerItemDictionary(IDictionary<string, UIntegerItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class EmailAddressItemDictionary : Dictionary<string, EmailAddressItem>
    {
        public EmailAddressItemDictionary()
            : base()
        {
        }

        public EmailAddressItemDictionary(IDictionary<string, EmailAddressItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class BooleanItemDictionary : Dictionary<string, BooleanItem>
    {
        public BooleanItemDictionary()
            : base()
        {
        }

        public BooleanItemDictionary(IDictionary<string, BooleanItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class ByteDataItemDictionary : Dictionary<string, ByteDataItem>
    {
        public ByteDataItemDictionary()
            : base()
        {
        }

        public ByteDataItemDictionary(IDictionary<string, ByteDataItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class DecimalItemDictionary : Dictionary<string, DecimalItem>
    {
        public DecimalItemDictionary()
            : base()
        {
        }

        public DecimalItemDictionary(IDictionary<string, DecimalItem> input)
            : base(input)
        {
        }
    }
    /// <summary>
    /// Values hold streams; copying the dictionary shares the same stream objects rather than
    /// opening new ones.
    /// </summary>
    [CollectionDataContract]
    public class FileItemDictionary : Dictionary<string, FileItem>
    {
        public FileItemDictionary()
            : base()
        {
        }

        public FileItemDictionary(IDictionary<string, FileItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class ImageItemDictionary : Dictionary<string, ImageItem>
    {
        public ImageItemDictionary()
            : base()
        {
        }

        public ImageItemDictionary(IDictionary<string, ImageItem> input)
            : base(input)
        {
        }
    }
    /// <summary>
    /// Maps keys to ObjectItem values, each wrapping its own GenericDataItemDictionary, so entries
    /// can nest objects to any depth.
    /// </summary>
    [CollectionDataContract]
    public class ObjectItemDictionary : Dictionary<string, ObjectItem>
    {
        public ObjectItemDictionary()
            : base()
        {
        }

        public ObjectItemDictionary(IDictionary<string, ObjectItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class ObjectListItemDictionary : Dictionary<string, ObjectListItem>
    {
        public ObjectListItemDictionary()
            : base()
        {
        }

        public ObjectListItemDictionary(IDictionary<string, ObjectListItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class PhoneNumberItemDictionary : Dictionary<string, PhoneNumberItem>
    {
        public PhoneNumberItemDictionary()
            : base()
        {
        }

        public PhoneNumberItemDictionary(IDictionary<string, PhoneNumberItem> input)
            : base(input)
        {
        }
    }
    [CollectionDataContract]
    public class TimeSpanItemDictionary : Dictionary<string, TimeSpanItem>
    {
        public TimeSpanItemDictionary()
            : base()
        {
        }

        public TimeSpanItemDictionary(IDictionary<string, TimeSpanItem> input)
            : base(input)
        {
        }
    }
    /// <summary>
    /// Values are VariantItem, whose Data may be any object; the serializer must know that object's
    /// runtime type to write it.
    /// </summary>
    [CollectionDataContract]
    public class VariantItemDictionary : Dictionary<string, VariantItem>
    {
        public VariantItemDictionary()
            : base()
        {
        }

        public VariantItemDictionary(IDictionary<string, VariantItem> input)
            : base(input)
        {
        }
    }

    [CollectionDataContract]
    public class URLItemDictionary : Dictionary<string, URLItem>
    {
        public URLItemDictionary()
            : base()
        {
        }

        public URLItemDictionary(IDictionary<string, URLItem> input)
            : base(input)
        {
        }
    }
}
