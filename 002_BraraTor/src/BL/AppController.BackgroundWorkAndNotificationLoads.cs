/*
 * Handles the app's notifications: it triggers pending ones, merges notifications stored locally
 * and push notifications into the shared data context, and shows each unread one that has not yet
 * been raised. BackgroundInternetWork runs this in order: trigger, then
 * LoadAppNotificationInstances, then raise through the INotification service.
 * GetPushNotificationQueue and GetPushNotificationTriggered fetch push notifications from the
 * service client and save them. Each also moves LocalConfig's NotificationFetchTimestamp forward
 * to the newest ModifiedOn it has seen.
 */
using Miracle;
using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Logging;
using BraraTor.Platform;
using BraraTor.Transport;
using BraraTor.UI.Controls;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;


namespace BraraTor.BL
{
    public partial class AppController
    {
		/// <summary>
		/// Triggering and loading each have their own try block, so a failure while triggering is
		/// logged and loading still runs.
		/// </summary>
		async Task BackgroundInternetWork()
		{
			try
			{
				// Trigger notifications
				try
				{
					await TriggerAppNotificationsIfAny(metaData.AppID);

				}
				catch (Exception ex)
				{
					log.warn("Error occured while triggering notifications", ex);
				}

				// Load app notifications from db
				try
				{
					await this.LoadAppNotificationInstances(this.metaData.AppID, true);

					// Raise notifications if applicable
					var ns = Resolver.Resolve<INotification>();

					foreach (var n in this.dataContext.Notifications)
					{
						// Read notifications are never raised, even when IsRaised is still false.
						if (n.IsRead)
							continue;

						// If no INotification is registered, nothing is raised and every IsRaised
						// flag stays unchanged.
						if (ns != null && n.IsRaised == false)
						{
							using (var ta = InsightsFacade.TrackTime("RaiseNotification", new Dictionary<string, string> {
																						{ "NotificationID", n.NotificationID.ToString() },
																						{ "ID", n.ID }, { "LoginID", loggedInUser == null ? null :loggedInUser.LoginID },
																						{ "Title", n.Title }, { "Message", n.Description }, { "Data", n.Data }, { "DataType", n.DataType.ToString() } }, true))
							{
								// The flag is set and saved only when RaiseNotification returns
								// true, so a failed raise is tried again on the next run.
								if (ns.RaiseNotification(n.ID, n.Title, n.Message, n.Data, n.DataType.ToString(), this.dataContext.NewNotifications.Count))
								{
									n.IsRaised = true;
									await this.db.SaveAppNotificationInstance(n, true).ConfigureAwait(false);
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					log.warn("Error occured while loading notification instances", ex);
				}
			}
			catch (Exception ex)
			{
				log.warn("Error occured while processing notifications", ex);
			}
		}

		public async Task<ObservableCollection<AppNotificationDataDO>> LoadNotificationsFromDB(int appID)
		{
			ObservableCollection<AppNotificationDataDO> data = null;

			using (InsightsFacade.TrackTime("LoadNotificationsFromDB", null, true))
			{
				data = await this.db.LoadAppNotification(appID);
			}
			return data;
		}

		public async Task LoadAppNotificationInstances(int appID, bool filterExpired)
		{
			using (InsightsFacade.TrackTime("LoadAppNotificationInstances", null, true))
			{
				var loginID = loggedInUser == null ? null : loggedInUser.LoginID;
				var notifications = await this.db.LoadAppNotificationInstances(loginID, appID, -1);
				foreach (var instance in notifications)
				{
					// Notifications are matched by ID, so repeated runs do not add the same
					// instance to the shared collection twice.
					if (!this.dataContext.Notifications.Any(n => n.ID == instance.ID))
						this.dataContext.Notifications.Add(instance);
				}

				var pnInstances = await this.db.LoadAppPushNotificationInstances(appID, -1);
				if (pnInstances != null)
                {
					foreach (var item in pnInstances)
					{
						// Push IDs are compared as strings because merged instances store
						// item.ID.ToString() as their ID.
						if (this.dataContext.Notifications.Any(n => n.ID == item.ID.ToString()))
							continue;

						// Merged push instances start with IsRaised set, so BackgroundInternetWork
						// never raises them again. A null NotificationID becomes 0.
						var ins = new AppNotificationInstanceDO
						{
							AppID = item.AppID.Value,
							Data = item.Data,
							Description = item.Message,
							Message = item.Message,
							IsRaised = true,
							Title = item.Title,
							IsPushNotification = true,
							ID = item.ID.ToString(),
							IsRead = item.IsRead,
							NotificationID = item.NotificationID == null ? 0 : item.NotificationID.Value
						};

						this.dataContext.Notifications.Add(ins);

						await this.db.SaveAppNotificationInstance(ins, true);
					}
				}

				// Only instances from the first query feed NewNotifications. Merged push instances
				// are not added here.
				foreach (var instance in notifications)
				{
					if (!instance.IsRead && !this.dataContext.NewNotifications.Contains(instance))
					{
						this.dataContext.NewNotifications.Add(instance);
					}
				}

				this.dataContext.HasNewNotifications = this.dataContext.NewNotifications.Count > 0;
			}
		}

		public async Task GetPushNotificationQueue(int appID)
        {
			try
			{
				var deviceId = Resolver.Resolve<IDeviceInfo>().DeviceId;
				var list = await ServiceClientFactory.getClient(null).FetchPushNotificationDetails(appID, deviceId);

				if (list != null)
				{
					foreach (var item in list)
					{
						var push = new PushNotificationDO(item);

						// The timestamp keeps the largest ModifiedOn, whatever the order. Items at
						// 11:00 and then 10:00 leave 11:00.
						if (push.ModifiedOn > LocalConfig.Current.NotificationFetchTimestamp)
						{ LocalConfig.Current.NotificationFetchTimestamp = push.ModifiedOn; }

						await db.SavePushNotification(push);
					}
				}
			}
			catch (Exception ex)
			{
				// A failure partway through keeps the items already saved, and any timestamp
				// already advanced, and logs only the message.
				log.debug(ex.Message);
			}
		}

        public async Task<PushNotificationDO> GetPushNotificationTriggered(PushDataDO data)
		{
			try
            {
				var client = await ServiceClientFactory.getClient(null).FetchPushNotificationWithID(data.InstanceID);

				var push = new PushNotificationDO(client);
				if (push.ModifiedOn > LocalConfig.Current.NotificationFetchTimestamp)
				{ LocalConfig.Current.NotificationFetchTimestamp = push.ModifiedOn; }
				await db.SavePushNotification(push);

				return push;
			}
			catch (Exception ex)
			{
				log.debug(ex.Message);
			}

			// Reached only after an exception, so callers get null when the fetch or the save
			// fails.
			return null;
		}

		public async Task OpenPendingSubmission(PendingSubmissionDO submissionDO)
		{
			await PrepareAndShowPage(submissionDO.PageID, null, submissionDO, false, false, false);
		}
	}
}
