using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages;
using BraraTor.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using BraraTor.UI.Pages.Base;
using Miracle.Expressions;
using BraraTor.UI.Controls;
using Miracle.Collections;
using Xamarin;
using Microsoft.AppCenter.Crashes;

namespace BraraTor.BL
{
    public partial class AppController 
    {
        private async Task LoadEntityToContext(AppEntityDO entity)
        {
            using (InsightsFacade.TrackTime("LoadEntityToContext"))
            {
                await Task.Run(() =>
                   {
                       if (entity.Data != null)
                       {
                           // this is the blocking part, do the string loading on a different thread
                           foreach (var ed in entity.Data)
                           {
                               // Loading the strings can block, so it runs on a pool thread before
                               // the data is handed to the context.
                               ed.LoadData();
                           }
                       }
                       // on main thread (important, as UI binding is there)
                       BeginInvokeOnMainThread(() => dataContext.SetEntityData(entity, entity.Data));
                   });
            }
        }

        private async Task LoadSubmissionsToContext()
        {
            if (metaData != null)
            {
                // Submissions already submitted are cleared before the pending ones are loaded, so
                // they are not counted as pending below.
                await db.ClearPastSubmittedPendingSubmissions(loggedInUser, false);

                await db.LoadPendingSubmissions(loggedInUser, metaData.AppEntities, dataContext.PendingSubmissions, false);

                // The flag is reset before the scan so a user with nothing left unsynced ends up
                // with false.
                dataContext.HasPendingSubmissions = false;
                foreach (var ent in dataContext.PendingSubmissions)
                {
                    // A user's list counts as unfinished when any one of its submissions is not
                    // yet synced; the scan stops at the first such list, and the flag stays false
                    // when there are no lists at all.
                    if (ent.Value.Where(t => !t.Synced).Count() > 0)
                    {
                        dataContext.HasPendingSubmissions = true;
                        break;
                    }
                }

                // On the first load only, every "Miscellaneous" submission is reset to not
                // submitting and saved back, so an item flagged as in progress by an earlier run
                // doesn't stay in that state.
                if (IsFirstTimeLoadingSubmissions)
                {
                    ObservableCollection<PendingSubmissionDO> mis = null;
                    dataContext.PendingSubmissions.TryGetValue("Miscellaneous", out mis);
                    if (mis != null)
                    {
                        foreach (var submission in mis)
                        {
                            submission.Submitting = false;
                            await db.SavePendingSubmission(submission, true);
                        }
                    }

                    // Clearing this flag after the reset makes later reloads skip it, so a
                    // submission that is really in progress during this run keeps its flag.
                    IsFirstTimeLoadingSubmissions = false;
                }

                // **** added Draft submissions support using same database table as the submission (true parameter) ***
                if (metaData.ShowDraftsButton)
                {

                    // The drafts collection is reused and emptied rather than replaced when it
                    // already exists, so anything bound to that instance sees the new contents.
                    if (dataContext.DraftSubmissions == null)
                    {
                        dataContext.DraftSubmissions = new ObservableCollection<PendingSubmissionDO>();
                    }
                    else
                    {
                        dataContext.DraftSubmissions.RemoveAll();
                    }
                    // Drafts are read from the same table as pending submissions; the final true
                    // selects drafts, and -1, -1 are passed in place of an entity list.
                    var loadDraftSubs = await db.LoadPendingSubmissions(loggedInUser, -1, -1, true);
                    foreach (var x in loadDraftSubs)
                        dataContext.DraftSubmissions.Add(x);
                    // The draft flag is recomputed only when the drafts button is shown; otherwise
                    // it keeps its earlier value.
                    dataContext.HasDraftSubmissions = dataContext.DraftSubmissions.Count > 0;
                }
            }
        }



        /// <summary>
        /// Prepares first page
        /// </summary>
        public async Task<Page> LoadLoginPage(bool forceUpdate)
        {
            return await Task.FromResult<MiracleContentPage>(new MiracleContentPage());
        }

        public async Task Logout(bool forceUpdate)
        {
            using (InsightsFacade.TrackTime("Logout"))
            {
                await Task.Run(async () =>
                {
                    // Offline data is purged on a pool thread before the main page is rebuilt.
                    await PurgeOffLineDataForLogout();
                });

                await InitMainPage(forceUpdate, false);
            }
        }


        #region login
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
        #endregion

        #region metadata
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
                        // pending list; Dictionary.Add throws if that key is already present.
                        if (entity == null)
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

        #endregion
    }
}
