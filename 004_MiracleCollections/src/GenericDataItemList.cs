/*
 * Defines lists of data items, one general and one per item type, each serialized as an ordered
 * collection by DataContractSerializer. GenericDataItemList backs ObjectListItem and can mix item
 * types in one list; the typed lists accept only their own item type. Order, duplicates and null
 * entries follow List<T> unchanged.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    /// <summary>
    /// Holds any GenericDataItem subclass; elements keep insertion order, so index 0 is the first
    /// item added.
    /// </summary>
    [CollectionDataContract]
    public class GenericDataItemList : List<GenericDataItem>
    {
        public GenericDataItemList() : base()
        {
        }
    }

    /// <summary>
    /// Starts empty with List's default capacity; there is no copying constructor here, unlike the
    /// dictionaries, so fill with Add or AddRange.
    /// </summary>
    [CollectionDataContract]
    public class StringItemList : List<StringItem>
    {
        public StringItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class DateTimeItemList : List<DateTimeItem>
    {
        public DateTimeItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class AddressItemList : List<AddressItem>
    {
        public AddressItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class IntegerItemList : List<IntegerItem>
    {
        public IntegerItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class UIntegerItemList : List<UIntegerItem>
    {
        public UIntegerItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class EmailAddressItemList : List<EmailAddressItem>
    {
        public EmailAddressItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class BooleanItemList : List<BooleanItem>
    {
        public BooleanItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class ByteDataItemList : List<ByteDataItem>
    {
        public ByteDataItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class DecimalItemList : List<DecimalItem>
    {
        public DecimalItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class FileItemList : List<FileItem>
    {
        public FileItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class ImageItemList : List<ImageItem>
    {
        public ImageItemList() : base()
        {
        }
    }

    /// <summary>
    /// Each element is an ObjectItem wrapping its own dictionary, giving a list of keyed records.
    /// </summary>
    [CollectionDataContract]
    public class ObjectItemList : List<ObjectItem>
    {
        public ObjectItemList() : base()
        {
        }
    }

    /// <summary>
    /// Elements are ObjectListItem values, so this allows lists of lists.
    /// </summary>
    [CollectionDataContract]
    public class ObjectListItemList : List<ObjectListItem>
    {
        public ObjectListItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class PhoneNumberItemList : List<PhoneNumberItem>
    {
        public PhoneNumberItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class TimeSpanItemList : List<TimeSpanItem>
    {
        public TimeSpanItemList() : base()
        {
        }
    }

    /// <summary>
    /// Elements may carry Data of any runtime type, which the serializer must be able to resolve.
    /// </summary>
    [CollectionDataContract]
    public class VariantItemList : List<VariantItem>
    {
        public VariantItemList() : base()
        {
        }
    }

    [CollectionDataContract]
    public class URLItemList : List<URLItem>
    {
        public URLItemList() : base()
        {
        }
    }
}
