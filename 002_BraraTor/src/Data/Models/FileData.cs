/*
 * Describes an uploaded or attached file. Equality and hashing depend on FilePath alone, and the
 * Stream is kept out of both JSON and SQLite.
 */
using System.IO;
using Newtonsoft.Json;
using SQLite.Net.Attributes;

namespace BraraTor.Data.Models
{
    public class FileData
    {
        public string FileName { get; set; }
        public string UniqueFileName { get; set; }
        public string FileType { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public string ApparentFileName { get; set; }

        /// <summary>
        /// The open stream is excluded from serialization and from the table.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public Stream Stream { get; set; }

        public bool IsPrivate { get; set; }

        /// <summary>
        /// Two FileData objects are equal when their FilePath values match, regardless of name,
        /// size or stream; two null paths also count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is FileData))
                return false;

            return FilePath == (obj as FileData).FilePath;
        }

        public override int GetHashCode()
        {
            // This calls GetHashCode on FilePath, so a null FilePath throws
            // NullReferenceException.
            return 23 * this.FilePath.GetHashCode();
        }
    }
}
