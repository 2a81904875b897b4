/*
 * Stores a push notification in SQLite, built from a PushNotificationData model, with ID as the
 * primary key.
 */
using System;
using SQLite.Net.Attributes;
using BraraTor.Data.Models;

namespace BraraTor.Data.DO
{
    public class PushNotificationDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        /// <summary>
        /// These fields are nullable, but the model constructor always fills them.
        /// </summary>
        public int? AppID { get; set; }
        public int? NotificationID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Condition { get; set; }
        public int? Badge { get; set; }
        public bool Sent { get; set; }
        public string Status { get; set; }
        public int? ConnectorID { get; set; }
        public string EntityID { get; set; }
        public string Action { get; set; }
        public string Data { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public DateTime? ExpiresOn { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsRead { get; set; }

        public string NotificationType { get; set; }

        public PushNotificationDO()
        {
        }

        /// <summary>
        /// Missing optional numbers become 0 and missing dates become DateTime.MinValue, so none of
        /// these nullable fields is null after this constructor. For example, a model with no
        /// ExpiresOn is stored as MinValue rather than null. Every converted notification starts
        /// unread.
        /// </summary>
        public PushNotificationDO(PushNotificationData data)
        {
            ID = data.Id;
            AppID = data.AppID ?? 0;
            Action = data.Action;
            Badge = data.Badge ?? 0;
            Condition = data.Condition;
            ConnectorID = data.ConnectorID ?? 0;
            CreatedOn = data.CreatedOn ?? DateTime.MinValue;
            Data = data.Data;
            EntityID = data.EntityID;
            ErrorMessage = data.ErrorMessage;
            ExpiresOn = data.ExpiresOn ?? DateTime.MinValue;
            Message = data.Message;
            ModifiedOn = data.ModifiedOn ?? DateTime.MinValue;
            NotificationID = data.NotificationID ?? 0;
            Sent = data.Sent;
            Status = data.Status;
            Title = data.Title;
            IsRead = false;
            NotificationType = data.NotificationType;
        }
    }
}
