/*
 * Holds image bytes as a stream plus its format.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class ImageItem : BaseDataItem<Stream>
    {
        private Stream data;

        /// <summary>
        /// Marked DataMember, so the format is serialized with Data.
        /// </summary>
        [DataMember]
        public ImageType Type { get; set; }

        public ImageItem(ImageType type, Stream data) : base(data)
        {
            this.data = data;
            this.Type = type;
        }
    }

    /// <summary>
    /// Serialized by member name, PNG or JPEG.
    /// </summary>
    [DataContract]
    public enum ImageType
    {
        [EnumMember]
        PNG,
        [EnumMember]
        JPEG
    }
}
