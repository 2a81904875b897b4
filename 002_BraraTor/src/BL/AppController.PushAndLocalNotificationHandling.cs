/*
 * Routes taps on app notifications to the right screen or action. NotificationSelectedHandler is
 * the entry point: it marks the notification read, saves it, drops it from the new-notifications
 * list, then sends push notifications to HandlePushNotificationClick and the rest to
 * HandeLocalNotification, and finally reloads the notification list. HandlePushNotificationClick
 * switches on the push's NotificationType to open the notifications page, pop to root, or load and
 * open a task. HandeLocalNotification switches on DataType or runs the stored sync and action. A
 * shared notificationClicked flag makes a second selection wait until the current one is handled.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Http.Headers;

using BraraTor.Data.DO;
using BraraTor.UI.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;
using Miracle.Collections;
using System.Collections.ObjectModel;
using Miracle.Expressions;
using System.Linq.Expressions;
using System.Collections.Generic;
using Plugin.Media.Abstractions;
using BraraTor.Data.Models;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using System.Security.Cryptography;
using Toasts.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using BraraTor.Data.Models.ActionData;
using BraraTor.Logging;
using SQLite.Net.Attributes;
using SQLite.Net;
using System.Diagnostics.CodeAnalysis;
using BraraTor.UI;
using XLabs.Ioc;

namespace BraraTor.BL
{
    public partial class AppController
    {
        #region HandlePushNotificationClick

        /// <summary>
        /// Callers awaiting this wait for the background work, including the task loading in the
        /// "Task" branch, but not for the UI calls it posts to the main thread.
        /// </summary>
        public async Task HandlePushNotificationClick(PushNotificationDO pushNotification, Page page)
        {
            // The body runs on a thread-pool task, so every navigation or dialog call below is
            // posted with Device.BeginInvokeOnMainThread.
            await Task.Run(async () =>
            {
                // Times the whole handling, tagged with the notification's title, notification ID
                // and instance ID.
                using (var trackTime = InsightsFacade.TrackTime("HandlePushNotificationClick",
                        new Dictionary<string, string>
                        {
                            {"Notification", pushNotification.Title},
                            {"NotificationID", pushNotification.NotificationID.ToString() ?? ""},
                            {"NotificationInstanceID", pushNotification.ID.ToString() ?? ""}
                        }))
                {
                    // If it opens a notification page
                    if (pushNotification.NotificationType == "OpenNotificationPage")
                    {
                        // Compares the top of the navigation stack with the caller's page. If
                        // another page is showing, the notifications page is opened. If the
                        // caller's page is on top and is a NotificationPage, its list is reloaded
                        // in place.
                        if (!navigation.NavigationStack.Last().Equals(page))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                NotificationsClickHandler(null, null);
                            });
                        }
                        else
                        {
                            if (page != null && page is NotificationPage)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    (page as NotificationPage).LoadNotificationsForPage();
                                });
                            }
                        }
                    }
                    else if(pushNotification.NotificationType == "home")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // PopToRootAsync is started but not awaited, so this method can finish
                            // before the pop completes.
                            navigation.PopToRootAsync();
                        });
                    }
                    // if it opens a Task page and task instance page with the Task InstanceID sent in the Data
                    else if (pushNotification.NotificationType == "Task" && pushNotification.Action != null)
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The loader is shown before the server and database work, and
                                // every path below, success or failure, hides it again.
                                Resolver.Resolve<UI.IDialogs>().ShowLoader("Loading..", "Tasks");
                            });

                            // Action holds JSON for TaskActionData. Malformed JSON throws here and
                            // lands in the catch below, which logs it and hides the loader shown
                            // above.
                            TaskActionData taskActionData = Newtonsoft.Json.JsonConvert.DeserializeObject<TaskActionData>(pushNotification.Action);

                            // Awaited before the local query below, so that query runs only after
                            // the server load finishes.
                            await LoadTasksFromServer("MyTasksPage");

                            // Looks up instances of the task ID from the push for the current app
                            // and logged-in user. When there are several matches, only the first
                            // is opened.
                            ObservableCollection<TaskDO> tasks = await this.db.LoadTaskInstances(this.AppID, this.loggedInUser.UserName, taskActionData.taskID);
                            if (tasks.Count > 0)
                            {
                                var task = tasks[0];

                                // This lambda is async void, so errors are logged here rather
                                // than in the outer catch. The loader is hidden in either case.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        await TaskPage_OnTaskSelected(task);                                    
                                        Resolver.Resolve<UI.IDialogs>().HideLoader();
                                    }
                                    catch (Exception ex)
                                    {
                                        Resolver.Resolve<UI.IDialogs>().HideLoader();
                                        this.log.log(Logger.LogLevel.ERROR, "Unable to open task" + pushNotification.Action, ex);
                                    }
                                    
                                });                                                                                                            
                            }
                            else
                            {
                                // No matching instance: the loader is hidden and the navigation
                                // stack is left unchanged.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Resolver.Resolve<UI.IDialogs>().HideLoader();
                                });
                            }

                            taskActionData = null;
                        }
                        catch (Exception e)
                        {
                            // Catches deserialization, server-load and database errors. The raw
                            // action JSON is appended to the log message.
                            this.log.log(Logger.LogLevel.ERROR, "Unable to open task" + pushNotification.Action, e);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Resolver.Resolve<UI.IDialogs>().HideLoader();
                            });
                        }
                    }
                    else
                    {
                        // Any other type, including "Task" with a null Action, opens the
                        // notifications page unless the caller's page is already on top. Unlike
                        // the first branch, nothing is reloaded when it is on top.
                        if (!navigation.NavigationStack.Last().Equals(page))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                NotificationsClickHandler(null, null);
                            });
                        }
                    }
                }
            });
        }
        #endregion

        /// <summary>
        /// This is async void, so exceptions are not seen by the caller. notificationClicked is set
        /// before the first await, so a second tap that arrives while this one is awaiting skips
        /// all the work.
        /// </summary>
        async public void NotificationSelectedHandler(AppNotificationInstanceDO notification, Page page)
        {
            if (!notificationClicked)
            {
                notificationClicked = true;
                // The read state is saved before any navigation, so it is stored even if opening
                // the notification fails later.
                notification.IsRead = true;
                await this.db.SaveAppNotificationInstance(notification, true);

                // Removal only runs when NewNotifications holds an item with the same
                // NotificationID.
                if (this.dataContext.NewNotifications.Any(n => n.NotificationID == notification.NotificationID))
                {
                    this.dataContext.NewNotifications.Remove(notification);
                }

                if (notification.IsPushNotification) // Only push notifications can be opened
                {
                    // The full push record, which carries NotificationType and Action, is loaded
                    // by app ID and NotificationID and is also marked read and saved.
                    PushNotificationDO pushNotification = await this.db.LoadPushNotification(this.appID, notification.NotificationID);
                    pushNotification.IsRead = true;
                    await this.db.SavePushNotificationInstance(pushNotification, true);
                    await HandlePushNotificationClick(pushNotification, page);
                    pushNotification = null;
                }
                else // It opens a pending submission and opens the form.
                {
                    await HandeLocalNotification(notification);
                }

                // Reloads the app's notification instances after handling, so the list picks up
                // the read flags saved above.
                await LoadAppNotificationInstances(this.appID, false);
            }
            // Reset after the work completes, so the next tap is handled.
            notificationClicked = false;
        }

        /// <summary>
        /// With no NotificationDO, DataType alone picks what to open. When a NotificationDO is
        /// present, its sync list and its action are both run.
        /// </summary>
        public async Task HandeLocalNotification(AppNotificationInstanceDO notification)
        {
            using (var trackTime = InsightsFacade.TrackTime("HandeLocalNotification",
                    new Dictionary<string, string>
                    {
                        {"Notification", notification.Title},
                        {"NotificationID", notification.NotificationID.ToString() ?? ""},
                        {"NotificationInstanceID", notification.ID ?? ""}
                    }))
            {
                if (notification.NotificationDO == null)
                {
                    // DataType 1 and 2 both open the pending submissions stored under the key held
                    // in Data, differing only in the true or false passed to ShowPendingPage. 3
                    // opens sync options, and any other value does nothing. For example, DataType
                    // 2 with a Data key present in PendingSubmissions shows that collection with
                    // false.
                    switch (notification.DataType)
                    {
                        case 1:
                            if (!string.IsNullOrEmpty(notification.Data))
                            {
                                AppEntityDO entity = new AppEntityDO { Name = "Miscellaneous", DisplayName = "Forms" };
                                // Data is the key into PendingSubmissions. The entity passed to
                                // the page is built here with the fixed names Miscellaneous and
                                // Forms.
                                ObservableCollection<PendingSubmissionDO> pendingSubmissions = this.dataContext.PendingSubmissions[notification.Data];
                                await ShowPendingPage(entity, pendingSubmissions, true);
                            }
                            break;
                        case 2:
                            if (!string.IsNullOrEmpty(notification.Data))
                            {
                                AppEntityDO entity = new AppEntityDO { Name = "Miscellaneous", DisplayName = "Forms" };
                                ObservableCollection<PendingSubmissionDO> pendingSubmissions = this.dataContext.PendingSubmissions[notification.Data];
                                await ShowPendingPage(entity, pendingSubmissions, false);
                            }
                            break;
                        case 3:
                            await SyncOptionsClickHandler(null);
                            break;
                    }
                }
                else
                {
                    // The sync and the action are independent. A NotificationDO that has both
                    // starts the sync first, without awaiting it, and then runs the action.
                    if (!string.IsNullOrEmpty(notification.NotificationDO.SyncingEntities))
                    {
                        SyncEntitiesByDisplayName(notification.NotificationDO.SyncingEntities);
                    }

                    if (notification.NotificationDO.Action != null)
                    {
                        // The stored action is wrapped in ActionArgs, the argument type
                        // HandleControlAction takes.
                        ActionArgs actionArgs = new ActionArgs();
                        actionArgs.Action = notification.NotificationDO.Action;
                        await HandleControlAction(actionArgs);
                    }
                }
            }
        }
    }
}
