/*
 * Records one raised notification for a login. It is built either from loose values for an ad hoc
 * message or from a stored AppNotificationDataDO definition. An Expression message is evaluated by
 * ExpressionEngine against the DataContext instance at construction, so the stored Message holds
 * the result and not the expression. Both constructors set the read and raised flags to false,
 * stamp OccuredOn with the current time, and set Duration to TimeSpan.MaxValue.
 */
using System;
using BraraTor.MMPServiceClient;

namespace BraraTor.Data.DO
{
    using BraraTor.Data.Bindings;

    using Miracle.Expressions;

    public class AppNotificationInstanceDO
    {
        public AppNotificationInstanceDO()
        {
        }

        /// <summary>
        /// NotificationID -1 and a null NotificationDO show that no stored definition lies behind
        /// this instance. dataType is stored as its int value next to the raw data text.
        /// </summary>
        public AppNotificationInstanceDO(LoginUserDO login, int appID, NotificationTypes notificationType, string notificationTitle, string notificationDescription, string notificationMessage, NotificationMessageTypes notificationMessageType, BraraTor.Data.DO.Enums.NotificationDataType dataType, string data)
        {
            this.ID = string.Format("{0}-{1}-{2}-{3}", this.LoginID, appID, DateTime.Now.Date.ToString(), DateTime.Now.TimeOfDay.TotalMilliseconds.ToString());
            this.LoginID = login == null ? null : login.LoginID;
            this.NotificationType = (int)notificationType;
            this.AppID = appID;
            this.Title = notificationTitle;
            this.Description = notificationDescription;
            this.IsRead = false;
            this.IsRaised = false;
            this.OccuredOn = DateTime.Now;
            this.Duration = TimeSpan.MaxValue;
            this.NotificationID = -1;
            this.NotificationDO = null;
            this.DataType = (int) dataType;
            this.Data = data;

            // A message type other than Text or Expression leaves Message null.
            switch (notificationMessageType)
            {
                case NotificationMessageTypes.Text:
                    this.Message = notificationMessage;
                    break;
                case NotificationMessageTypes.Expression:
                    this.Message = ExpressionEngine.Eval<string>(DataContext.GetInstance(), notificationMessage);
                    break;
            }
        }

        /// <summary>
        /// The ID is "login-app-definition". For example, login "u1", app 3 and definition 42 give
        /// "u1-3-42". Raising the same definition again for the same login therefore produces the
        /// same key, and a null login gives "-3-42".
        /// </summary>
        public AppNotificationInstanceDO(LoginUserDO login, AppNotificationDataDO notificationDO)
        {
            this.LoginID = login == null ? null : login.LoginID;
            this.ID = string.Format("{0}-{1}-{2}", this.LoginID, notificationDO.AppID, notificationDO.ID);
            this.AppID = notificationDO.AppID;
            this.Title = notificationDO.Title;
            this.Description = notificationDO.Description;
            this.Message = notificationDO.Message;
            this.IsRead = false;
            this.IsRaised = false;
            this.OccuredOn = DateTime.Now;
            this.Duration = TimeSpan.MaxValue;
            this.NotificationID = notificationDO.ID;
            this.NotificationDO = notificationDO;
            this.NotificationType = notificationDO.Type;
            // Text keeps the copied Message as it is, while Expression overwrites it with the
            // evaluated result.
            var nMessageType = (NotificationMessageTypes)notificationDO.MessageType;
            switch (nMessageType)
            {
                case NotificationMessageTypes.Text:
                    break;
                case NotificationMessageTypes.Expression:
                    this.Message = ExpressionEngine.Eval<string>(DataContext.GetInstance(), notificationDO.Message);
                    break;
            }
        }

        [SQLite.Net.Attributes.PrimaryKey]
        public string ID { get; set; }

        public int AppID { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Message { get; set; }

        public bool IsRead { get; set; }

        public bool IsRaised { get; set; }

        public DateTime OccuredOn { get; set; }

        public TimeSpan Duration { get; set; }

        public int NotificationID { get; set; }

        public string LoginID { get; set; }

        /// <summary>
        /// Neither constructor sets this flag, so it stays false unless a caller assigns it.
        /// </summary>
        public bool IsPushNotification { get; set; }

        /// <summary>
        /// SQLite.Net doesn't store this property. Only the definition-based constructor sets it,
        /// so loaded rows have it null.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        public AppNotificationDataDO NotificationDO { get; set; }

        public string Data { get; set; }

        public int DataType { get; set; }

        public int NotificationType { get; set; }

    }
}
