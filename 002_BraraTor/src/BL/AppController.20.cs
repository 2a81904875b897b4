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

        private async Task ReloadEntity(AppEntityDO entityDo)
        {
            // Clears the entity's rows and reloads them from the server with a 5000 timeout. For
            // anonymous or logged-out users, nothing happens. Rows are rebuilt off the UI thread.
            // The cache is cleared for this entity afterwards.
            if (LoggedInUser != null && LoggedInUser.IsLoggedIn == true)
            {
                var client = GetServiceClient(5000);
                AppEntityDataDO[] fetchData = client.GetEntityData(loggedInUser.Username, loggedInUser.Password, entityDo.ID, "", -1);
                entityDo.Data.Clear();

                if (fetchData != null)
                {
                    await Task.Factory.StartNew(() =>
                    {
                        foreach (AppEntityDataDO data in fetchData)
                        {
                            data.RebuildData(loggedInUser, entityDo, data.Data);
                            entityDo.Data.Add(data);
                        }
                    });
                }
                dataContext.BlowCache(entityDo.ID);
            }
        }

        private PageDO SubmissionQueuePage_GetPageDO(int pageID)
        {
            return metaData.FindPage(pageID);
        }

        public Page UpdateApp()
        {
            using (InsightsFacade.TrackTime("UpdateApp"))
            {
                return UpdateApp(null);
            }
        }

        public Page UpdateApp(LoadingPage appLoad)
        {
            if (appLoad == null)
            {
                appLoad = PageFactory.GetAppLoadingPage();
            }

            appLoad.UpdateProgress(0.1f, Strings.update_init);
            string errorMessage = "";

            // The update runs in the background while the loading page is returned at once. A new
            // package replaces the metadata, the save and delete buffers, and the data context,
            // and then reloads business data.
            Task.Run(async () =>
            {
                IrisClient client = GetServiceClient(15000);
                AppPackageDO appPackage = null;

                try
                {
                    appPackage = await client.UpdateAppAsync(metaData.AppID, metaData.version,
                        (progress, message) =>
                        {
                            if (!Double.IsNaN(progress))
                                appLoad.UpdateProgress((float)progress, message);
                            else
                                appLoad.UpdateMessage(message);
                        });
                }
                catch (Exception ex)
                {
                    throw new AppUpdateException(Strings.update_error, ex);
                }
                return appPackage;
            })
                .ContinueWith<Task>((task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {
                            // Two levels are unwrapped: the aggregate, then the AppUpdateException
                            // wrapper. The message stays empty unless the inner exception is a
                            // server fault.
                            Exception exp = task.Exception.InnerException.InnerException;
                            if (exp!=null && exp is ServerFaultException)
                            {
                                errorMessage = (exp as ServerFaultException).FullMessage;
                            }
                            appLoad.NotifyError(new AppUpdateException(errorMessage, task.Exception.InnerException));
                        }
                        else
                        {
                            if (task.Result != null)//update was completed
                            {
                                metaData = DataSerializer.Load<AppMetaDataDO>(task.Result.data);
                                saveEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                deleteEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                dataContext = new DataContext(metaData);
                                LoadAppBusinessData(appLoad);
                            }
                            else
                            {
                                appLoad.UpdateProgress(1, Localization.Strings.update_finished);
                                appLoad.NotifyError(new AppUpdateException(Localization.Strings.update_not_available, new Exception()));
                            }
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        throw new AppUpdateException(Strings.update_error, ex);
                    }
                }, uiTaskScheduler);

            return appLoad;

        }

        public Task<AppMetaDataDO> ReloadAppFromServer(Action<float, string> progressUpdate)
        {
            var tcs = new TaskCompletionSource<AppMetaDataDO>();

            // The current metadata is backed up once and cleared while the reload runs. It is
            // restored on failure. On success it is replaced with the metadata from the user info,
            // which throws if info is null.
            if (bkpMeta == null)
            {
                bkpMeta = metaData;
                metaData = null;
            }

            UpdateLogin(progressUpdate, (exception) =>
            {
                metaData = bkpMeta;
                bkpMeta = null;
                tcs.SetException(exception);
            }, (success, info) =>
            {
                bkpMeta = null;
                metaData = info.metaData;

                tcs.SetResult(metaData);
            });

            return tcs.Task;
        }

        private async Task<ObservableCollection<PendingSubmissionDO>> GetPendingSubmissionDOs(AppEntityDO entity)
        {

            if (entity.InteractionType == null)
                entity.InteractionType = "";

            var result = new ObservableCollection<PendingSubmissionDO>();

            if (entity.InteractionType.Contains("CREATE"))
            {
                var pendingSubmissions = await filedb.LoadPendingSubmissions(metaData.App.ID, entity.ID, metaData.UserID);
                foreach (var pendingSubmission in pendingSubmissions)
                    result.Add(pendingSubmission);

                if (result.Count == 0)
                {
                    result.Add(new PendingSubmissionDO()
                    {
                        AppId = this.metaData.App.ID,
                        EntityID = entity.ID,
                        SubmissionID = 0,
                        PageID = (int)entity.CreatePageID,
                        Title = "Create New " + entity.Name
                    });
                }
            }
            else
            {
                var entityRecords = await filedb.LoadEntityDatas(metaData.App.ID, entity.ID, metaData.Settings.userID);

                foreach (var entityRecord in entityRecords)
                {
                    try
                    {
                        if (entityRecord.PageID == null)
                            continue;

                        var jsonPropValues = JsonDependencyService.Deserialize<Dictionary<string, object>>(entityRecord.JsonPropValues);
                        var pageID = entityRecord.PageID != null ? (int)entityRecord.PageID : -1;

                        if (entity.LastAccessedPages.ContainsKey(metaData.Settings.userID))
                        {
                            try
                            {
                                pageID = Int32.Parse(entity.LastAccessedPages[metaData.Settings.userID]);
                            }
                            catch
                            {

                            }
                        }


                        if (!jsonPropValues.ContainsKey(entity.KeyProp.Name))
                            continue;

                        result.Add(new PendingSubmissionDO()
                        {
                            SubmissionID = entityRecord.ServerID,
                            PageID = pageID,
                            Title = $"Edit {entity.RecordName} - {jsonPropValues[entity.KeyProp.Name]}",
                            AppId = this.metaData.App.ID,
                            EntityID = entity.ID
                        });
                    }
                    catch (Exception ex)
                    {
                        this.log.error(ex);
                    }
                }
            }

            return result;
        }

        private async Task LoadAppEntitiesFromServer(AppMetaDataDO metaData, bool setEntitiesDownloadFlag, bool isPostLoginSync, Action<float, string> progressUpdate, AppMetaDataDO oldMetaData = null)
        {
            #region Application Entities
            if (metaData != null && metaData.AppEntities != null && metaData.AppEntities.Count > 0)
            {
                DirectoryInfo dirInfo = FileService.GetDataFolder();

                var entities = metaData.AppEntities.ToList();

                if (dirInfo != null && entities.Count > 0)
                {
                    log.info(string.Format("Found {0} entities", entities.Count));

                    float i = 0.0f;
                    float step = 100.0f / entities.Count;

                    var customerInfo = (this.App.SecondCustomerInfo != null) ? this.App.SecondCustomerInfo : this.App.LoggedCustomerInfo;
                    var offlineSettings = this.App.AppSettingsDO.OfflineSettings;
                    bool offlineValue = true;
                    if (customerInfo != null && !customerInfo.IsAdmin && !customerInfo.IsLogin && offlineSettings != null && offlineSettings.UnAuthenticatedUsers != null)
                    {
                        offlineValue = offlineSettings.Offline;
                        log.info(string.Format("The current unauthenticated user mode is {0}", offlineValue.ToString()));
                    }

                    foreach (var entity in entities)
                    {
                        log.info(string.Format("Processing entity {0}", entity.Name));

                        if (entity.RequiresLogin == false && offlineValue)
                        {
                            if (this.loggedInUser != null && this.loggedInUser.Variables != null && this.loggedInUser.Variables.ContainsKey("SyncTimes"))
                            {
                                entity.LastSyncTime = GetLastSyncTime(entity);
                            }
                            else
                            {
                                entity.LastSyncTime = DateTime.MinValue;
                            }
                            continue;
                        }


                        if (!isPostLoginSync)
                        {
                            progressUpdate(i, "");
                        }

                        log.info(string.Format("Initiating data entity {0} download from server", entity.Name));

                        #region Entity is to Downloaded
                        if (entity.RequiresLogin == false)
                        {
                            var status = await LoadAppEntityDataFromServer(entity, isPostLoginSync, progressUpdate);
                            log.info(string.Format("Initiating entity {0} data download from server, Failure", entity.Name));

                            if (status == null || !status.IsSuccessful)
                            {
                                log.info(string.Format("Completed data entity {0} download from server, Failed. Reason: {1}", entity.Name, status != null ? status.FailureReason : "reason unknown"));
                            }
                            else
                            {
                                // Only save the download time if the entity's data has been saved properly.
                                DateTime? previousDate = null;
                                if (oldMetaData != null)
                                {
                                    var oldEntity = oldMetaData.AppEntities.FirstOrDefault(ent => ent.EntityID == entity.ID);
                                    if (oldEntity != null)
                                    {
                                        if (oldEntity.LastSyncTime != null)
                                        {
                                            previousDate = oldEntity.LastSyncTime;
                                            log.info(string.Format("LastSyncTime from older metadata to be used is {0}: {1}", entity.Name, previousDate.ToString()));
                                        }
                                    }
                                }

                                if (previousDate == null)
                                {
                                    if (status.StartTime != null)
                                    {
                                        previousDate = status.StartTime;
                                        log.info("Previous update time from server to be used is " + previousDate.ToString());
                                    }
                                    else
                                    {
                                        previousDate = DateTime.Now;
                                        log.info("Previous update time could not be retrieved from server. Using the current time of " + previousDate.ToString());
                                    }
                                }
                                metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].LastSyncTime = (DateTime)previousDate;

                                if (setEntitiesDownloadFlag)
                                {
                                    metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].Download = true;
                                }

                                log.info(string.Format("Initiating entity {0} data download from server, Success", entity.Name));
                            }
                        }
                        #endregion

                        #region Entity is to Uploaded
                        if (isPostLoginSync)
                        {
                            if (entity.RequiresLogin)
                            {
                                var status = await LoadAppEntityDataFromServer(entity, isPostLoginSync, progressUpdate);

                                if (status == null || !status.IsSuccessful)
                                {
                                    log.info(string.Format("Completed data entity {0} download & upload from server, Failed. Reason: {1}", entity.Name, status != null ? status.FailureReason : "reason unknown"));
                                }
                                else
                                {
                                    // Only save the download time if the entity's data has been saved properly.
                                    DateTime? previousDate = null;
                                    if (oldMetaData != null)
                                    {
                                        var oldEntity = oldMetaData.AppEntities.FirstOrDefault(ent => ent.EntityID == entity.ID);
                                        if (oldEntity != null)
                                        {
                                            if (oldEntity.LastSyncTime != null)
                                            {
                                                previousDate = oldEntity.LastSyncTime;
                                                log.info(string.Format("LastSyncTime from older metadata to be used is {0}: {1}", entity.Name, previousDate.ToString()));
                                            }
                                        }
                                    }

                                    if (previousDate == null)
                                    {
                                        if (status.StartTime != null)
                                        {
                                            previousDate = status.StartTime;
                                            log.info("Previous update time from server to be used is " + previousDate.ToString());
                                        }
                                        else
                                        {
                                            previousDate = DateTime.Now;
                                            log.info("Previous update time could not be retrieved from server. Using the current time of " + previousDate.ToString());
                                        }
                                    }
                                    metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].LastSyncTime = (DateTime)previousDate;

                                    if (setEntitiesDownloadFlag)
                                    {
                                        metaData.AppEntities[metaData.AppEntities.IndexOf(entity)].Download = true;
                                    }

                                    if (loginUserReady)
                                    {
                                        entity.LastSyncTime = DateTime.MinValue;
                                    }

                                    log.info(string.Format("Initiating entity {0} data download from server, Success", entity.Name));
                                }
                            }
                        }
                        #endregion

                        i += step;
                    }
                }
            }
            #endregion
        }
	}
}
