/*
 * Holds one push notification record: target app and device, message content, delivery state,
 * related entity and action data, timestamps and any error text. The nullable fields can be
 * absent, while Id and Sent always carry a value.
 */
using System;

namespace BraraTor.Data.Models
{
    public class PushNotificationData
    {
        public int Id { get; set; }
        public int? AppID { get; set; }
        public string DeviceID { get; set; }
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
        public DateTime? ExpiresOn { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? ModifiedOn { get; set; }
        public string ErrorMessage { get; set; }
        public string NotificationType { get; set; }
    }
}
