/*
 * Checks that an ObjectItem holding integer, unsigned, date and nested list items survives a
 * DataContractSerializer round trip through memory. It also checks that the typed casts read the
 * values back at several widths.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Miracle.Collections;
using Xunit;

namespace BraraTor.Tests.Libs
{
    public class CollectionsTests
    {
        [Fact]
        public void ObjectItemRoundTripsWithTypedCasts()
        {
            var list = new ObjectListItem(new GenericDataItemList());
            list.addItem(new StringItem("s"));
            var item = new ObjectItem(new GenericDataItemDictionary());
            item.addItem("count", new IntegerItem(42));
            item.addItem("big", new UIntegerItem(7));
            item.addItem("when", new DateTimeItem(new DateTime(2020, 3, 5)));
            item.addItem("list", list);

            var serializer = new DataContractSerializer(typeof(ObjectItem));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, item);
            // The stream is rewound after writing, so the read starts from the first byte.
            stream.Position = 0;
            var back = (ObjectItem)serializer.ReadObject(stream);

            // One IntegerItem holding 42 reads back as 64-, 32- and 16-bit values.
            Assert.Equal(42L, back.getItem("count").toInt64());
            Assert.Equal(42, back.getItem("count").toInt32());
            Assert.Equal((short)42, back.getItem("count").toInt16());
            // The UIntegerItem holding 7 reads back as both 32- and 16-bit unsigned values.
            Assert.Equal(7u, back.getItem("big").toUInt32());
            Assert.Equal((ushort)7, back.getItem("big").toUInt16());
            Assert.Equal(new DateTime(2020, 3, 5), back.getItem("when").toDateTime());
            // The nested list comes back as an ObjectListItem whose first entry is the string.
            Assert.Equal("s", ((ObjectListItem)back.getItem("list")).getItem(0).toString());
        }
    }
}
