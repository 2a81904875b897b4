#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Quariro.Expressions;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.Helper;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Notification;
using BraraTor.Security;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Pages;
using BraraTor.UI.Pages.Railway;
using BraraTor.UI.Views;
using Xamarin.Forms;
using EntityType = BraraTor.Data.DO.EntityType;
using NotificationType = BraraTor.UI.Pages.NotificationType;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Linq.Expressions;
using BraraTor.UI.Extensions;
using XLabs.Ioc;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
using BraraTor.Device;
using BraraTor.Helper.EventsCallbacks;
#endregion

namespace BraraTor.BL
{
	public partial class AppController
	{
		public async Task ShowPendingPage(AppEntityDO entityDO, ObservableCollection<PendingSubmissionDO> pendingSubmissionDOs, bool showSubmitted)
		{
			using (var trackHandle = InsightsFacade.TrackTime("ShowPendingPage", null, true))
			{
				var submissionQueuePage = new ManagePendingQueuePage(entityDO, pendingSubmissionDOs, uiTaskScheduler, this);
				// The page uses the signed-in user's token. loggedInUser must be set before this
				// page is shown.
				submissionQueuePage.loginToken = loggedInUser.Token;
				submissionQueuePage.GetPageDO += SubmissionQueuePage_GetPageDO;
				submissionQueuePage.GetPendingSubmissionDO += GetPendingSubmissionDOs;
				submissionQueuePage.metaData = metaData;
				// Each page action only logs and forwards to this controller, so the page needs no
				// access to saving or submitting.
				submissionQueuePage.OnSavePendingDO += (data) =>
				{
					log.trace("In On Save Pending DO");
					SavePendingDOLocally(data);
				};
				submissionQueuePage.OnSubmitPendingDO += (data) =>
				{
					log.trace("In On Submit Pending DO ");
					SaveAndSubmitPendingDO(data);
				};
				submissionQueuePage.OnEditPendingDO += (data, subEntityId, subentityType) =>
				{
					log.trace("In On Edit Pending DO");
					EditPendingDoAndSubmitOnline(data, subEntityId, subentityType);
				};
				submissionQueuePage.OnViewForm += (data) =>
				{
					log.trace("In On View Form");
					ViewFormOnline(data);
				};
				submissionQueuePage.OnCancelPendingDO += (data) =>
				{
					log.trace("In On Cancel Pending DO");
					CancelPendingDO(data);
				};
				//Load all downloaded submissions.
				if (showSubmitted)
					submissionQueuePage.SelectedPage = 1;
				await navigation.PushAsync(submissionQueuePage);
			}
		}

		public async Task LoadAppEntityDataFromServer(AppEntityDO entityDo)
		{
			if (entityDo != null)
			{
				// The entity itself is loaded first, and then each entity whose ParentEntityID
				// equals this entity's ID is reloaded, one after another.
				await LoadAppEntityDataFromServer(entityDo, null, null, false, true, false);
				List<AppEntityDO> listOfEntitiesThatHAsParentEntityAsCurrentEntity = metaData.AppEntities.Where(f => f.ParentEntityID == entityDo.ID).ToList();
				if (listOfEntitiesThatHAsParentEntityAsCurrentEntity != null && listOfEntitiesThatHAsParentEntityAsCurrentEntity.Count > 0)
				{
					foreach (var subOrChildEntityDo in listOfEntitiesThatHAsParentEntityAsCurrentEntity)
					{
						await ReloadEntity(subOrChildEntityDo);
					}
				}
			}
		}

		private async Task<bool> PerformLogAsync(MMPServiceClient.ConnectorSubmitDataSource connectorSubmitDataSource)
		{
			LoginUserInfo userInfo = null;
			System.Action<float, string> progressUpdate = ( progress, text) => log.info(text ?? "");
			System.Action<bool, LoginUserInfo> SuccessHandler = delegate
			{ };
			System.Action<Exception> FailHandler = ( t) => { };

			var client = new Transport.ServiceClientProxy(Globals.singleton.ServiceHost, log);
			client.requestCredential.ConnectorId = metaData.DataSourceId;

			async Task LoginTask()
			{
				userInfo = await client.LoginAsync(connectorSubmitDataSource);
			}

			// The login result is handled in this continuation. The method itself returns true
			// without awaiting it.
			client.Execute(LoginTask).ContinueWith(t =>
			{
				progressUpdate(0.2f, Strings.progress_launching);
				// A null userInfo counts as a failed login and goes to FailHandler with an
				// AuthenticationException.
				if (userInfo == null)
				{
					FailHandler(new AuthenticationException(Strings.authentication_error));
					return;
				}
				SuccessHandler(true, userInfo);
			});
			return true;
		}

