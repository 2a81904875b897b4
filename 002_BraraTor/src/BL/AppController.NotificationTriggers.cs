/*
 * Turns notification definitions into saved notification instances after checking their
 * conditions, schedule and login requirements, and deletes or refreshes local data.
 * TriggerAppNotificationsIfAny checks every loaded definition against the data context and the
 * previous occurrence, then saves an instance for each one that passes. The two
 * TriggerPrivateAppNotification overloads create a single instance on demand. The first saves it
 * directly; the second saves a temporary definition and then applies the same checks to it. Every
 * trigger method records its duration with InsightsFacade and disposes the timing handle in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Logging;
using Miracle.Expressions;

namespace BraraTor.BL
{
    public partial class AppController
    {
        public async Task<ObservableCollection<AppNotificationInstanceDO>> RemoveAllNotifications()
        {
            // Each instance is deleted from the database one at a time. A push notification also
            // has its separate push record loaded by the appID field and its NotificationID, and
            // that record is deleted as well.
            var notificationInstances = dataContext.Notifications;
            foreach (var aNotificationInstance in notificationInstances)
            {
                if (aNotificationInstance.IsPushNotification)
                {
                    var pushNotification= await db.LoadPushNotification(appID, aNotificationInstance.NotificationID);
                    await db.DeleteNotificationInstance(pushNotification);
                    await db.DeleteNotificationInstance(aNotificationInstance);
                }
                else
                {
                    await db.DeleteNotificationInstance(aNotificationInstance);
                }
               
            }
            // These collections are only touched after every database delete has been awaited, so
            // if a delete throws, the in-memory collections keep their contents.
            dataContext.Notifications.RemoveAll();
            dataContext.NewNotifications.RemoveAll();
            return dataContext.Notifications;
        }
        public async void SyncEntitiesByDisplayName(string syncingEntities)
        {
            // Names are split on commas with no trimming, so "Orders, Users" yields " Users",
            // which will not match a display name of "Users".
            string[] entitiesDisplayNames = syncingEntities.Split(',');
            foreach (var entityDisplayName in entitiesDisplayNames)
            {
                foreach (var entity in metaData.AppEntities)
                {
                    if (entity.DisplayName == entityDisplayName)
                    {
                        await UpdateEntity(entity) ;
                        // Only the first entity with a matching display name is updated for each
                        // name. A name listed twice in the input is updated twice.
                        break;
                    }
                }
            }
        }
        public async Task<bool> TriggerAppNotificationsIfAny(int appID)
        {
            // The appID parameter, not the field, drives the loading and the tag. The handle is
            // disposed in finally so the timing also ends when an exception escapes.
            var localTrackHandle = InsightsFacade.TrackTime("TriggerAppNotificationsIfAny", new Dictionary<string, string> { { "appID", appID + "" } });

            try
            {
                var notifications = await LoadNotificationsFromDB(appID);
                ObservableCollection<AppNotificationInstanceDO> newNotifications = new ObservableCollection<AppNotificationInstanceDO>();
                if (notifications != null && notifications.Count > 0)
                {
                    foreach (var notification in notifications)
                    {
                        var previousNotifications = await db.LoadAppNotificationInstances(loggedInUser?.LoginID, appID, notification.ID);
                        // The first loaded instance's OccuredOn is passed to ShouldOccur. When
                        // there are no earlier instances, DateTime.MinValue is passed instead.
                        var lastOccurance = (previousNotifications.Count > 0) ? previousNotifications[0].OccuredOn : DateTime.MinValue;
                        bool shouldTrigger = true;
                        // An empty condition leaves shouldTrigger true, so only the schedule,
                        // login and active checks apply.
                        if(!String.IsNullOrEmpty(notification.Condition))
                        {
                            object result = ExpressionEngine.Eval(Data.Bindings.DataContext.GetInstance(false), notification.Condition, true);
                            // A boolean result is used as is. Any other non-null result, for
                            // example a string, counts as true, and null counts as false.
                            shouldTrigger = (result is bool) ? (bool)result : result != null;
                        }
                        shouldTrigger &= notification.ShouldOccur(lastOccurance);
                        // A definition that requires login passes only when IsLoggedIn(false) is
                        // true, and inactive definitions never pass.
                        shouldTrigger &= (!notification.LoginRequired || IsLoggedIn(false)) && !notification.IsInActive;
                        if (shouldTrigger)
                        {
                            AppNotificationInstanceDO instance = new AppNotificationInstanceDO(loggedInUser,notification);
                            // An instance is counted only when the save reports success, so failed
                            // saves do not make the method return true.
                            if (await db.SaveAppNotificationInstance(instance))
                            {
                                newNotifications.Add(instance);
                            }
                        }
                    }
                }
                InsightsFacade.Track("NewNotificationInstances", "Count", newNotifications.Count + "");
                // The method returns true when at least one instance was saved. The collected
                // instances are used only for their count.
                var result1 = newNotifications.Count > 0;
                return result1;
            }
            finally
            {
                localTrackHandle?.Dispose();
            }
        }
        /// <summary>
        /// Saves a private instance directly, with no condition or schedule check, for
        /// metaData.AppID.
        /// </summary>
        public async Task<bool> TriggerPrivateAppNotification(BraraTor.MMPServiceClient.NotificationTypes notificationType, string notificationTitle, string notificationMessage, BraraTor.MMPServiceClient.NotificationMessageTypes notificaitonMessageType, NotificationDataType dataType, string data)
        {
            var localTrackHandle = InsightsFacade.TrackTime("TriggerPrivateAppNotification", new Dictionary<string, string> { { "appID", metaData.AppID + "" }, { "notificationTitle", notificationTitle } });
            bool alreadyOccured = false;
            try
            {
                var title = "Application Notification (Private)";


                AppNotificationInstanceDO instance =
                    new AppNotificationInstanceDO(loggedInUser, metaData.AppID, notificationType, notificationTitle, title,
                        notificationMessage, notificaitonMessageType, dataType, data);

                // The method returns true only when the save reports success. The tracking call
                // below runs either way.
                if (await db.SaveAppNotificationInstance(instance))
                {
                    alreadyOccured = true;
                }
                InsightsFacade.Track("NewPrivateNotificationInstance", "Title", instance.Title);
                return alreadyOccured;
            }
            finally
            {
                localTrackHandle?.Dispose();
            }
        }
        public async Task<bool> TriggerPrivateAppNotification(int appID, string notificationTitle, BraraTor.MMPServiceClient.NotificationTypes notificationType, string notificationCondition, int notificationDestination, string notificationMessage, BraraTor.MMPServiceClient.NotificationMessageTypes notificaitonMessageType, DateTime notificationStart, DateTime notificationEnd, BraraTor.MMPServiceClient.NotificationFrequency notificationFrequency, bool loginRequired, string data, Data.DO.Enums.NotificationDataType dataType)
        {
            var localTrackHandle = InsightsFacade.TrackTime("TriggerPrivateAppNotification", new Dictionary<string, string> { { "appID", metaData.AppID + "" }, { "notificationTitle", notificationTitle } });
            bool alreadyOccured = false;
            try
            {
                var title = "Application Notification (Private)";

                AppNotificationDataDO tempNotification =
                    new AppNotificationDataDO(metaData.AppID, title, (int)notificationType, 0, notificationCondition, 0,
                        notificationDestination,
                        notificationTitle, notificationMessage, (int)notificaitonMessageType,
                        notificationStart, notificationEnd, (int)notificationFrequency, loginRequired);

                // The definition is saved before its ID is used to look up earlier instances of
                // it.
                await db.SaveAppNotification(tempNotification);
                if (tempNotification != null)
                {
                    var previousNotifications = await db.LoadAppNotificationInstances(loggedInUser?.LoginID, metaData.AppID, tempNotification.ID);
                    var lastOccurance = (previousNotifications.Count > 0) ? previousNotifications[0].OccuredOn : DateTime.MinValue;
                    // Unlike TriggerAppNotificationsIfAny, this evaluates the condition without
                    // checking whether it is empty first.
                    object result = ExpressionEngine.Eval(Data.Bindings.DataContext.GetInstance(false), tempNotification.Condition, true);
                    bool conditionMet = (result is bool) ? (bool)result : result != null;
                    // The non-short-circuit & means ShouldOccur and IsLoggedIn are called even
                    // when the condition is false. IsInActive is not checked here.
                    if (conditionMet & tempNotification.ShouldOccur(lastOccurance) &
                        (!tempNotification.LoginRequired || (IsLoggedIn(false))))
                    {
                        AppNotificationInstanceDO instance =
                            new AppNotificationInstanceDO(loggedInUser, tempNotification);
                        // Data and DataType are set on the instance after construction and before
                        // the save, so the stored instance carries them.
                        instance.Data = data;
                        instance.DataType = (int)dataType;
                        if (await db.SaveAppNotificationInstance(instance))
                        {
                            alreadyOccured = true;
                        }
                        InsightsFacade.Track("NewPrivateNotificationInstance", "Title", instance.Title);
                    }
                }
                return alreadyOccured;
            }
            finally
            {
                localTrackHandle?.Dispose();
            }
        }
    }
}
