/*
 * Holds any object in Data; getData returns it uncast as object.
 */
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class VariantItem : BaseDataItem<object>
    {
        public VariantItem(object data) : base(data)
        {
        }
    }
}
