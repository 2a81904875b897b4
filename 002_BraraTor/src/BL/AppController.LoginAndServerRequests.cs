using System;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using XLabs.Ioc;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using BraraTor.UI.Base;
using BraraTor.Data.DO;
using BraraTor.Data.Repositories;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Miracle.Expressions;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Triggers;
using XLabs.Platform.Services;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Plugin.Connectivity;
using BraraTor.UI.Utils.Validation;
using Miracle.Log;
using BraraTor.BL.Utils;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using BraraTor.Exceptions;
using Miracle.Extensions;
using BraraTor.UI.Pages.Settings;
using Plugin.Media;
using XLabs.Ioc;
using BraraTor.Data.Bindings;
using Microsoft.AppCenter.Crashes;
using TChart.Controls;
using BraraTor.BL.Triggers;

namespace BraraTor.BL
{
	public partial class AppController
	{
        public async Task SetLoggedInUser(WebViewCredentialsDO cred)
        {
            LoginUserDO loginUserDO = await db.LoadExistingUser(appID, cred.UserID);
            loggedInUser = loginUserDO;
            // The user is marked logged in and retained before saving, so the stored record
            // reflects the session.
            loginUserDO.IsLoggedIn = true;
            loginUserDO.IsRetained = true;
            await db.SaveUser(loginUserDO);
            // Page updates run on the main thread. Each tab child is cast to AppChildPage, so any
            // other child type throws here.
            Device.BeginInvokeOnMainThread( ()=>
            {
                for (int i = 0; i < AppTabPage.ChildCount; i++)
                {
                    AppChildPage appPage = (AppChildPage)AppTabPage.GetChildAt(i);
                    WebFormView webView = (WebFormView)appPage.GetParent();
                    if (webView !=null)
                    {
                        if (webView.HasDynamicContent)
                            webView.DoDynamicUpdate();
                    }
                }
            });
            // The analytics identity combines app and login, for example appID 7 and LoginID "abc"
            // give "7_abc".
            if (IsLoggedIn(false))
                InsightsFacade.Identify($"{appID}_{loggedInUser.LoginID}", loggedInUser.ToXamarinDictionary());
        }

        public async Task LoginFromConnector(ConnectorSubmitDataSource connectorSubmitDataSource, LoginUserInfo loginInfo)
        {
            string connectorSubmitData = SerializeLoginDetails(connectorSubmitDataSource);
            string tok = loginInfo.loginToken;
            // A faulted login is rethrown only after its details are serialized, and before any
            // user record is loaded or saved.
            if (loginInfo.IsFaulted)
                throw loginInfo.Exception;
            var loginUserDO = await db.LoadExistingUser(appID, loginInfo.userInfo.loginId);
            // An existing user record is reused and re-initialized, so logging in again updates
            // the stored user instead of adding a second one.
            if (loginUserDO == null)
                loginUserDO = new LoginUserDO(appID, loginInfo.userInfo, connectorSubmitData, tok);
            else
                loginUserDO.Initialize(loginInfo.userInfo, connectorSubmitData, tok);

            // The user is set in memory before it is saved and before the context is updated on
            // the main thread.
            loggedInUser = loginUserDO;

            await db.SaveUser(loginUserDO);
            Device.BeginInvokeOnMainThread(() => dataContext.SetLogin(loginUserDO));

            // The session is identified for analytics only when the user counts as logged in,
            // under the app ID and login ID joined by an underscore.
            if (IsLoggedIn(false))
                InsightsFacade.Identify(appID + "_" + loggedInUser.LoginID, loggedInUser.ToXamarinDictionary());
        }

        public async Task LoginFromConnectorWithCredentials(WebViewCredentialsDO cred)
        {
            var loginUserDO = await db.LoadExistingUser(appID, cred.Username);
            if (loginUserDO == null)
            {
                loginUserDO = new LoginUserDO(appID, cred);
            }
            else
            {
                // For a returning user only the last download attempt time is refreshed; the
                // credentials are used only when a new record is created.
                loginUserDO.LastDownloadAttempt = DateTime.Now;
            }
            loggedInUser = loginUserDO;
            await db.SaveUser(loggedInUser);
            // This version waits for the context update on the main thread, unlike the connector
            // login, which only queues it.
            await Device.InvokeOnMainThreadAsync(() => dataContext.SetLogin(loginUserDO));

            if (IsLoggedIn(false))
            {
                InsightsFacade.Identify(appID + "_" + loggedInUser.LoginID, loggedInUser.ToXamarinDictionary());
            }

        }

        private async Task<bool> VerifyUnfinishedWork()
        {
            return await Task.Run(async () =>
            {
                bool retVal = false;

                // With nothing pending, no confirmation is shown and the result is false.
                if (dataContext.HasPendingSubmissions)
                {
                    TaskResultCompletionSource<bool> tr = new TaskResultCompletionSource<bool>();

                    Device.BeginInvokeOnMainThread(() =>
                   {
                       if (Xamarin.Forms.Application.Current.MainPage != null)
                           Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new LogoutConfirmation());

                       // Any earlier subscription is dropped first so only one handler sets the
                       // result; a second SetResult on the same source would fail.
                       MessagingCenter.Unsubscribe<LogoutConfirmation, bool>(this, "LogoutSelected");
                       MessagingCenter.Subscribe<LogoutConfirmation, bool>(this, "LogoutSelected", (sender, val) =>
                       {
                           if (Xamarin.Forms.Application.Current.MainPage != null)
                               Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                           // The handler unsubscribes itself so later messages cannot complete the
                           // same result twice.
                           MessagingCenter.Unsubscribe<LogoutConfirmation, bool>(this, "LogoutSelected");
                           tr.SetResult(val);
                       });
                   });

                    // The background task waits here until the confirmation page sends its result;
                    // it never finishes if no "LogoutSelected" message arrives.
                    retVal = await tr.Task;
                }
                return retVal;
            });
        }

