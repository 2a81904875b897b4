/*
 * Holds a form submission that has not yet been sent. It groups per-key data and attribute lists,
 * incoming form values by name, attachment files split into pending and completed sets, a draft
 * flag, and nested GUID and hash tables, all keyed by integer IDs.
 */
using BraraTor.MMPServiceClient;

namespace BraraTor.Data.DO
{
    using System.Collections.Generic;

    using BraraTor.Data.Models;

    public class PendingSubmissionDataDO
    {
        /// <summary>
        /// This class has no SQLite.Net attributes, and its ID is a long rather than an int.
        /// </summary>
        public long ID { get; set; }

        public int AppID { get; set; }

        public Dictionary<int, List<object>> Data { get; set; }

        public Dictionary<int, List<object>> DataAttributes { get; set; }

        public Dictionary<string, object> FormDataIn { get; set; }

        /// <summary>
        /// the key is the attachment control id
        /// </summary>
        public Dictionary<int, List<FileData>> PendingFiles { get; set; }

        /// <summary>
        /// Uses the same key type as PendingFiles.
        /// </summary>
        public Dictionary<int, List<FileData>> CompletedFiles { get; set; }

        public bool isDraft { get; set; }

        public Dictionary<int, Dictionary<int, List<string>>> DataGuid { get; set; }

        public Dictionary<int, Dictionary<int, KeyValuePair<int, List<string>>>> entityHashCode { get; set; }

    }
}
