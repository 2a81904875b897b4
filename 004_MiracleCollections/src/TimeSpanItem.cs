/*
 * Holds a boxed TimeSpan in Data and an unboxed copy in a private field.
 */
using System;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class TimeSpanItem : BaseDataItem<TimeSpan>
    {
        private TimeSpan data;

        public TimeSpanItem(TimeSpan data) : base(data)
        {
            this.data = data;
        }
    }
}
