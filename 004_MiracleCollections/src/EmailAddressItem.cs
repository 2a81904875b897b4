/*
 * Holds an email address as a plain string in Data, without any format check.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class EmailAddressItem : BaseDataItem<string>
    {
        public EmailAddressItem(string data) : base(data)
        {
        }
    }
}
