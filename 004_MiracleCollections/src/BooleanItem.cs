/*
 * Holds a boxed bool in Data, read back by toBoolean.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class BooleanItem : BaseDataItem<bool>
    {
        public BooleanItem(bool data) : base(data)
        {
        }
    }
}