		private void SetTestPage()
		{
			var topStackLayout = new MiracleStackLayout();

			topStackLayout.Children.Add(new MiracleLabel { Text = "Testing 123", TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start });
			topStackLayout.Children.Add(new MiracleRepeater
			{
				ItemsSource = new List<Dictionary<string, string>>
				{
					new Dictionary<string, string>
					{
						{ "test1", "Test Value1" },
						{ "test2", "Test Value5" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value2" },
						{ "test2", "Test Value6" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value3" },
						{ "test2", "Test Value7" }
					},
					new Dictionary<string, string>
					{
						{ "test1", "Test Value4" },
						{ "test2", "Test Value8" }
					},
				},
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			});

			topStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			topStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			topStackLayout.Orientation = StackOrientation.Vertical;

			var page = new MiracleContentPage();
			page.Content = topStackLayout;
			page.BackgroundColor = Color.White;

			SetMainPage(page);
		}


		/// <summary>
		/// Runs the whole submission on a worker thread; every UI call inside goes back through
		/// BeginInvokeOnMainThread. The loader starts with -1 and then switches to a progress value
		/// once attachments upload.
		/// </summary>
		async Task SubmitTaskAsy(PendingSubmissionDO submissionDO)
		{
			var dialogs = Resolver.Resolve<IDialogs>();
			Device.BeginInvokeOnMainThread(() =>
			{
				dialogs.ShowLoader("Submitting", string.Format("{0}", ""), -1);
			});

			try
			{
			await Task.Run(async () =>
			{

				var taskDAO = Resolver.Resolve<ITaskDAO>();
				var attachmentDAO = Resolver.Resolve<IAttachmentDAO>();
				var ds = Resolver.Resolve<IDataService>();

				var taskDO = submissionDO.GetTaskDO();
				var attachmentDOs = taskDAO.GetAttachmentDOs(submissionDO.Id);

				// Every status is marked unsynced before posting, so the server gets the whole
				// status list with this submission.
				foreach (var taskStatus in taskDO.TaskStatuses)
				{
					taskStatus.Synced = false;
				}

				// Only attachments not yet synced are uploaded. The same filtered list is later
				// used to remove local copies.
				attachmentDOs = attachmentDOs.Where(x => !x.SyncStatus).ToList();

				var attachments = new List<AttachmentDO>();
				// The lambdas never await, so each one finishes as Select enumerates it and loads
				// run one after another. WaitAll adds no parallelism.
				var getAttachmentDOsTasks = attachmentDOs.Select(async attachmentDO =>
				{
					var loadedAttachment = attachmentDAO.GetAttachmentDO(attachmentDO.Id);
					attachments.Add(loadedAttachment);
				});

				Task.WaitAll(getAttachmentDOsTasks.ToArray());


				int num = 1;
				int attachmentsCount = attachments.Count;

				if(attachments.Count > 0)
				{
					foreach (var attachment in attachments)
					{
						// The closure reads num when the main thread runs it, after num++ may
						// already have happened, so the label can run ahead of the upload in
						// progress.
						Device.BeginInvokeOnMainThread(() =>
						{
							// Progress is num divided by count, shown before that upload. Example:
							// 4 attachments show 0.25, 0.5, 0.75, 1.0.
							float progress = (float)1 / (float)attachmentsCount * (float)num;
							dialogs.ShowLoader("Submitting ", string.Format("{0} / {1}", num, attachmentsCount), progress);
						});
						// Attachments go up one at a time, in order, before the task itself, so
						// the server can have them when the task is posted.
						await ds.AddAttachmentAsync(attachment);
						num++;
					}
				}

				var ret = await ds.PostTaskAsync(taskDO);

				Task.WaitAll();

				// Local attachments are removed only when the task is accepted, so a draft keeps
				// them.
				if (ret.Successful)
				foreach (var attachmentDO in attachmentDOs)
				{
					await attachmentDAO.RemoveAttachment(attachmentDO.Id);
				}

				// A rejected submission is kept as a draft, and the pending filter skips drafts,
				// so it is not retried automatically.
				if (ret.Successful)
				{
					await taskDAO.DeleteAsync(submissionDO);
				}
				else
				{
					submissionDO.Draft = true;
					await taskDAO.SaveAsync(submissionDO);
				}

				Device.BeginInvokeOnMainThread(async () =>
				{
					dialogs.HideLoader();
					await ShowTasksPageAsync(true);
					return;
				});
			});
			}
			catch
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					dialogs.HideLoader();
				});
				throw;
			}
		}

		private async  Task CheckBackgroundServiceAsync(PendingSubmissionDO obj)
		{
			// The list is sorted newest first, and the loop below starts at the last index, so the
			// oldest submission is sent first.
			var unSubmittedTasks = TaskDAO.GetPendingSubmissions().Where(t => !t.Synced && !t.Draft && !t.Editing).OrderByDescending(o => o.CreatedOn).ToList();

		    int unSubTasksCounter = unSubmittedTasks.Count;

			//to avoid hanging of the UI thread, wait for all the tasks completion if there are alot of unsubmitted tasks
		    if (unSubTasksCounter == 1)
		    {
			  await  SubmitTaskAsy(unSubmittedTasks[0]);
		    }
		    else if (unSubTasksCounter > 1)
		    {
		        // The loop counts down to index 0. Each pass awaits the full submission, including
		        // the return to the tasks page.
		        while (true)
		        {
                    await SubmitTaskAsy(unSubmittedTasks[unSubTasksCounter - 1]);
		            if (unSubTasksCounter == 1)
		            {
		                break;
		            }
		            unSubTasksCounter--;
		        }
		    }
		}

        // ------------------------------------------------------
        async Task DownloadTaskDefinitionsAsync()
        {
            Device.BeginInvokeOnMainThread(()=>
                {
                    Resolver.Resolve<IDialogs>().ShowLoader("Please Wait", "Creating Task...", -1);
                }
            );

            Device.BeginInvokeOnMainThread(()=>
                {
                    Resolver.Resolve<IDialogs>().HideLoader();
                }
            );
        }

        // ------------------------------------------------------
		// This method gets called everytime the app goes to foreground (from the background)
        async Task ResumeAsync()
        {
            var dialogs = Resolver.Resolve<IDialogs>();
           await Task.Run(async () => 
            {
                Debug.AddLog("[APP_BL] ResumeAsync started ");

				// after resume, we want to check if the app needs to download any more Definitions that may 
				// have been added while the app was backgrounded

                  await DownloadTaskDefinitionsAsync();
            });

            // Clears any loader still showing after the background work, so the resumed screen is
            // not left blocked.
            if (dialogs.IsModelLoaderShowing()) 
            {
                dialogs.HideLoader();
            }

            // The static flag is reset only after the refresh finishes.
            initializing = false;

            Debug.AddLog("[APP_BL] ResumeAsync finished ");
        }

        public static async Task<SyncEntityStatus> SyncEntity(MMPEntityType entityType, string entityID, string objectType, bool resend = false)
        {
            // Without a connection or a logged-in user, this returns a status instead of throwing,
            // and the server is never contacted.
            if (!Settings.Connected || !MobileClient.Instance.controller.IsLoggedIn(false))
            {
                return SyncEntityStatus.COULD_NOT_CONNECT_TO_SERVER;
            }

            try
            {
                // The coordinates use the invariant culture, so the decimal separator is always
                // '.' whatever the device locale. The ".0000000" format gives seven decimals and
                // drops the leading zero, so 0.5 becomes ".5000000".
                SyncEntityRequest req = new SyncEntityRequest()
                {
                    ETag = Settings.AppID + 1,
                    AppID = Settings.AppID,
                    LoginID = MobileClient.Instance.controller.loggedInUser.LoginID,
                    LoginToken = MobileClient.Instance.controller.loggedInUser.Token,
                    GeoCoordinates = $"{Settings.GlobalLocation.Latitude.ToString(".0000000", CultureInfo.InvariantCulture)},{Settings.GlobalLocation.Longitude.ToString(".0000000", CultureInfo.InvariantCulture)}",
                    ParamDevice = new Param() { ParamName = "Device", ParamValue = DeviceData.Current.GetDevicePhysicalName() },
                    ParamDateTime = new Param() { ParamName = "DateTime", ParamValue =  DateTime.UtcNow.ToString() },
                    ParamTimeZone = new Param() { ParamName = "TimeZone", ParamValue = TimeZone.CurrentTimeZone.StandardName },
                    EntityType = entityType,
                    EntityID = entityID,
                    ObjectType = objectType,
                    Resend = resend,
                    Required = false
                };

         
                // The logged-in user is passed both here and inside the request's login fields.
                SyncEntityResult res = await mmpClient.SyncEntityAsync(
                                                                            MobileClient.Instance.controller.loggedInUser,
                                                                            req);

                return res.SyncStatus;
            }
            catch (FaultException ex)
            {
                MobileClient.Instance.controller.log.warn("Error occured in SyncEntity(" + entityType.ToString() + " , " + entityID + " , " + objectType + "))", ex);
                throw ex;
            }
            catch (Exception ex)
            {
                MobileClient.Instance.controller.log.warn("Error occured in SyncEntity(" + entityType.ToString() + " , " + entityID + " , " + objectType + "))", ex);
                throw ex;
            }
        }

        private async Task<ObservableCollection<TaskDO>> InitializeTaskList()
        {
            return await Task.Run(async () =>
            {
                var hasSubmissionsToSubmit = false;
                ObservableCollection<TaskDO> tasks = new ObservableCollection<TaskDO>();

                CoreDataDO entity = null;
                if (dataContext.Entity != null && dataContext.Entity.HasData)
                {
                    entity = dataContext.Entity.Data.FirstOrDefault();
                }

                if (dataContext.LoginUser != null)
                {
                    if (!IsLoggedIn(false))
                    {
                        // Tasks are added on the main thread because the collection is built for
                        // UI binding; these additions may still be queued when the list is
                        // returned.
                        Device.BeginInvokeOnMainThread(() =>
                       {
                           tasks.Add(new TaskDO(Locator.Language.Strings("Synchronization"), (obj, ev) => CreateAppLoginPage().ContinueWith((newpage) => SetMainPage(newpage.Result)), null, ResourcesHelper.Sync, TasksKind.GetData));
                       });

                    }
                    else
                    {
                        // With no loaded entity data, a submit task is created and given an empty
                        // pending list, once: a rebuild or an already loaded list keeps its own.
                        if (entity == null && !dataContext.PendingSubmissions.ContainsKey(AppController.SubmitTaskName))
                        {
                            var taskId = await db.CreateTask(LoggedInUserId, AppEntityDO.AppEntitySubmitType.FORM, AppController.SubmitTaskName);
                            dataContext.PendingSubmissions.Add(AppController.SubmitTaskName, new ObservableCollection<PendingSubmissionDO>());
                        }

                        if (metaData != null)
                        {
                            if (metaData.AppEntities != null)
                            {
                                foreach (var ent in metaData.AppEntities.Where(ent => !ent.IsSubEntity))
                                {
                                    ent.CurrentUser = loggedInUser;
                                    search_for_submissions_to_sync(dataContext.PendingSubmissions, ent);
                                    // The count is -1 when the entity has no list of pending
                                    // submissions, which is the same as none for the check below.
                                    int submissions_pending = dataContext.PendingSubmissions.ContainsKey(ent.Name) ? COUNT_NOT_SUBMITTED(dataContext.PendingSubmissions[ent.Name]) : -1;
                                    // Only the first entity with pending submissions sets this;
                                    // once hasSubmissionsToSubmit is true, later entities get
                                    // false here.
                                    bool hasSubmissionsToSync = submissions_pending > 0 && !hasSubmissionsToSubmit; // first only
                                    hasSubmissionsToSubmit |= hasSubmissionsToSync;

                                    var styles = dataContext.PluginManager.GetTasksStyles();
                                    var expression = new ExtBindingExpression()
                                    {
                                        Current = ent,
                                        Translator = Locator.Expressions,
                                        UseOldMode = false
                                    };
                                    expression.Path = styles.ShowCondition;
                                    // A show condition is evaluated by reference only when the
                                    // entity's name is in ReferenceVariables, and by path
                                    // otherwise; the result is cast to bool, so it must evaluate
                                    // to a boolean.
                                    bool doesShow = (styles.ReferenceVariables != null)
                                        ? (styles.ReferenceVariables.ContainsKey(ent.Name)) ? (bool)expression.EvaluateWithReference(ent) : (bool)expression.EvaluateWithPath(ent)
                                        : (bool)expression.EvaluateWithPath(ent);

                                    if (doesShow)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                       {
                                            // The closure reads hasSubmissionsToSubmit when it
                                            // runs on the main thread, not when it was queued, so
                                            // a submit task can see a value set by a later entity
                                            // in this loop.
                                            if (loggedInUser.HasConnectorSource && ent.Name == AppController.SubmitTaskName)
                                            {
                                                TaskDO task_submit = new TaskDO(Locator.Language.Strings("TaskSubmit"), async (sender, e) => await CallForm(ent, false, true), ent.MediumImage, ResourcesHelper.Submission, hasSubmissionsToSubmit ? TasksKind.SubmitData : TasksKind.GetData)
                                                {
                                                    AppEntity = ent,
                                                    Pending = submissions_pending
                                                };
                                                tasks.Add(task_submit);
                                            }
                                            else
                                            if (ent.SubmitPendingForms)
                                            {
                                                TaskDO task_draft = new TaskDO(Locator.Language.Strings("TaskDraft"), async (sender, e) => await CreateDraft(ent), ent.MediumImage, ResourcesHelper.TaskDraft, TasksKind.GetData)
                                                {

                                                    AppEntity = ent,
                                                    Pending = submissions_pending
                                                };
                                                tasks.Add(task_draft);
                                            }

                                            if (ent.SubmitCounter == null || ent.SubmitCounter.ShowEntity)
                                            {
                                                string formName = Locator.Language.Strings("Content_Title_SearchTasks") + "\n" + this.MakeRelativeURL(Connection.Details.MakeAbsoluteURL(ent.Config.Label));
                                                var bindbehavior = Bindings.FromExpression(formName);
                                                TaskDO searchtask = new TaskDO(Locator.Language.Strings("TaskSearchTasks"), async (sender, e) => await CallForm(ent, false, false), null, ResourcesHelper.Tasks, TasksKind.GetData)
                                                {
                                                    AppEntity = ent
                                                };
                                                if(formName!=null)
                                                    searchtask.SetBindings(TaskDO.TextProperty, ent);

                                                tasks.Add(searchtask);
                                            }

                                            if (ent.SubmitCounter != null && ent.SubmitCounter.ShowInList())
                                            {
                                                tasks.Add(new TaskDO(ent.SubmitCounter.ItemLabel, async (sender, e) =>
                                               {
                                                   int count = ent.SubmitCounter.GetValue();
                                                   await Device.InvokeOnMainThreadAsync(() => ApplyPageToMain(new AppEntityListPage(this, ent)));
                                               }, null, ent.SubmitCounter.ItemImage, TasksKind.GetData)
                                                {
                                                    AppEntity = ent
                                                });
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                // The list may be returned before the queued main-thread additions have run, so it
                // can fill in after the caller gets it.
                return tasks;
            });
        }

        /// <summary>
        /// calls connector web site
        /// </summary>
        /// <returns></returns>
        private async Task<WebViewConnetorPage> CreateAppLoginPage(bool apply_timeout = false)
        {
            await ReloadIfErrorPage();

            IntroPage loadAppPage = BraraTor.Config.LocalConfig.Current.LoadFromServer ?
                new LoginPage(this, apply_timeout) :
                new LoginPage(this, apply_timeout);

            loadAppPage.AppCodeEntered = async (appCodeEntered) =>
            {
                // The entered code is stored both in the local config and on this controller, and
                // pending submissions are cleared before the app is loaded from the server.
                LocalConfig.Current.appCode = appCodeEntered;
                this.appCode = appCodeEntered;
                await ClearPendingSubmission();
                SetMainPage(LoadAppFromServer(loadAppPage, false));
            };

            return new WebViewConnetorPage(loadAppPage, this);
        }

		/// <summary>
		/// Bridges the callback-based login and load into a task that completes with the loaded
		/// metadata or faults.
		/// </summary>
		private Task<AppMetaDataDO> CallInit(Action<float, string> progressUpdate)
		{
			log.info("Validate Id and Authenticate");

			var tcs = new TaskCompletionSource<AppMetaDataDO>();

			Login(loginUser, loginPassword, (progress, message) =>
			{
				progressUpdate(progress, message);

			}, async (exception) =>
			{
				// The task faults before the logout is awaited, so callers may resume before
				// logout finishes.
				tcs.SetException(exception);

				await Logout(false);

			}, (success, userInfo) =>
			{

			   if (success)
				   LoadAppFromServer(progressUpdate, async (errorMessage) =>
				   {
					   // On failure the previous metadata in bkpMeta is saved and restored, so the
					   // app keeps its last good definition.
					   if (metaData != null)
						   await filedb.SaveApp(bkpMeta);

					   metaData = bkpMeta;
					   bkpMeta = null;
					   tcs.SetException(new MetaDataDownloadFailureException(errorMessage));

				   }, (metadata, message) =>
				   {
					   // The backup is discarded once the new metadata loads.
					   bkpMeta = null;
					   tcs.SetResult(metadata);

				   }, bkpMeta, false);

			});

			return tcs.Task;
        }

        private async Task SaveClickHandler(Page obj, Dictionary<string, View> controls)
        {
            await AppSettings.SaveSettings(metaData, controls);
            await obj.DisplayAlert("Success", "Meta application configuration saved successfully! The application will be reloaded.", "OK");

            (obj as ContentPage).IsEnabled = false;
            obj.IsBusy = true;

            InitRegExParser();

            Page page = null;

            if (loggedInUser != null)
                page = AppPages.CategoryPage;
            else
                if (AppPages.LoginPage != null)
                    page = AppPages.LoginPage;
                else
                    page = AppPages.CategoryPage;

            metaData.AppMenu = new AppMenu();
            metaData.AppMenu.PageId = metaData.LoginPage.ID;

            await PrepareAndShowPage(page.Id, null);
        }

        /// <summary>
        /// Loads metadata before building the settings page, because the page is built from
        /// metaData.Properties.
        /// </summary>
        private async Task GenerateSettings(Page page, string name)
        {
            await LoadMetaData(name);
            var settingsPage = new SettingsPage(metaData.Properties);
            settingsPage.OnLogout += async (logoutPage, userName) => await LogoutClickHandler(logoutPage);
            settingsPage.OnUserSelect += async () => await UserPickClicked(null);
            settingsPage.OnSave += async (savePage, controls) => await SaveClickHandler(savePage, controls);
            settingsPage.OnClear += async (clearPage) => await ClearApplication();

            // After a general update the settings page is refilled with the returned metadata, and
            // that metadata is handed back to the page.
            settingsPage.OnMetaDataUpdate += async (progressUpdate) =>
            {
                var metaData = await UpdateGeneral(progressUpdate);
                LoadAppSettingsData(metaData, settingsPage);
                return metaData;
            };
            // Built from the metadata loaded above; a reload through this page also refreshes the
            // settings page.
            var metaDataUpdatePage = new MetaDataUpdatePage(this.metaData, loggedInUser);
            metaDataUpdatePage.OnMetaDataSync += async (progressUpdate) =>
            {
                var metaData = await ReloadAppFromServer(progressUpdate);
                LoadAppSettingsData(metaData, settingsPage);
                return metaData;
            };
            metaDataUpdatePage.OnPageSync += UpdatePageFromServer;
            // The metadata update page is pushed, not the settings page, which is reached only
            // through its handlers.
            await page.Navigation.PushAsync(metaDataUpdatePage);
        }

        public async Task<bool> SendToServerAsync(PageContext context, ActionArgs actionArgs, TriggerDO trigger, bool retainSubmission,
            bool saveAsDraft, bool submitLater, Action<string, float> OnProgressUpdate = null)
        {
            // A compromised device is handled like an offline one: nothing is sent directly, and
            // the submission is queued only when submitLater is set.
            if (Transport.Reachability.IsServerReachable(null) && !this.DeviceWasCompromised)
            {
                #region Isolate Pending Submission Scope
                {
                    #region Build PendingSubmission
                    PendingSubmissionDO submissionDO = new PendingSubmissionDO(
                        dataContext: this.DataContext,
                        loggedInUser: this.LoggedInUser,
                        context: context,
                        control: actionArgs.Control,
                        action: actionArgs.Action,
                        trigger: trigger);

                    ServiceClientProxy serviceClient = this.GetServiceClient();

                    //tHE SERVER COULD BE UNREACHABLE IN LAST MINUTE 
                    if (!Transport.Reachability.IsServerReachable(null))
                    {
                        // On tablets the message is posted to the main thread; on other idioms it
                        // is shown on the current thread.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                    {
                        UIUtils.ShowMessage(Strings.msg_connection_lost);
                    });
                        }
                        else
                        {
                            UIUtils.ShowMessage(Strings.msg_connection_lost);
                        }

                        return false;
                    }
                    else
                    {
                        //save submission in LocalDB instance
                        submissionDO.TrackingID = await this.db.SavePendingSubmission(submissionDO);

                        // Start submit service in background only if saveAsDraft == false.
                        // If saveAsDraft == true then submit to server must be made by
                        // yet another service that sends submissions not sent (List<PendingSubmissionDO> GetPendingSubmissionList)
                        if (!saveAsDraft && !submitLater && !Device.OS.Equals(TargetPlatform.Windows))
                        {
                            // On this path nothing is sent from here; the background ping below is
                            // what processes the queue.
                            try
                            {
                                ConnectorSubmitDataSource submitSourceBkgrd = await submissionDO.ReBuildSubmitDataSource();
                                ServiceClientProxy serviceClientBkgrd = this.GetServiceClient();
                            }
                            catch (Exception ex)
                            {
                                await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1786 Pending Submission exception", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                throw ex;
                            }
                            finally
                            {
                                // This runs whether or not the rebuild succeeded, so the
                                // background queue is pinged even after a failure.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Tracking failures are swallowed so they cannot stop the
                                    // ping.
                                    try
                                    {
                                        await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1791 BackgroundServicePing", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                    }
                                    catch
                                    {
                                    }
                                    await this.BackgroundServicePing(); // This is where it needs to go to manage the BackgroundQueue.
                                });
                            }

                            // This is queued to the main thread after the ping, so the local
                            // record is deleted from there rather than by this method's caller.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1846 Finally DeletePendingSubmission", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                }
                                catch
                                {
                                }
                                await this.db.DeletePendingSubmission(submissionDO);
                            });
                        }
                        else
                        {
                            // Drafts, submit-later items and Windows send synchronously here, and
                            // progress is reported through OnProgressUpdate.
                            ConnectorSubmitDataSource submitSource = await submissionDO.ReBuildSubmitDataSource();
                            await serviceClient.SendSubmitData(submitSource, OnProgressUpdate);

                            // Delete ASAP after submission is successful
                            await this.db.DeletePendingSubmission(submissionDO);
                        }
                    }
                    #endregion
                    #endregion
                }
                return true;
            }
            else
            {
                // Without submitLater an offline submission is dropped and the caller gets false.
                if (!submitLater)
                {
                    return false;
                }
                var data = new PendingSubmissionDO(
                    dataContext: this.DataContext,
                    loggedInUser: this.LoggedInUser,
                    context: context,
                    control: actionArgs.Control,
                    action: actionArgs.Action,
                    trigger: trigger);
                // With RecordCount 1 and IsSuccess true, the condition below always gives Saved,
                // which overwrites the Pending status set just before.
                data.RecordCount = 1;
                data.IsSuccess = true;
                data.Status = Constants.PS_Status_Pending;
                int submissionStatus = Convert.ToInt32((data.RecordCount > 0 && data.IsSuccess) ? AppEntityDO.SubmissionStatus.Saved : AppEntityDO.SubmissionStatus.None);
                data.Status = submissionStatus.ToString();
                await db.SavePendingSubmission(data);

                ConnectorSubmitDataSource submitSource = await data.ReBuildSubmitDataSource();
                // Any existing offline node is removed first so AppData does not already hold that
                // key when the same data is nested below.
                if (this.dataContext.AppData.ContainsKey(dataContext.OfflineNodeName))
                {
                    this.dataContext.AppData.Remove(dataContext.OfflineNodeName);
                }
                // The whole AppData dictionary is attached under the offline node name and flagged
                // as an offline submit.
                submitSource.AppData.Add(dataContext.OfflineNodeName, this.dataContext.AppData);
                submitSource.isOfflineSubmit = true;
                await CreateBieSubmission(submitSource);
                return true;
            }

        }

        /// <summary>
        /// Deletes data of submitted child entities from the client DB.
        /// </summary>
        /// <param name="submissionDO">The submissiondo.</param>
        private async void DeleteEntityDataOfPendingSubmission(PendingSubmissionDO submissionDO)
        {
            // For each entity in the pending submission, collects the local rows to delete into
            // deleteEntityDO. Nothing is removed from the database here. The method is async void,
            // so callers cannot await it, and any exception goes to the synchronization context.
            foreach (KeyValuePair<int, List<int>> childEntityParentRow in submissionDO.pendingDataSubmit)
            {
                AppEntityDO entity = metaData.AppEntities.FirstOrDefault(e => e.ID == childEntityParentRow.Key);
                AppEntityDataDO parentEntityData = null;
                List<AppEntityDataDO> childRows;
                // Entities that have child entities are handled here. Positive submission types
                // find their children through the parent row's "guid". Other types use the row ids
                // stored in the submission.
                if (metaData.AppEntities.Any(e => e.ParentEntityID == entity.ID))
                {
                    if (submissionDO.submissionType > 0)
                    {
                        // Single throws if the parent entity or row is not present exactly once.
                        parentEntityData = metaData.AppEntities.Single(e => e.ID == submissionDO.AppEntityID).Data.Single(d => d.ID == submissionDO.AppEntityDataID);
                        childRows = entity.Data.Where(d => d.Data.ContainsKey(entity.EntityForeignKeyField) &&
                            d.Data[entity.EntityForeignKeyField].ToString() == parentEntityData.Data["guid"].ToString()).ToList();
                    }
                    else
                        childRows = entity.Data.Where(d => childEntityParentRow.Value.Contains(d.ID)).ToList();
                }
                else
                {
                    // For entities without children, a negative submission type finds the parent
                    // row by FieldName and RefFieldValue. For any other type, parentEntityData
                    // stays null, so the lookup below throws a NullReferenceException.
                    if (submissionDO.submissionType < 0)
                        parentEntityData = metaData.AppEntities.SelectMany(e => e.Data).FirstOrDefault(x => x.Data.ContainsKey(submissionDO.FieldName)
                            && x.Data[submissionDO.FieldName].ToString() == submissionDO.RefFieldValue);
                    else
                        childEntityParentRow.Value.Contains(submissionDO.AppEntityDataID);

                    // The parent row's ParentRefField value is expected to hold a
                    // List<AppEntityDataDO>. The cast throws if it holds anything else.
                    childRows = parentEntityData.Data.Where(x => x.Key == entity.ParentRefField &&
                        x.Value.ToString() == submissionDO.RefFieldValue).SelectMany(f => ((List<AppEntityDataDO>)f.Value)).ToList();
                }

                foreach (AppEntityDataDO childData in childRows)
                {
                    AppEntityDataDO deleteData = entity.Data.FirstOrDefault(d => d.ID == childData.ID);
                    // If a row id is not found in entity.Data, a null entry is added here.
                    deleteEntityDO.Data.Add(deleteData);
                }
            }
        }


        public async Task<bool> UploadFiles(
            PendingSubmissionDO submissionDO,
            Action<string, float> OnProgressUpdate,
            bool ignoreForceUpdateError,
            bool isBackground,
            bool deleteOnCompletion,
            bool retainSubmission)
        {
            float baseProgress = 0, perFileProgress = 0;

            if (OnProgressUpdate != null)
                OnProgressUpdate("Preparing for submit", 0);
            if (submissionDO.Progress < 0.10)
            {
                submissionDO.Progress = 0.10f;
                baseProgress = 0.10f;
                perFileProgress = 0.80f;
            }
            else if (submissionDO.Progress < 0.40)
            {
                baseProgress = 0.40f;
                perFileProgress = 0.50f;
            }
            else
            {
                baseProgress = 0.9f;
                perFileProgress = 0.10f;
            }

            Action<float> newReport = new Action<float>((progress) =>
            {
                submissionDO.Progress = baseProgress + progress * perFileProgress;
                if (OnProgressUpdate != null)
                    OnProgressUpdate("Uploading file(s)", submissionDO.Progress);
            });

            Task sendMobileData = null; ;
            try
            {
                Exception exception = null;

                using(var ms = new MemoryStream(submissionDO.SubmitDataSource))
                {
                    bool synced = false;
                    var serviceClient = GetServiceClient();
                    var serializer = new DataContractJsonSerializer(typeof(ConnectorSubmitDataSource));
                    var submitDataSource = serializer.ReadObject(ms) as ConnectorSubmitDataSource;
                    
              
                    string uploadingURL = await ResolveDyUrl(submitDataSource.UploadingURL, true);
                    if (string.IsNullOrEmpty(uploadingURL))
                        uploadingURL = submitDataSource.UploadingURL;

                    string appInstanceID = submitDataSource.AppInstanceID;
                    var mmpResult = submitDataSource.MMPResult;

                    var requestID = submissionDO.RequestID;

                    if (submitDataSource.Data != null && mmpResult.Status == BraraTorPrincipalStatus.OK)
                    {
                        try
                        {
                            sendMobileData = serviceClient.SubmitData(mmpResult, appInstanceID, requestID, submitDataSource.Data as List<byte>, submitDataSource.DataSubmitID, true);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                    }

                    var filesToUpload = submissionDO.DataDO.DataFiles;
                    BraraTorPrincipalStatus principalStatus = BraraTorPrincipalStatus.OK;
                    string submitResultGUID = "";
                    var submitResult = SubmitRequestResult.Failure;

                    if (mmpResult.Status == BraraTorPrincipalStatus.OK)
                    {          
                        var principal = await serviceClient.GetTicket(loggedInUser);
                        if (mmpResult.Expires.ToUniversalTime() < DateTime.Now.ToUniversalTime())
                        {
                            // retry 2 times to refresh ticket.
                            for (var i = 0; i < 2; i++)
                            {
                                principal = await serviceClient.GetTicket(loggedInUser);
                                if (principal != null)
                                    i = 2;
                            }
                        }

                        if (principal == null)
                        {
                            if (!isBackground)
                            {
#if MFS_XAMARIN
                                notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                                notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                            }
                        }
                        else
                        {
                            try
                            {
                                var actionAttempt = submissionDO.ActionAttempts + 1;
                                principalStatus = principal.Status;
                                submitResult = await serviceClient.SubmitRequest(appInstanceID, principal, requestID, (int)mmpResult.ActionID, actionAttempt, filesToUpload, newReport);
                            }
                            catch (Exception ex)
                            {
                                submitResult = SubmitRequestResult.Failure;
                                exception = ex;
                            }

                        }
                    }

                    if (submitResult == SubmitRequestResult.Success)
                    {
                        synced = true;
                        submissionDO.AppInstanceID = appInstanceID;

                        if (!retainSubmission)
                            await db.RemovePendingSubmission(submissionDO, deleteOnCompletion);
                    }   
                    else if (principalStatus == BraraTorPrincipalStatus.Required) 
                    {
                        await AppProvider.LogOutUser();
                        var principal = await serviceClient.Login(loggedInUser);
                        if (principal != null)
                        {
                            loggedInUser.LoggedInTime = DateTime.Now;
                            loggedInUser.Expires = principal.Expires.ToUniversalTime();
                            submitDataSource.MMPResult = new BraraTorPrincipalResult()
                            {
                                Status = BraraTorPrincipalStatus.OK,
                                Expires = principal.Expires
                            };
                            var submitResult2 = await serviceClient.SubmitRequest(appInstanceID, principal, requestID, (int)mmpResult.ActionID, 0, filesToUpload);
                            if (submitResult2 == SubmitRequestResult.Success)
                                synced = true;
                            else if (submitResult2 == SubmitRequestResult.Failure)
                            {
                                if (!isBackground)
                                {
#if MFS_XAMARIN
                                    notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                                    notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                                }
                            }
                        }
                        else if (!isBackground)
                        {
#if MFS_XAMARIN
                            notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                            notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                        }
                    }
                    else if (submitResult == SubmitRequestResult.Failure)
                    {
                        if (!isBackground && !ignoreForceUpdateError)
                        {
#if MFS_XAMARIN
                            notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                            notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                        }
                    }
                    else if (submitResult == SubmitRequestResult.InvalidUpdate)
                    {
                        synced = true;
                        if (deleteOnCompletion)
                            await db.RemovePendingSubmission(submissionDO, deleteOnCompletion);
                    }

                    submissionDO.Synced = synced;
#if MFS_XAMARIN
                    notificationCenter.UnregisterPendingSubmissionsNotification();
                    notificationCenter.RegisterPendingSubmissionsNotification();
#else
                    notificationCenter.RegisterPendingSubmissionsNotification();
                    notificationCenter.UnregisterPendingSubmissionsNotification();
#endif
                }

                return exception == null && submissionDO.Synced;
            }
            finally
            {
                if(sendMobileData != null)
                    sendMobileData.ContinueWith(t => { return;});
            }
        }

        // Execute http-post request
        private async Task<Stream> SendPostRequest(string url, Dictionary<string, string> parameters, List<string> files = null, bool addHeaders = true, bool sendMultipart = false, Action<float> ProgressUpdate = null)
        {
            try
            {
                HttpClient client = new HttpClient(url);
                if (addHeaders)
                {
                    GenerateSecurityToken(parameters);
                    client.AddHeader(ConstantStrings.TokenKey, (MiracleApplication.GetControllerMethod(Controllers.APP, url) == (int)CustomerOperations.CustomerUpdate) ? ConstantStrings.RefreshTokenValue : ConstantStrings.TokenValue);
                    client.AddHeader(ConstantStrings.SaltKey, MethodSalt);
                    client.AddHeader(ConstantStrings.MiracleGroupId, BraraTor.Config.AppShellConfig.Settings.MMGroupID);
                    if (loginToken != null)
                    {
                        log.info("Using auth token for request");
                        client.AddHeader(ConstantStrings.AuthenticationKey, loginToken);
                    }
                }
                Stream result = null;

                if (files != null && sendMultipart == true)
                {
                    Dictionary<string, HttpFileData> nameValueCollection = new Dictionary<string, HttpFileData>();

                    for (int i = 0; i < files.Count; i++)
                    {
                        var bytes = File.ReadAllBytes(files[i]);

                        if (bytes != null)
                        {
                            var name = Path.GetFileNameWithoutExtension(files[i]);
                            var extension = Path.GetExtension(files[i]);

                            nameValueCollection.Add("file" + i, new HttpFileData
                            {
                                FileName = name,
                                Extension = extension,
                                FileContent = bytes
                            });
                        }
                    }

                    result = await client.PostMultiPartRequest(ConstantStrings.Type_PortableJson, parameters, nameValueCollection,
                        (percentage, value) =>
                        {
                            ProgressUpdate?.Invoke((float)percentage);
                        });
                }
                else
                {
                    result = await client.PostRequest(ConstantStrings.Type_PortableJson, parameters);
                }

                return result;
            }
            catch (Exception ex)
            {
                log.warn("Error occurred while performing SendPostRequest", ex);

                return null;
            }
        }

        // Execute http-get request
        private async Task<Stream> SendGetRequest(string url, Dictionary<string, string> parameters, bool addHeaders = true, Action<float> ProgressUpdate = null)
        {
            try
            {
                HttpClient client = new HttpClient(url);

                if (addHeaders)
                {
                    GenerateSecurityToken(parameters);
                    client.AddHeader(ConstantStrings.TokenKey, (MiracleApplication.GetControllerMethod(Controllers.APP, url) == (int)CustomerOperations.CustomerUpdate) ? ConstantStrings.RefreshTokenValue : ConstantStrings.TokenValue);
                    client.AddHeader(ConstantStrings.SaltKey, MethodSalt);
                    client.AddHeader(ConstantStrings.MiracleGroupId, BraraTor.Config.AppShellConfig.Settings.MMGroupID);
                    if (loginToken != null)
                    {
                        log.info("Using auth token for request");
                        client.AddHeader(ConstantStrings.AuthenticationKey, loginToken);
                    }
                }

                var result = await client.GetRequest(ConstantStrings.Type_PortableJson, parameters);
                return result;
            }
            catch (Exception ex)
            {
                log.warn("Error occurred while performing SendGetRequest", ex);

                return null;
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
    }
}
