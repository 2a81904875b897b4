/*
 * Holds a Uri in Data by reference, also kept in a private field.
 */
using System;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class URLItem : BaseDataItem<Uri>
    {
        private Uri data;

        public URLItem(Uri data) : base(data)
        {
            this.data = data;
        }
    }
}
