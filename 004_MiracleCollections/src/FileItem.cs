/*
 * Pairs a stream, kept in Data by reference, with a file name read through getName; the caller's
 * stream is stored, not copied.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Miracle.Collections
{
    [DataContract]
    public sealed class FileItem : BaseDataItem<Stream>
    {
        private string name;

        public FileItem(string name, Stream stream) : base(stream)
        {
            this.name = name;
        }

        public string getName()
        {
            return name;
        }
    }
}
