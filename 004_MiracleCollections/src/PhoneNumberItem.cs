/*
 * Holds a phone number as an unchecked string, kept in Data and in a private field.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class PhoneNumberItem : BaseDataItem<string>
    {
        private string data;

        public PhoneNumberItem(string data) : base(data)
        {
            this.data = data;
        }
    }
}
