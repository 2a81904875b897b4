/*
 * Holds text in Data, returned by getData or toString; the private field keeps the same reference.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class StringItem : BaseDataItem<string>
    {
        private string data;

        public StringItem(string data)
            : base(data)
        {
            this.data = data;
        }
    }
}
