/*
 * Opens the pending-submission queue page and loads app business data from the server.
 * ShowPendingPage builds the queue page, gives it the login token and metadata, and routes its
 * save, submit, edit, view and cancel events back to controller methods before pushing it.
 * LoadAppBusinessData downloads entities, tasks and notifications off the calling thread while
 * reporting progress to the loading page, then either offers a retry or shows the next page. The
 * single-argument LoadAppEntityDataFromServer loads one entity and then each entity whose parent
 * ID is that entity's ID.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.Localization;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Security;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Pages;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Linq.Expressions;
using XLabs.Ioc;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator;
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
				submissionQueuePage.loginToken = loggedInUser.Token;
				submissionQueuePage.GetPageDO += SubmissionQueuePage_GetPageDO;
				submissionQueuePage.GetPendingSubmissionDO += syncPage_OnShowPendingSubmissions;
				submissionQueuePage.metaData = metaData;
				// The save, submit and cancel handlers receive the same pendingSubmissionDOs
				// collection the page was built with.
				submissionQueuePage.OnSavePendingDO += (data) =>
				{
					log.trace("In On Save Pending DO");
					SaveSubmissionDraft(data);
				};
				submissionQueuePage.OnSubmitPendingDO += (data) =>
				{
					log.trace("In On Submit Pending DO ");
					OnSubmitPendingSubmission(pendingSubmissionDOs, data);
				};
				submissionQueuePage.OnEditPendingDO += (data, subEntityId, subentityType) =>
				{
					log.trace("In On Edit Pending DO");
					OnEditPendingSubmission(data, false);
				};
				submissionQueuePage.OnViewForm += (data) =>
				{
					log.trace("In On View Form");
					OnViewPendingSubmission(data);
				};
				// Cancelling does not discard the item; it goes through the draft submission path
				// with the shared collection.
				submissionQueuePage.OnCancelPendingDO += (data) =>
				{
					log.trace("In On Cancel Pending DO");
					OnSubmitPendingSubmissionAsDraft(pendingSubmissionDOs, data);
				};
				//Load all downloaded submissions.
				if (showSubmitted)
					submissionQueuePage.SelectedPage = 1;
				// The push happens inside the timing block, so the tracked time includes
				// navigation.
				await navigation.PushAsync(submissionQueuePage);
			}
		}

		public async Task LoadAppEntityDataFromServer(AppEntityDO entityDo)
		{
			if (entityDo != null)
			{
				await LoadAppEntityDataFromServer(entityDo, null, null, false, true, false);
				// Only direct children are loaded here, one level deep; each child call passes
				// true as the fourth argument, unlike the parent's call.
				List<AppEntityDO> listOfEntitiesThatHAsParentEntityAsCurrentEntity = metaData.AppEntities.Where(f => f.ParentEntityID == entityDo.ID).ToList();
				if (listOfEntitiesThatHAsParentEntityAsCurrentEntity != null && listOfEntitiesThatHAsParentEntityAsCurrentEntity.Count > 0)
				{
					foreach (var subOrChildEntityDo in listOfEntitiesThatHAsParentEntityAsCurrentEntity)
					{
						await LoadAppEntityDataFromServer(subOrChildEntityDo, null, null, true);
					}
				}
			}
		}

		public async Task LoadAppBusinessData(LoadingPage appLoad, bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
		{
			string errorMessage = null;

			await Task.Run(async () =>
			{
				try
				{
					appLoad.UpdateProgress(0.3f, Strings.progress_loading_data);
					float progress = 0.3f;
					// If the server is unreachable nothing is downloaded and errorMessage stays
					// null, so the continuation goes on to launch the app.
					await Task.Run(async () =>
					{
						if (Reachability.IsServerReachable())
						{
							using (InsightsFacade.TrackTime("DownloadEntitiesDataIfNeeded"))
							{
								await DownloadEntities(null, metaData, (progressUpdate, entity) =>
								{
									// Entity progress from 0 to 1 maps onto 0.3 to 0.8; halfway,
									// 0.5 gives 0.3 + 0.25 = 0.55.
									progress = 0.3f + progressUpdate * 0.5f;
									appLoad.UpdateProgress(progress, string.Format(Strings.progress_loading_data_for, entity));
								}, true, false).ConfigureAwait(false);
							}

							using (InsightsFacade.TrackTime("DownloadTasks"))
							{
								// A task download failure is logged and swallowed so notifications
								// still load; a notification failure reaches the outer catch and
								// triggers the retry prompt.
								try
								{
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
					// The retry passes -1 as the page ID, so a retried load always ends in
					// LaunchApp.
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
						// Progress reaches 1 only after the next page has been shown or set as
						// main page.
						appLoad.UpdateProgress(1, Strings.progress_done);               //no more load activy from now on
					}
				}
				catch (Exception e)
				{
					// Failures while showing the next page are only logged; no retry is offered.
					log.error("Failed to set main page after app data loading", e);
				}
			});
		}

        /// <summary>
        /// Lets the queue page resolve page IDs through the controller's metadata.
        /// </summary>
        private PageDO SubmissionQueuePage_GetPageDO(int pageID)
        {
            return metaData.FindPage(pageID);
        }

        public Page UpdateApp()
        {
            // The timing covers the synchronous LoadAppFromServer call, whose page becomes the
            // result.
            using (InsightsFacade.TrackTime("UpdateApp"))
            {
                return LoadAppFromServer(true);
            }
        }

	}
}