		public async Task ReloadPageData(LoadingPage appLoad)
		{
			string errorMessage = null;

			await Task.Run(async () =>
			{
				try
				{
					using (InsightsFacade.TrackTime("LoadAppFromServer"))
					{
						if (Reachability.IsServerReachable())
						{
							try
							{
								var metaDataDO = await ReloadAppFromServer((progress, message) =>
								{
									appLoad.UpdateProgress(progress, message);
								});
								appLoad.UpdateProgress(1, "Application updated successfully");

								// metaData is replaced only after a successful reload, so a
								// failure keeps the previous metadata.
								metaData = metaDataDO;
							}
							catch (Exception e)
							{
								// The message is captured here and thrown again as
								// MetaDataDownloadFailureException. The outer catch then stores
								// that exception's message in errorMessage.
								errorMessage = e.Message;
							}
							if (!string.IsNullOrEmpty(errorMessage))//no connectivity here
								throw new MetaDataDownloadFailureException(errorMessage);
						}
						else
						{
							throw new NotConnectedException("Please connect to the internet in order to update application.");
						}
					}
				}
				catch (Exception e)
				{
					log.error("Error occured", e);
					errorMessage = e.Message;
				}
			}).ContinueWith(async t =>
			{
				try
				{
					if (!string.IsNullOrEmpty(errorMessage))
						appLoad.ShowRetry(Strings.network_error_detail, () => UpdateApp(appLoad));
					else
					{
						var page = await LaunchApp();
						this.SetMainPage(page);
						appLoad.UpdateProgress(1, Strings.progress_done);               //no more load activy from now on
					}
				}
				catch (Exception e)
				{
					log.error("Failed to set main page after app data loading", e);
				}
			});
		}

		public async Task LoadAppBusinessData(LoadingPage appLoad, bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
		{
			string errorMessage = null;

			// Runs off the calling thread, and every failure is turned into errorMessage for the
			// continuation to check instead of being thrown.
			await Task.Run(async () =>
			{
				try
				{
					appLoad.UpdateProgress(0.3f, Strings.progress_loading_data);
					float progress = 0.3f;
					await Task.Run(async () =>
					{
						// When the server is unreachable nothing is thrown, errorMessage stays
						// null and the app launches with the data it already holds.
						if (Reachability.IsServerReachable())
						{
							using (InsightsFacade.TrackTime("DownloadEntitiesDataIfNeeded"))
							{
								await LoadAppEntitiesFromServer(metaData, false, true, (progressUpdate, entity) =>
								{
									// Maps entity-download progress from 0..1 onto 0.3..0.8 of the
									// bar. For example, halfway through the entities gives 0.3 +
									// 0.5 * 0.5 = 0.55.
									progress = 0.3f + progressUpdate * 0.5f;
									appLoad.UpdateProgress(progress, string.Format(Strings.progress_loading_data_for, entity));
								}).ConfigureAwait(false);
							}

							using (InsightsFacade.TrackTime("DownloadTasks"))
							{
								// A failed task download is only logged and loading goes on. A
								// failed notification download instead reaches the outer catch and
								// leads to the retry prompt.
								try
								{
									// Tasks and notifications both report the last entity value
									// plus 0.1, so the bar stops at about 0.9 before the final 1.
									appLoad.UpdateProgress(progress + 0.1f, Strings.progress_loading_tasks);
									await LoadTasksFromServer("MyTasksPage").ConfigureAwait(false);
								}
								catch (Exception ep)
								{
									log.error("Error occured while downloading tasks", ep);
								}
							}

							using (InsightsFacade.TrackTime("DownloadNotificationsData"))
							{
								appLoad.UpdateProgress(progress + 0.1f, Strings.progress_loading_notifications);
								await GetPushNotificationsFromServer().ConfigureAwait(false);
							}
						}
					});
				}
				catch (Exception e)
				{
					log.error("Error occured", e);
					errorMessage = e.Message;
				}
			}).ContinueWith(async t =>
			{
				try
				{
					if (!string.IsNullOrEmpty(errorMessage))//no connectivity here
						appLoad.ShowRetry(Strings.network_error_detail, () => LoadAppBusinessData(appLoad, allowReLogin, forceShowCategory, -1));
					else
					{
						if (navigationPageID != -1)
						{
							await PrepareAndShowPage(navigationPageID, null, null, false, false, false);
						}
						else
						{
							var page = await LaunchApp(allowReLogin, false, forceShowCategory, -1);
							this.SetMainPage(page);
						}
						appLoad.UpdateProgress(1, Strings.progress_done);               //no more load activy from now on
					}
				}
				catch (Exception e)
				{
					log.error("Failed to set main page after app data loading", e);
				}
			});
		}
	}
}
