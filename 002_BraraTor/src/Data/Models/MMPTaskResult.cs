/*
 * Carries the outcome of a task: app and task IDs, status strings and any exception.
 */
using System;

namespace BraraTor.Data.Models
{
    public class MMPTaskResult
    {
        public int appID { get; set; }
        public Exception error { get; set; }
        public string statusResult { get; set; }
        public int taskID { get; set; }
        public string taskStatus { get; set; }
    }
}
