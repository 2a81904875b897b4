/*
 * Holds a boxed DateTime in Data, returned unchanged by getData or toDateTime.
 */
using System;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class DateTimeItem : BaseDataItem<DateTime>
    {
        public DateTimeItem(DateTime data) : base(data)
        {
        }
    }
}
