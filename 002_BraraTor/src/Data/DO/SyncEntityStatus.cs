namespace BraraTor.Data.DO
{
    using BraraTor.Data.DO.Enums;

    /// <summary>
    /// The outcome of one sync step (a download of an entity's rows, an upload of the pending
    /// forms, or an error before either), as the sync page reports it.
    /// </summary>
    public class SyncEntityStatus
    {
        public string EntityName { get; set; }
        public SyncType SyncType { get; set; }
        public int TotalCount { get; set; }
        public int SuccessCount { get; set; }
        public int FailedCount { get; set; }
        public int SubmittingCount { get; set; }
        public string SyncMessage { get; set; }
        /// <summary>
        /// Cleared when the error must not be shown as a toast, for example one that asks for a
        /// forced update.
        /// </summary>
        public bool isShowToastMessage { get; set; } = true;
    }
}
