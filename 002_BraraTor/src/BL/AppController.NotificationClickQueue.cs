/*
 * Handles a tap on a notification: if an app is loaded, it shows a loader while refreshing
 * notifications from the server and the local store. It then builds a deferred handler and puts it
 * on the shared handlerQueue. With a dictionary, the handler acts on the one notification instance
 * whose ID matches; without one, it opens or reuses a NotificationPage and can dispatch a stored
 * push notification. The queue is drained here only when App.MainPage is a MiracleNavigationPage;
 * otherwise handlers wait for a later ExecuteQueueHandler call, which runs them one at a time in
 * FIFO order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using XLabs.Ioc;

using BraraTor;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.UI;
using BraraTor.UI.Pages;
using BraraTor.UI.Pages.Base;

#pragma warning disable

/*
 * AppController
 * Controlls the App. Manages Pages' navigation and Data Flow
 * */

namespace BraraTor.BL
{
    public partial class AppController
    {
        #region event/handlers

        public async Task NotificationsClickHandler(Dictionary<string, object> obj, PushDataDO pushData)
        {
            PushNotificationDO pushNotificationDO = null;

            // An appID of 0 returns before any loading, so nothing is queued for that tap.
            if (appID == 0)
                return;

            // The finally block hides the loader even if a fetch throws; the exception then
            // propagates and no handler is queued.
            try
            {
                Resolver.Resolve<BraraTor.UI.IDialogs>().ShowLoader("Please Wait", "Loading Notifications", -1f);

                await GetPushNotificationsFromServer();
                await LoadAppNotificationInstances(appID, false);
            }
            finally
            {
                Resolver.Resolve<BraraTor.UI.IDialogs>().HideLoader();
            }

            // The handler captures obj and pushData but reads dataContext and the navigation stack
            // only when it runs, which may be well after this method returns.
            Func<Task> handler = async () =>
            {
                if (obj != null)
                {
                    // The Dictionary indexer throws KeyNotFoundException if "notificationID",
                    // "data" or "dataType" is absent, so callers must supply all three keys.
                    string notificationID = obj["notificationID"].ToString();
                    string data = (obj["data"] != null ? obj["data"].ToString() : "");
                    // Example: "2" gives 2, while a null or empty value gives -1; a non-numeric
                    // string makes Convert.ToInt32 throw FormatException.
                    int dataType = obj["dataType"] != null && !String.IsNullOrEmpty(obj["dataType"].ToString()) ? Convert.ToInt32(obj["dataType"].ToString()) : -1;

                    // executed means an action ran, so the instance is marked read and saved;
                    // handled means it only leaves the new-notifications list.
                    bool executed = false;
                    bool handled = false;

                    var notificationInstance = dataContext.Notifications.FirstOrDefault(item => item.ID == notificationID);

                    if (notificationInstance != null)
                    {
                        // Instances without a NotificationDO are dispatched by dataType. Types 1
                        // and 2 need non-empty data, which is used as the PendingSubmissions key,
                        // and type 3 runs only when data is empty; for example, dataType 3 with
                        // data "x" does nothing.
                        if (notificationInstance.NotificationDO == null)
                        {
                            if (!String.IsNullOrEmpty(data))
                            {
                                if (dataType == 1)
                                {
                                    var entity = new AppEntityDO()
                                    {
                                        Name = "Miscellaneous",
                                        DisplayName = "Forms"
                                    };

                                    var submissions = new ObservableCollection<PendingSubmissionDO>();
                                    // The empty collection is replaced at once by the lookup
                                    // result.
                                    submissions = dataContext.PendingSubmissions[data];

                                    executed = true;
                                    // Type 1 passes true and type 2 passes false as the last
                                    // ShowPendingPage argument; that flag is the only difference
                                    // between the two branches.
                                    await ShowPendingPage(entity, submissions, true);
                                }
                                else if (dataType == 2)
                                {
                                    var entity = new AppEntityDO()
                                    {
                                        Name = "Miscellaneous",
                                        DisplayName = "Forms"
                                    };

                                    var submissions = new ObservableCollection<PendingSubmissionDO>();
                                    submissions = dataContext.PendingSubmissions[data];

                                    executed = true;
                                    await ShowPendingPage(entity, submissions, false);
                                }
                            }
                            else if (dataType == 3)
                            {
                                executed = true;
                                await SyncOptionsClickHandler(null);
                            }
                        }
                        else
                        {
                            if (notificationInstance.NotificationDO.Action != null)
                            {
                                executed = true;
                                await HandleControlAction(new ActionArgs()
                                {
                                    Action = notificationInstance.NotificationDO.Action
                                });
                            }
                            else
                            {
                                // Despite its name, notFound becomes true when a NotificationPage
                                // is already on the stack, and that prevents pushing a second one.
                                var navStack = navigation.NavigationStack;
                                bool notFound = false;
                                if (navStack.Count > 0)
                                {
                                    foreach (Page pg in navStack)
                                    {
                                        if (pg is NotificationPage)
                                        {
                                            notFound = true;
                                            break;
                                        }
                                    }
                                }

                                if (!notFound)
                                {
                                    var page = new NotificationPage(dataContext.Notifications, uiTaskScheduler);
                                    page.OnNotificationClicked += HandleNotificationClick;
                                    // For a push notification, the stored push record is loaded
                                    // and deleted and the new-flag recomputed before the instance
                                    // itself is deleted and dropped from the in-memory list.
                                    page.OnRemoveNotificationInstanceDO += async (instance, p) =>
                                    {
                                        if (instance.IsPushNotification)
                                        {
                                            var notificationDO = await db.LoadPushNotification(appID, instance.NotificationID);

                                            await db.DeleteNotificationInstance(notificationDO);

                                            dataContext.HasNewNotifications = dataContext.NewNotifications.Count > 0;
                                        }

                                        await db.DeleteNotificationInstance(instance);

                                        if (dataContext.Notifications.Contains(instance))
                                            dataContext.Notifications.Remove(instance);
                                    };
                                    page.OnRemoveAllNotificationInstancesDO += RemoveAllNotifications;

                                    await ShowNavigationPage(page, false, false);
                                }

                                // handled is set even when the page was already open, so the
                                // instance leaves NewNotifications without being marked read.
                                handled = true;
                            }
                        }

                        if (executed)
                        {
                            notificationInstance.IsRead = true;
                            // Because of ConfigureAwait(false), the NewNotifications updates below
                            // can resume off the captured synchronization context.
                            await db.SaveAppNotificationInstance(notificationInstance, true).ConfigureAwait(false);

                            handled = true;
                        }

                        if (handled)
                        {
                            if (dataContext.NewNotifications.Contains(notificationInstance))
                                dataContext.NewNotifications.Remove(notificationInstance);

                            // Recomputed after removal, so the flag clears when the last new
                            // notification is handled.
                            dataContext.HasNewNotifications = dataContext.NewNotifications.Count > 0;
                        }
                    }
                }
                else
                {
                    // With no dictionary, the instances are reloaded again here so the page built
                    // below sees the current list.
                    await LoadAppNotificationInstances(appID, false);

                    bool notFound = false;
                    NotificationPage notificationPage = null;

                    var navStack = navigation.NavigationStack;
                    if (navStack.Count > 0)
                    {
                        foreach (Page pg in navStack)
                        {
                            if (pg is NotificationPage)
                            {
                                notFound = true;

                                notificationPage = pg as NotificationPage;
                                break;
                            }
                        }
                    }

                    // A new page is built here but not pushed yet. notFound ends up true both when
                    // a page was found and when one was created, so the branch below that does not
                    // use pushData calls ShowNavigationPage in either case.
                    if (!notFound)
                    {
                        notificationPage = new NotificationPage(dataContext.Notifications, uiTaskScheduler);
                        notificationPage.OnNotificationClicked += HandleNotificationClick;
                        notificationPage.OnRemoveNotificationInstanceDO += async (instance, p) =>
                        {
                            if (instance.IsPushNotification)
                            {
                                var notificationDO = await db.LoadPushNotification(appID, instance.NotificationID);

                                await db.DeleteNotificationInstance(notificationDO);

                                dataContext.HasNewNotifications = dataContext.NewNotifications.Count > 0;
                            }

                            await db.DeleteNotificationInstance(instance);

                            if (dataContext.Notifications.Contains(instance))
                                dataContext.Notifications.Remove(instance);
                        };
                        notificationPage.OnRemoveAllNotificationInstancesDO += RemoveAllNotifications;

                        notFound = true;
                    }

                    // With pushData, the page goes to HandlePushNotificationClick instead of being
                    // shown here; if no stored push notification matches, nothing is shown.
                    if (pushData != null)
                    {
                        pushNotificationDO = await db.LoadPushNotification(appID, pushData.NotificationID);

                        if (pushNotificationDO != null)
                            await HandlePushNotificationClick(pushNotificationDO, notificationPage);
                    }
                    else
                    {
                        if (notFound)
                            await ShowNavigationPage(notificationPage, false, false);
                    }

                    notificationPage = null;
                }
            };

            // NotificationClicked is reset before the handler is queued.
            NotificationClicked = false;
            handlerQueue.Enqueue(handler);

            // When the main page is not a MiracleNavigationPage, the handler stays queued until
            // ExecuteQueueHandler is called elsewhere.
            if (App.MainPage is MiracleNavigationPage)
                await ExecuteQueueHandler();
        }

        /// <summary>
        /// Each handler is dequeued before it is awaited. A handler that throws is therefore gone,
        /// the loop stops, and the ones behind it stay queued. Handlers added while the loop runs
        /// are drained in the same call.
        /// </summary>
        public async Task ExecuteQueueHandler()
        {
            while (handlerQueue.Count > 0)
                await handlerQueue.Dequeue().Invoke();
        }

        #endregion
    }
}
