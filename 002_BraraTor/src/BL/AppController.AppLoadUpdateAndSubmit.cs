/*
 * Loads, refreshes and updates the app's metadata and business data from the server, and sends
 * pending submissions to it. Most public entry points hand back a loading or intro page at once
 * and do the network work on worker threads. They then continue on uiTaskScheduler, where
 * progress, errors and the next page reach the UI. The methods share controller state: metaData,
 * dataContext, fetchData, keyVars, the logged-in user and bkpMeta. Replacing one of these (for
 * example, metaData after an update) is followed by building a new DataContext before business
 * data is loaded again. Server faults with MessageID 1005 are turned into UpdateRequiredException
 * on every load path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.IO;
using System.Xml.Serialization;
using System.ServiceModel;


using BraraTor;
using BraraTor.UI;
using BraraTor.Error;
using BraraTor.Helpers;
using BraraTor.Data.DO;
using BraraTor.Data.Bindings;
using BraraTor.Data.BINDERS;
using BraraTor.Settings;
using Miracle.Expressions;
using BraraTor.Logging;
using BraraTor.UI.Pages;
using BraraTor.UI.Controls;
using Xamarin.Forms;
using System.Text;
using BraraTor.Localization;
using BraraTor.Transport;
using BraraTor.MMPServiceClient;
using XLabs;
using XLabs.Ioc;
using System.Linq;

namespace BraraTor.BL
{
    public partial class AppController
    {

        /// <summary>
        /// Submits the data to remote server
        /// </summary>
        /// <returns>Task representing the background call</returns>
        private async Task<bool> SubmitData(PendingSubmissionDO submissionDO, bool isBackground = false, bool deleteOnCompletion = true,
            Action<string, float> OnProgressUpdate = null, bool retainSubmission = false, bool ignoreForceUpdateError = true)
        {
            // The finally block reads success to decide on the redirect and on deleting files, so
            // every exit path must leave it set; the early return after validation leaves it
            // false.
            bool success = true;
            // Stays null until the upload starts; the finally block checks it before awaiting, so
            // a submission that failed validation never waits on an upload.
            Task<Stream[]> sendFilesTask = null;
            IrisClient client = null;
            try
            {
                using (InsightsFacade.TrackTime("SubmitDataToServer"))
                {
                    // PrepareData gets the progress callback by ref and may replace it before it
                    // is handed to the upload, and it sets isValid. Returning here still runs the
                    // finally block, so the pending record can be deleted although nothing was
                    // sent.
                    await submissionDO.PrepareData(ref OnProgressUpdate, dataContext).ConfigureAwait(false);
                    success = submissionDO.isValid;
                    if (success == false)
                    {
                        return false;
                    }
                    // The client is created only after validation; when validation fails it stays
                    // null, and the finally block then skips KillHttpClient and the parameter
                    // cleanup.
                    client = GetServiceClient();
                    // The background flag is added to the client's parameters here and removed
                    // again at the very end of the finally block.
                    if (isBackground) client.parameters.Add(IrisClient.SendBackgroundParameter, true);
                    // The file upload runs on a worker thread alongside the entity submission
                    // below. Its streams are awaited only when push/pop data is read or when they
                    // are disposed before the local files are deleted.
                    sendFilesTask = Task.Run(() => client.SendFiles(submissionDO.files.Select(d => d.file).ToArray(), OnProgressUpdate));

                    // Synchronous call made with the logged-in user's credentials; every later
                    // validity decision is taken from this result.
                    SubmitEntityResult res = client.SubmitEntityData(LoggedInUser.Username, LoggedInUser.Password, submissionDO.submissionData,
                        submissionDO.submissionFileData, submissionDO.submissionType, submissionDO.deviceIMEI, submissionDO.deviceStamp);

                    if (res.appUpdate != null)
                        {
                            // Process the update, but throw an error on sucess to cancel the submission
                            LoadAppFromServer(res.appUpdate, (m, b) => { } );
                            // With the default ignoreForceUpdateError of true, the update is
                            // applied and the submission carries on. When false, the
                            // UpdateRequiredException matches neither catch below, so it leaves
                            // the method after the finally block has run.
                            if (!ignoreForceUpdateError)
                                throw new UpdateRequiredException("App was updated. Please restart the app", new AppUpdateException(Strings.update_available, new Exception()));
                        }
                        
                       // Only an explicit true from the server keeps the submission valid from
                       // here on.
                       submissionDO.isValid = res.success == true;

                    if (submissionDO.isValid && submissionDO.isModified)
                    {
                        // Client-side entities are refreshed from the result only for a submission
                        // that is both valid and modified.
                        UpdateClientEntities(res);
                    }
                    // Any entity report makes the submission invalid even though the server
                    // accepted it; a null or empty report list keeps it valid.
                    submissionDO.isValid = submissionDO.isValid && (res.entityReports == null || res.entityReports.Count == 0);

                    // A non-null report list, even an empty one, on an auto-preload descriptor
                    // opens a workbench instead. Its context holds one pushed frame with every
                    // reported data row, and the submission then counts as unsuccessful.
                    if (res.entityReports != null && submissionDO.descriptor.isAutoPreload() == true)
                    {
                        Workbench wb = new Workbench(submissionDO.descriptor, new Link(submissionDO.previewData), new PageContext(metaData));
                        List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();
                        foreach (EntityReport report in res.entityReports)
                        {
                            // Each report's entity and data row must already be in the loaded
                            // metadata; SingleOrDefault also throws InvalidOperationException if
                            // two rows share the reported ID.
                            AppEntityDO entity = metaData.AppEntities.FirstOrDefault(e => (e.ID == report.entityID));
                            AppEntityDataDO entityData = entity.Data.SingleOrDefault(e => (e.ID == report.entityDataID));
                            // cleanData goes through object and an as-cast, so a value that is not
                            // a JsonObject reaches RebuildData as null.
                            entityData.RebuildData(LoggedInUser, entity, ((object)report.cleanData) as JsonObject);
                            items.Add(new PageContext.ContextItem(entityData, entity.ID));

                        }
                        wb.context.Push(items);
                        var newPage = Bind.Data<WorkbenchPage>(wb);

                        // Marking the submission invalid makes success false. That suppresses the
                        // redirect in the finally block and keeps the submitted files on disk.
                        submissionDO.isValid = false;
                        ShowNavigationPage(newPage);
                    }

                    // Only a still-valid submission whose files are not yet synced waits for the
                    // upload and saves its entity data; an already synced one goes straight to the
                    // result.
                    if (submissionDO.isValid == true && submissionDO.FileSyncStatus == FileSyncStatus.NotSynced)
                    {
                        // send data could be null if files fail to send
                        Stream[] sendData = sendFilesTask != null ? await sendFilesTask : null;

                        // The upload's streams, or null when none came back, are consumed before
                        // saveEntityDO is written through the data context.
                        submissionDO.ReadPushPopData(sendData);



                        dataContext.SetEntityData(submissionDO.saveEntityDO, submissionDO.saveEntityDO.Data);



                        submissionDO.isValid = true;
                    }

                    success = submissionDO.isValid;
                }
            }
            catch (AuthenticationException ex)
            {
                // Authentication and communication failures are reported on the main thread and
                // turn into a false result. Any other exception propagates after the finally
                // block.
                BeginInvokeOnMainThread(() => ErrorHandler.HandleError(ex));
                success = false;
            }
            catch (CommunicationException ex)
            {
                BeginInvokeOnMainThread(() => ErrorHandler.HandleError(ex));
                success = false;
            }
            finally
            {
                // Removing the pending record depends only on these two flags, not on success.
                // Submissions with a negative type also have their entity data deleted first.
                if (deleteOnCompletion == true && !retainSubmission)
                {
                    if (submissionDO.submissionType < 0)
                    {
                        DeleteEntityDataOfPendingSubmission(submissionDO);
                    }
                    dataContext.DeletePendingSubmission(submissionDO);
                }
                if (client != null)
                {
                    client.KillHttpClient();
                }
                // The redirect needs success. Because an auto-preload submission with a non-null
                // report list was marked invalid, the redirect only happens when the server
                // returned no report list at all.
                if (success == true && submissionDO.descriptor.isAutoPreload() == true && submissionDO.redirectPageID >= 0)
                {
                    BeginInvokeOnMainThread(() => { CreatePage(submissionDO.redirectPageID); });
                }

                // Files are deleted only with a pending record that a successful submit removed;
                // a kept or failed submission still needs them.
                if (deleteOnCompletion == true && !retainSubmission && success == true)
                {
                    // A faulted upload leaves the local files in place. Otherwise the returned
                    // streams are disposed first, then each file listed on the submission is
                    // deleted from disk.
                    if (sendFilesTask != null && sendFilesTask.IsFaulted == false)
                    {
                        Stream[] data = await sendFilesTask;
                        // A null result from the upload is treated as an empty array, and null
                        // entries are skipped.
                        foreach (Stream stm in data ?? new Stream[0])
                        {
                            if (stm != null)
                            {
                                stm.Dispose();
                            }
                        }
                        foreach (var i in submissionDO.files)
                        {
                            File.Delete(i.file);
                        }
                    }
                }
                // Clears the background flag added at the start, so later use of this client's
                // parameters begins without it.
                if (client != null)
                    client.parameters.Remove(IrisClient.SendBackgroundParameter);
            }
            return success;
        }






        /// <summary>
        /// Returns null when name is null or empty. Otherwise it trims name and type and formats
        /// them with appID through DOCUMENT_NAME, so type must not be null whenever name is set.
        /// </summary>
        private static string GenerateFileName(int appID, string name, string type)
        {
            if (!string.IsNullOrEmpty(name))
                return string.Format(DOCUMENT_NAME, appID, name.Trim(), type.Trim());
            return null;
        }



        #region Public Methods








        /// <summary>
        /// The entity is first reloaded from the server, so the pending-submissions page is built
        /// over fresh entity data. The page gets the two SubmissionQueuePage callbacks to resolve
        /// page and submission objects.
        /// </summary>
        public async Task ShowPendingPage(AppEntityDO entityDO, ObservableCollection<PendingSubmissionDO> pendingSubmissionDOs, bool showSubmitted = false)
        {
            await ReloadEntity(entityDO);
            PendingSubmissionsPage bookmarksPage =
                PageFactory.GetPendingSubmissionsPage(entityDO, pendingSubmissionDOs, SubmissionQueuePage_GetPageDO,
                SubmissionQueuePage_GetPendingSubmissionDO, this.metaData, _showSubmitted: showSubmitted);
            this.ShowNavigationPage(bookmarksPage);
        }







        /// <summary>
        /// Returns the loading page at once; login refresh, remote config and the business data
        /// download run in the background. The UI-thread continuation then saves data and decides
        /// between starting the app, restarting, or showing a category or target page.
        /// </summary>
        public Page LoadAppBusinessData(LoadingPage appLoad, bool allowReLogin = true, bool forceShowCategory = false, int navigationPageID = -1)
        {
            if (appLoad == null)
            {
                appLoad = PageFactory.GetAppLoadingPage();
            }

            appLoad.UpdateProgress(0.1f, Strings.progress_init);
            // Captured by both the background task and the continuation. It collects non-fatal
            // problems that later keep the app from starting directly and are shown as a
            // DataRefreshException.
            string errorMessage = "";

            Task.Run(async () =>
            {
                IrisClient client;

                MMPServiceClient.LoginUserInfo userInfo = null;
                if (LoggedInUser.IsLoggedIn)
                {
                    try
                    {
                        UpdateLogin((progress, message) =>
                        {
                            // Login progress is squeezed into the first quarter of the bar:
                            // progress 0 shows 0.01 and progress 1 shows 0.01 + 0.24 = 0.25,
                            // before the fixed steps 0.4, 0.5, 0.7, 0.9 and 1.
                            appLoad.UpdateProgress(0.01f + 0.24f * progress, message);
                        }, (ex) =>
                        {
                            errorMessage = UnWrapExceptionMessage(ex);
                        }, (success, info) =>
                        {
                            // Login's user info is kept so the GetUserInfo call below can be
                            // skipped.
                            userInfo = info;
                        });
                    }
                    catch (NotConnectedException)
                    {
                        // Offline: the unreachable branch below reports the network error.
                    }

                    appLoad.UpdateProgress(0.4f, Strings.logged_in);
                }
                else
                {
                    appLoad.UpdateProgress(0.4f, Strings.anonymous_user);
                }

                try
                {
                    client = GetServiceClient();
                    // When the server is unreachable only the network error is recorded; loading
                    // continues so the business data step still runs.
                    if (Reachability.IsServerReachable())
                    {
                        // Asks the server for user info only when the login step did not already
                        // supply it.
                        userInfo = (userInfo == null) ? client.GetUserInfo(loggedInUser.Username, loggedInUser.Password) : userInfo;
                    }
                    else
                    {
                        errorMessage = Strings.network_error;
                    }
                    appLoad.UpdateProgress(0.5f, Strings.progress_user_info);


                    // Remote config failures are contained here: registration-limit errors and
                    // server faults with MessageID 1005 escape, and every other exception is
                    // swallowed. Either way the business data download below still runs.
                    var data = await Task.Run(async () =>
                    {
                        try
                        {
                            if (Reachability.IsServerReachable())
                            {
                                OSInfo oSInfo = new OSInfo();
                                RemoteConfig remoteConfig = await client.GetRemoteAppMetaDataAsync(deviceIMEI, appID, userInfo.UserID, oSInfo.VersionNumber, oSInfo.DeviceModel, loggedInUser.Username);
                                // The master-admin flag and the print-to-PDF switch are taken from
                                // the remote config, and the config is also applied to metaData.
                                loggedInUser.IsMasterAdminEnabled = remoteConfig.MasterAdminEnabled;
                                metaData.ApplyRemoteConfig(remoteConfig);

                                appLoad.UpdateProgress(0.7f, Strings.progress_remote_config);


                                loggedInUser.SetPrintToPDFDisable(metaData.PrintToPDFDisable);
                            }
                        }
                        catch (MaximumRegistrationReachedException ex)//swapping not allowed
                        {
                            throw ex;
                        }
                        catch (Exception ex)
                        {
                            if (ex is BraraTor.Error.ServerFaultException)
                            {
                                if ((ex as ServerFaultException).MessageID == 1005) //version_mismatch_error
                                {
                                    throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, ex);
                                }
                            }
                        }

                        MMPDownloadApi mmpDownloadApi = new MMPDownloadApi();
                        // Returns a pair: Item1 becomes fetchData, which is saved later, and Item2
                        // becomes keyVars.
                        return await mmpDownloadApi.GetAppBusinessData(metaData, this.deviceStamp, loggedInUser);
                    });
                    fetchData = data.Item1;
                    keyVars = data.Item2;
                    appLoad.UpdateProgress(0.9f, Strings.progress_business_data);
                }
                catch (MaximumRegistrationReachedException ex)
                {
                    throw ex;
                }
                catch (ServerFaultException ex)
                {
                    // A MessageID 1005 fault is turned into UpdateRequiredException; other server
                    // faults are rethrown unchanged, and any other exception first records its
                    // unwrapped message.
                    if (ex.MessageID == 1005) //version_mismatch_error
                    {
                        throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, ex);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    errorMessage = UnWrapExceptionMessage(ex);
                    throw ex;
                }

                // The returned string is the same errorMessage the continuation later merges into
                // its own copy.
                return errorMessage;
            })
                .ContinueWith<Task>(async (task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {

                            // Both branches end in NotifyError: the UpdateRequiredException thrown
                            // here is caught by the catch at the bottom of this continuation.
                            if (task.Exception.InnerException is ServerFaultException && (task.Exception.InnerException as ServerFaultException).MessageID == 1005) //version_mismatch_error
                            {
                                throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, task.Exception.InnerException);
                            }
                            else
                            {
                                appLoad.NotifyError(task.Exception.InnerException);
                            }
                        }
                        else
                        {
                            // With re-login allowed, a user whose TotalDays is zero gets a restart
                            // instead of the normal start, before any data is saved.
                            if (allowReLogin && loggedInUser.TotalDays == 0)
                            {
                                appLoad.UpdateProgress(1, Localization.Strings.update_finished);
                                appLoad.RestartApp();
                                return;
                            }

                            // The task's message becomes the error message if none is set yet;
                            // otherwise it is appended on a new line.
                            if (task.Result != null)
                            {
                                if (String.IsNullOrWhiteSpace(errorMessage))
                                    errorMessage = task.Result;
                                else if (task.Result != null)
                                    errorMessage += "\n" + task.Result;
                            }
                            // A new DataContext over the current metaData is built before any
                            // business data is saved into it.
                            dataContext = new DataContext(metaData);

                            Boolean isCacheSubmissionDataStatus = false;

                            if (fetchData != null)
                            {
                                // The returned flag reports whether submission data was cached
                                // offline; the user is then saved on a worker thread.
                                isCacheSubmissionDataStatus = await dataContext.SaveAppDataAsync(fetchData);
                                await Task.Run(() =>
                                {
                                    loggedInUser.Save();
                                });
                            }

                            if (string.IsNullOrEmpty(loggedInUser.Username) == false && LoggedInUser.IsLoggedIn == true)
                            {
                                // Only a logged-in user with a username is warned that offline
                                // data was not cached; the warning goes in front of any earlier
                                // message.
                                if (isCacheSubmissionDataStatus == false)
                                {
                                    errorMessage = Strings.offline_data_not_cached + " " + errorMessage;
                                }
                            }

                            appLoad.UpdateProgress(1, Localization.Strings.update_finished);

                            // With no error and no forced category view, the loading page starts
                            // the app itself and nothing else is shown.
                            if (string.IsNullOrWhiteSpace(errorMessage) && !forceShowCategory)
                            {
                                appLoad.StartApp();
                                appLoad.Next();
                                return;
                            }

                            Page catPage;
                            // The category page is built even when a target page is shown later,
                            // because it is the fallback if that page cannot be created.
                            catPage = metaData.OpenCategoryOnStartup ? GetCategoryPage() : appLoad.NextCategory();

                            if (!String.IsNullOrWhiteSpace(errorMessage))
                                ErrorHandler.HandleError(new DataRefreshException(errorMessage));
                            else if (navigationPageID != -1)
                            {

                                // Opens the requested page. Its control callback runs a key
                                // variable's action through ActionParser whenever the control
                                // carries one.
                                Page page = CreatePage(navigationPageID, null, async (args, entityDO, dataDO) =>
                                {
                                    if (args.KeyVariable != null && args.KeyVariable.Action != null)
                                    {//key variables/actions
                                        await new ActionParser(args.KeyVariable.Action, this.metaData, args.PageContext).Execute(args.UIControl, dataDO);
                                    }
                                });

                                if (page != null)
                                {
                                    NavigationPage navPage = new NavigationPage(catPage);
                                    NavigationPage.SetHasBackButton(navPage, false);

                                    ShowNavigationPage(page, false, false);
                                }
                                else
                                    ShowNavigationPage(catPage);
                            }
                            else
                            {
                                ShowNavigationPage(catPage);
                            }
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any exception in this continuation, including the rethrown update
                        // requirement, is passed to the loading page's error display.
                        appLoad.NotifyError(ex);
                        return;
                    }
                }, uiTaskScheduler);

            // The page is returned before the background work finishes; its progress is updated
            // from the tasks above.
            return appLoad;

        }


        /// <summary>
        /// Downloads the app bundle and returns the intro page at once. A failure restarts the app
        /// with the error message; success stores the metadata and shows the disclaimer page on the
        /// main thread.
        /// </summary>
        public Page LoadAppFromServer(IntroPage appIntro, bool forceUpdate = false)
        {
            if (appIntro == null)
            {
                appIntro = PageFactory.GetAppIntroPage();
            }

            LoadAppFromServer(appIntro.updateProgress, (errorMessage) =>
            {
                App.StartApp(true, errorMessage);
            }, (appMetaData, errorMessage) =>
            {
                metaData = appMetaData;
                App.Dispatcher.BeginInvokeOnMainThread(async () =>
                {
                    var page = new DisclaimerPage(() =>
                    {
                        // Accepting the disclaimer first hooks the progress bar initialisation,
                        // which shows the validation message, and then starts the business data
                        // load for favoredPageID.
                        InitializeProgressBar += (sender, o) =>
                        {
                            App.progress.AutoRestore = true;
                            App.progress.IsProgressVisible = true;
                            App.progress.Message = Strings.progress_validation;
                        };
                        LoadAppBusinessData(favoredPageID);
                    }, (DisclaimerAndPrivacyPolicyDO)metaData.GetBundle(LanguageResources.DISCLAIMER_BUNDLE));

                    ShowNavigationPage(page);
                });

            }, null, forceUpdate);

            return appIntro;
        }


        /// <summary>
        /// Downloads the default app metadata in the background; on uiTaskScheduler it either
        /// passes the parsed metadata to SuccessHandler or passes an error message to FailHandler.
        /// </summary>
        private void LoadAppFromServer(Action<float, string> updateProgress, Action<string> FailHandler, Action<AppMetaDataDO, string> SuccessHandler, AppMetaDataDO oldMetaData = null, bool forceLoad = false)
        {
            string errorMessage = "";
            Task.Run(async () =>
            {
                try
                {
                    // A non-numeric App_ID setting throws here and, like every non-application
                    // error, is reported and wrapped as a bundle download error.
                    appID = Int32.Parse(AppSettings.App_ID);
                    return await new MMPDownloadApi().GetDefaultAppMetaDataAsync(devicePlatform, loggedInUser.Id, appID, versionNumber, buildNumber);
                }
                catch (BraraTor.Error.ApplicationException ex)
                {
                    // Application exceptions pass through unwrapped, so the continuation can map
                    // server faults by MessageID.
                    throw ex;
                }
                catch (Exception ex)
                {
                    InsightsFacade.ReportException(ex, GetStackTrace(ex), null);
                    throw new BundleDataException(Strings.bundle_download_error, ex);
                }
            })
                .ContinueWith((task) =>
                {
                    try
                    {
                        if (task.IsFaulted)
                        {
                            // Server faults are mapped: MessageID 1005 gives
                            // UpdateRequiredException, 1029 gives AppUpdatingException with the
                            // server's full message, and every other failure gives
                            // BundleDataException. All of them end in FailHandler through the
                            // catch below.
                            AggregateException aggException = task.Exception as AggregateException;
                            if (aggException.InnerException != null)
                            {
                                if (aggException.InnerException is ServerFaultException)
                                {
                                    if ((aggException.InnerException as ServerFaultException).MessageID == 1005) //version_mismatch_error
                                    {
                                        throw new UpdateRequiredException(Localization.Strings.version_mismatch_error, aggException.InnerException);
                                    }
                                    else if ((aggException.InnerException as ServerFaultException).MessageID == 1029) //app_updation_in_progress
                                    {
                                        throw new AppUpdatingException((aggException.InnerException as ServerFaultException).FullMessage, aggException.InnerException);
                                    }
                                    else
                                    {
                                        throw new BundleDataException(Strings.bundle_download_error, aggException.InnerException);
                                    }
                                }
                                else
                                {
                                    throw new BundleDataException(Strings.bundle_download_error, aggException.InnerException);
                                }
                            }
                            else
                            {
                                throw new BundleDataException(Strings.bundle_download_error, aggException);
                            }
                        }

                        AppPackageDO bundle = task.Result;
                        AppMetaDataDO doc = DataSerializer.Load<AppMetaDataDO>(bundle.data);

                        // PushExpirationDays is kept encrypted in app properties, with App_ID as
                        // an eight-digit hex key: App_ID "42" gives the key "0000002A". It is
                        // decrypted and parsed as an int; when it is absent the value defaults to
                        // 30.
                        var peID = App.properties["PushExpirationDays"] as string;

                        if (peID != null)
                        {
                            peID = Encryptor.Decrypt(Int32.Parse(AppSettings.App_ID).ToString("X8"), peID);
                            doc.PushExpirationDays = Int32.Parse(peID);
                        }
                        else
                        {
                            doc.PushExpirationDays = 30;
                        }

                        // The change summary is shown when an update is forced, loading is forced,
                        // or the metadata or UI timestamps differ from oldMetaData. The intro-page
                        // overload passes null for oldMetaData, so only the first two conditions
                        // apply there.
                        if (doc.ForceUpdate() || forceLoad || (oldMetaData != null && (doc.metaDataUpdated != oldMetaData.metaDataUpdated || doc.uiUpdated != oldMetaData.uiUpdated)))
                        {
                            updateProgress(0.1f, Strings.progress_update + Environment.NewLine + doc.summaryOfChanges);
                        }
                        else
                        {
                            updateProgress(0.1f, Strings.progress_init);
                        }
                        // Exceptions from parsing, decrypting or the handler itself are caught
                        // below and reach FailHandler as their message only.
                        SuccessHandler(doc, null);
                    }
                    catch (Exception ex)
                    {
                        errorMessage = ex.Message;
                        FailHandler(errorMessage);
                    }
                }, uiTaskScheduler);
        }

        /// <summary>
        /// On iOS, a NavigationPage whose root is neither a category nor a loading page is not set
        /// directly: the method waits until its root page exists and then restarts the app with it.
        /// Otherwise the page is pushed modally or becomes the main page.
        /// </summary>
        private async Task ShowNavigationPage(Page page, bool modal = false, bool AsMainPage = false)
        {
            //workaround due to xamarin forms bug
            if (Device.OS == TargetPlatform.iOS && page is NavigationPage)
            {
                NavigationPage npage = page as NavigationPage;
                if (npage.RootPage != null && (npage.RootPage is CategoryPage || npage.RootPage is LoadingPage))
                { }
                else
                {
                    while (npage.RootPage == null)
                    { }
                    App.RestartApp(npage);
                    return;
                }
            }
            //end of workaround
            if (modal)
            {
                // Modal pages are pushed onto the current main page's navigation without awaiting
                // the push.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page);
                return;
            }
            SetMainPage(page);
        }

        #endregion



        /// <summary>
        /// With scope ANY, strings are set directly, a Node is flattened into its own pushed frame,
        /// and anything else is set in serialized form. Every other scope value puts the item or
        /// the flattened Node into one new frame.
        /// </summary>
        private async Task SetVariableToScope(PageContext context, string dataKey, object data, string scope)
        {
            if (scope == PageContext.ANY)
            {
                if (data is string)
                    context.Set((string)dataKey, data);
                else if (data is Node)
                {
                    List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();

                    await ((Node)data).RecursiveAddItems(items);
                    context.Push(items);
                }
                else
                    context.Set((string)dataKey, ParserUtils.SerializeObject(data));
            }
            else
            {
                List<PageContext.ContextItem> items = new List<PageContext.ContextItem>();
                if (data is string)
                {
                    items.Add(new PageContext.ContextItem((string)dataKey, data));
                }
                else if (data is Node)
                {

                    await ((Node)data).RecursiveAddItems(items);


                }
                else
                {
                    items.Add(new PageContext.ContextItem((string)dataKey, ParserUtils.SerializeObject(data)));
                }
                context.Push(items);
            }
        }

        /// <summary>
        /// Only for a logged-in user: replaces the entity's data with the server's rows, each
        /// rebuilt for this user, then clears the data context's cache for that entity.
        /// </summary>
        private async Task ReloadEntity(AppEntityDO entityDo)
        {
            if (LoggedInUser != null && LoggedInUser.IsLoggedIn == true)
            {
                var client = GetServiceClient(5000);
                AppEntityDataDO[] fetchData = client.GetEntityData(loggedInUser.Username, loggedInUser.Password, entityDo.ID, "", -1);
                // The data is cleared before the null check, so a null reply leaves the entity
                // with no rows; the cache is cleared in either case.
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

        /// <summary>
        /// Downloads a newer app package in the background and returns the loading page at once.
        /// After a successful update the metadata, save and delete entities and data context are
        /// rebuilt, and business data is reloaded onto the same page.
        /// </summary>
        public Page UpdateApp(LoadingPage appLoad)
        {
            if (appLoad == null)
            {
                appLoad = PageFactory.GetAppLoadingPage();
            }

            appLoad.UpdateProgress(0.1f, Strings.update_init);
            string errorMessage = "";

            Task.Run(async () =>
            {
                IrisClient client = GetServiceClient(15000);
                AppPackageDO appPackage = null;

                try
                {
                    appPackage = await client.UpdateAppAsync(metaData.AppID, metaData.version,
                        (progress, message) =>
                        {
                            // A NaN progress value updates only the message, so the bar keeps its
                            // last position.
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
                            // The first InnerException is the AppUpdateException thrown above and
                            // the second is the original error. Only a server fault supplies a
                            // message; otherwise errorMessage stays empty.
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
                                // The new package replaces metaData, and the objects that depend
                                // on it are rebuilt in order before LoadAppBusinessData runs with
                                // them.
                                metaData = DataSerializer.Load<AppMetaDataDO>(task.Result.data);
                                saveEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                deleteEntityDO = new AppEntityDO() { AppEntityID = metaData.GetPackageClientEntity().ID };
                                dataContext = new DataContext(metaData);
                                LoadAppBusinessData(appLoad);
                            }
                            else
                            {
                                appLoad.UpdateProgress(1, Localization.Strings.update_finished);
                                // A null package means no update was available; this is reported
                                // as an error after the bar is filled.
                                appLoad.NotifyError(new AppUpdateException(Localization.Strings.update_not_available, new Exception()));
                            }
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        // Any failure here faults the continuation task as an AppUpdateException;
                        // the page returned below is not affected.
                        throw new AppUpdateException(Strings.update_error, ex);
                    }
                }, uiTaskScheduler);

            return appLoad;

        }

        /// <summary>
        /// Wraps the callback-based UpdateLogin in a task. metaData is cleared while the login
        /// runs; a failure restores the backup and faults the task, and success takes the metadata
        /// returned with the login info.
        /// </summary>
        public Task<AppMetaDataDO> ReloadAppFromServer(Action<float, string> progressUpdate)
        {
            var tcs = new TaskCompletionSource<AppMetaDataDO>();

            // A backup that already exists is kept, so a second reload started before the first
            // finishes does not overwrite the original metadata with null.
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
    }
}
