/*
 * Holds a notification definition, received from the service or built locally, with its enums
 * flattened to ints for SQLite.Net storage. The service constructor joins the syncing entity names
 * into comma-separated text and wraps the action. The local constructor derives an ID from the app
 * ID and the time of day. ShouldOccur decides whether the definition is due now, given when it
 * last fired, by ANDing a start-time check, a frequency rule and an end-time check.
 */
using System;
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;

namespace BraraTor.Data.DO
{
    using BraraTor.Data.Bindings;

    using Miracle.Expressions;

    public class AppNotificationDataDO
    {

        public AppNotificationDataDO()
        {
        }

        /// <summary>
        /// Every enum is cast to int for storage. A syncing list of ["A","B"] is stored as "A,B",
        /// and a null list leaves SyncingEntities null. Action is built only when the service sends
        /// one.
        /// </summary>
        public AppNotificationDataDO(Notification notification)
        {
            this.ID = notification.ID;
            this.AppID = notification.appID;
            this.Description = notification.notificationDescription;
            this.Type = (int)notification.notificationType;
            this.Scope = (int)notification.notificationScope;
            this.Condition = notification.notificationCondition;
            this.Origin = (int)notification.notificationOrigin;
            this.Destination = (int)notification.notificationDestination;
            this.Title = notification.notificationTitle;
            this.Message = notification.notificationMessage;
            this.MessageType = (int)notification.notificaitonMessageType;
            this.StartTime = notification.notificationStart;
            this.EndTime = notification.notificationEnd;
            this.Frequency = (int)notification.notificationFrequency;
            if (notification.syncingEntities != null)
            {
                this.SyncingEntities = string.Join(",", notification.syncingEntities);
            }
            if (notification.notificationAction != null)
            {
                this.Action = new NotificationActionDO(notification.notificationAction);
            }
            this.LoginRequired = notification.loginRequired;
        }

        /// <summary>
        /// The ID is appID plus the milliseconds elapsed since local midnight. For example, appID 7
        /// at 00:00:01.500 gives 1507. SyncingEntities and Action stay null in this constructor.
        /// </summary>
        public AppNotificationDataDO(int appID, string notificationDescription, int notificationType, int notificationScope, string notificationCondition, int notificationOrigin, int notificationDestination, string notificationTitle, string notificationMessage, int notificaitonMessageType, DateTime notificationStart, DateTime notificationEnd, int notificationFrequency, bool loginRequired)
        {
            this.ID = appID + (int)DateTime.Now.TimeOfDay.TotalMilliseconds;
            this.AppID = appID;
            this.Description = notificationDescription;
            this.Type = notificationType;
            this.Scope = notificationScope;
            this.Condition = notificationCondition;
            this.Origin = notificationOrigin;
            this.Destination = notificationDestination;
            this.Title = notificationTitle;
            this.Message = notificationMessage;
            this.MessageType = notificaitonMessageType;
            this.StartTime = notificationStart;
            this.EndTime = notificationEnd;
            this.Frequency = notificationFrequency;
            this.LoginRequired = loginRequired;
        }

        
        [SQLite.Net.Attributes.PrimaryKey]
	    public int ID { get; set; }

        public int AppID { get; set; }

        public string Description { get; set; }

        public int Scope { get; set; }

        public int Type { get; set; }

        public string Condition { get; set; }

        public int Origin { get; set; }

        public int Destination { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public int MessageType { get; set; }

        /// <summary>
        /// SQLite.Net doesn't store this property, so definitions loaded from the database have a
        /// null Action.
        /// </summary>
        [SQLite.Net.Attributes.Ignore]
        public NotificationActionDO Action { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int Frequency { get; set; }

		public bool LoginRequired { get; set; }

		public string SyncingEntities { get; set; }

        /// <summary>
        /// Neither constructor sets this flag, so it is false until a caller assigns it.
        /// </summary>
        public bool IsInActive { get; set; }

        /// <summary>
        /// Every check is ANDed into should, so a single failing check makes the result false.
        /// DateTime.MinValue in StartTime, EndTime or lastOccuredOn means the value is unset, and
        /// that check passes. A Frequency with no case below is judged only by the start and end
        /// checks.
        /// </summary>
        public bool ShouldOccur(DateTime lastOccuredOn)
        {
            bool should = true;
            // This start check applies to every frequency, including values with no case in the
            // switch.
            should &= StartTime == DateTime.MinValue || DateTime.Now >= StartTime;

            switch ((NotificationFrequency)this.Frequency)
            {
                case NotificationFrequency.Once:
                    should &= StartTime == DateTime.MinValue || DateTime.Now >= StartTime;
                    // Once fires only when lastOccuredOn is unset, meaning it has never fired.
                    should &= lastOccuredOn == DateTime.MinValue;
                    break;
                case NotificationFrequency.Daily:
                    should &= StartTime == DateTime.MinValue || DateTime.Now >= StartTime;
                    // Daily needs a full 24 hours since the last occurrence, not just a new
                    // calendar day. If it last fired at 09:00 yesterday, at 08:59 today this is
                    // false.
                    should &= lastOccuredOn == DateTime.MinValue || DateTime.Now - lastOccuredOn >= TimeSpan.FromDays(1);
                    break;
                case NotificationFrequency.Weekly:
                    // Weekly fires only on StartTime's weekday, and only when at least seven days
                    // have passed since the last occurrence.
                    should &= StartTime == DateTime.MinValue || DateTime.Now.DayOfWeek == StartTime.DayOfWeek;
                    should &= lastOccuredOn == DateTime.MinValue || DateTime.Now - lastOccuredOn >= TimeSpan.FromDays(7);
                    break;
                case NotificationFrequency.Monthly:
                    should &= StartTime == DateTime.MinValue || DateTime.Now.Day == StartTime.Day;
                    // Monthly counts calendar months rather than elapsed days. If it last fired in
                    // December and now is January of the next year, 1*12 + 1 - 12 = 1 > 0, so the
                    // check passes. The day of the month must also equal StartTime.Day.
                    should &= lastOccuredOn == DateTime.MinValue || (DateTime.Now.Year - lastOccuredOn.Year) * 12 + DateTime.Now.Month - lastOccuredOn.Month > 0;
                    break;
                case NotificationFrequency.Yearly:
                    // Yearly needs today's day and month to equal StartTime's, and the last
                    // occurrence to fall in an earlier calendar year.
                    should &= StartTime == DateTime.MinValue || (DateTime.Now.Day == StartTime.Day && DateTime.Now.Month == StartTime.Month);
                    should &= lastOccuredOn == DateTime.MinValue || DateTime.Now.Year - lastOccuredOn.Year > 0;
                    break;
            }
            // The end check applies to all frequencies, so nothing fires after EndTime.
            should &= EndTime == DateTime.MinValue || DateTime.Now <= EndTime;

            return should;
        }
	}
}
