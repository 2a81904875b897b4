/*
 * Stores a task received from the service as a SQLite.Net row. Scalar fields are copied, form
 * entities are serialized to JSON text through DOUtils, and StatusColor maps the status text to a
 * display color.
 */
namespace BraraTor.Data.DO
{
    using System;

    using BraraTor.Data.DO.Utils;
    using BraraTor.MMPServiceClient;

    using SQLite.Net.Attributes;

    using Xamarin.Forms;

    public class TaskDO
    {
        public TaskDO()
        {
        }

        /// <summary>
        /// GetValueOrDefault turns a missing CreatedOn or ModifiedOn into DateTime.MinValue, so
        /// these nullable properties are never null after this constructor. CompletedDate and
        /// FormName are left unset.
        /// </summary>
        public TaskDO(MMPTask taskData)
        {
            this.ID = taskData.ID;
            this.AppID = taskData.AppID;
            this.ConnectorID = taskData.ConnectorID ;
            this.TaskName = taskData.TaskName;
            this.TaskDescription = taskData.TaskDescription;
            this.TaskInstructions = taskData.TaskInstructions;
            this.PageId = taskData.PageID;
            this.TargetDate = taskData.TargetDate;
            this.AssignedDate = taskData.AssignedDate;
            this.AssignedBy = taskData.AssignedBy;
            this.AssignedTo = taskData.AssignedTo;
            this.CreatedOn = taskData.CreatedOn.GetValueOrDefault();
            this.ModifiedOn = taskData.ModifiedOn.GetValueOrDefault();
            this.GroupKey = taskData.GroupKey;
            this.Status = taskData.Status;
            // The entities are kept as a JSON string because the row stores text rather than the
            // service object.
            this.formEntities = DOUtils.SerializeJSON(taskData.FormEntities);
            this.TaskType = taskData.TaskType;
            this.ModifiedBy = taskData.ModifiedBy;
        }

        [PrimaryKey]
        public int ID { get; set; }

        public int? AppID { get; set; }

        public int? ConnectorID { get; set; }

        public string TaskName { get; set; }

        public string TaskDescription { get; set; }

        public string TaskInstructions { get; set; }

        public int? PageId { get; set; }

        public DateTime? TargetDate { get; set; }

        public DateTime? AssignedDate { get; set; }

        public string AssignedBy { get; set; }

        public string AssignedTo { get; set; }

        public DateTime? CreatedOn { get; set; }

        public DateTime? ModifiedOn { get; set; }

        public DateTime? CompletedDate { get; set; }

        public string GroupKey { get; set; }

        public string Status { get; set; }

        public string formEntities { get; set; }

        public string TaskType { get; set; }

        public string ModifiedBy { get; set; }

        /// <summary>
        /// SQLite.Net doesn't store FormName, and neither constructor sets it.
        /// </summary>
        [Ignore]
        public string FormName { get; set; }

        /// <summary>
        /// Matching is exact and case-sensitive. Active and Pending Approval share one fixed hex
        /// color, Complete and Approved share another, Rejected has a third, and any other status,
        /// including "active" or null, gives black.
        /// </summary>
        public Color StatusColor
        {
            get
            {
                switch (this.Status)
                {
                    case "Active":
                    case "Pending Approval":
                        return Color.FromHex("#0078D7");
                    case "Complete":
                    case "Approved":
                        return Color.FromHex("#37B52D");
                    case "Rejected":
                        return Color.FromHex("#FF0000");
                    default:
                        return Color.Black;
                }
            }
        }
    }
}
