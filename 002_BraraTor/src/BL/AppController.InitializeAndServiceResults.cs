/*
 * Builds and sends service requests and drives app startup and background work for the controller.
 * One GetServiceResult overload loads local files into streams and posts them with the parameters
 * as one multipart body; the other downloads data with a plain request. Initialize sets up the
 * databases and reconciles the app id, code and schema version with LocalConfig, then loads
 * session, metadata, settings data, entities, notifications and pending submissions, reporting
 * progress from 0.1 to 1.0. Shared flags (initializing, initialized, navigating,
 * backgroundServiceRunning) keep these methods from overlapping, and PerformBackgroundWork
 * initializes first when needed before submitting and fetching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

// Miracle Libraries
using Miracle.Collections;
using Miracle.Expressions;
using Miracle.Expressions.Types;

// BraraTor Libraries
using BraraTor.Data.DO;
using BraraTor.Data.Bindings;
using BraraTor.Data.Bindings.Converters;
using BraraTor.UI.Utils;
using BraraTor.Logging;

// Plugins
using XLabs.Ioc;
using Plugin.Media.Abstractions;

// Xamarin
using Xamarin.Forms;
using BraraTor.Error;
using System.Net.Http;
using BraraTor.Transport;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Config;
using BraraTor.UI.Pages.Models;
using BraraTor.UI.Controls;
using BraraTor.Data;

namespace BraraTor.BL
{
	public partial class AppController
	{
        /// <summary>
        /// Opens each listed file, then posts one MultipartContent with the parameter part first
        /// and one stream part per file in list order. For example, files ["a.jpg","b.jpg"] with
        /// sendMultipart true give a form part followed by two stream parts. A file that cannot be
        /// loaded aborts the call with FileNotFoundException before any request is sent.
        /// </summary>
        public async Task<Stream> GetServiceResult(
			List<string> files, bool sendMultipart = true,
			Dictionary<string, string> parameters = null, string url = "", bool addHeaders = true, Action<float> ProgressUpdate = null)
		{
			ServiceClientProxy serviceClient = GetServiceClient();

			// The file system comes from the XLabs IoC container, so it must be registered before
			// this is called.
			var fileSystem = Resolver.Resolve<IFileSystem>();
			var fileStreamList = new List<Stream>();
            var streamList = new List<string>();

            if (files != null)
			{
				foreach (var file in files)
				{
					var stream = fileSystem.Load(file, false);
					if (stream != null)
					{
						fileStreamList.Add(stream);
						// Rewinds so the whole file is uploaded; a stream that cannot seek throws
						// here, the error is swallowed and the stream is sent from its current
						// position.
						try { stream.Position = 0; }
						catch { }
						streamList.Add(Path.GetFileName(file));
					}
					else
					{
						log.error("Could not find file: " + file);
						// A null load stops the whole upload; no request is sent for the files
						// that did load.
						throw new FileNotFoundException("Could not read the specified file for upload");
					}
				}
			}

			using (var content = new MultipartContent())
			{
				if (sendMultipart)
				{
					// In multipart mode parameters are added as form-data fields of the form part;
					// null parameters produce an empty form part.
					var nameContent = new MultipartFormDataContent();
					if (parameters != null)
						foreach (var parameter in parameters)
							nameContent.Add(new StringContent(parameter.Value ?? ""), parameter.Key);
					content.Add(nameContent);
				}
				else
				{
					// Without multipart the parameters go as a url-encoded form, still wrapped
					// inside the MultipartContent; null parameters become an empty form.
					var nameContent = new FormUrlEncodedContent(parameters ?? new Dictionary<string, string>());
					content.Add(nameContent);
				}

				for (int i = 0; i < fileStreamList.Count; i++)
				{
                    var stream = new StreamContent(fileStreamList[i]);
			
					content.Add(stream);
				}

				if (ProgressUpdate != null)
				{
					// Forwards only the progress value from the client's event; the process and
					// URL arguments are dropped.
					serviceClient.OnProgressUpdate += (process, URL, progress) =>
					{
						ProgressUpdate(progress);
					};
				}

				// Awaiting inside the using keeps the content alive until the request completes;
				// returning the task without awaiting would dispose the content while it is being
				// sent.
				return
					await serviceClient.SendPostRequestForStream(loggedInUser, url, content, addHeaders);
			}
		}

		/// <summary>
		/// File-less overload: delegates to DownloadData with the parameters, passing null as its
		/// fourth argument.
		/// </summary>
		public async Task<Stream> GetServiceResult(string url, Dictionary<string, string> parameters, bool addHeaders)
		{
			var serviceClient = GetServiceClient();
			var response = await serviceClient.DownloadData(loggedInUser, url, parameters, null, addHeaders);
			return response;
		}

		/// <summary>
		/// Runs the startup sequence at most once per success. While a run is in progress, a second
		/// call returns at once with no progress reports; after success, later calls only report
		/// 1.0 "Finished". Errors in the loading steps are logged and swallowed, so initialized
		/// still becomes true; failures in database setup or config reconciliation propagate and
		/// leave initialized false so a later call retries.
		/// </summary>
		public async Task Initialize(Action<float, string> progressUpdate = null, bool isBackground = false)
		{
            using (InsightsFacade.TrackTime("Initialize"))
            {
                if (!initializing)
                {
                    if (!initialized)
                    {
                        try
                        {
                            initializing = true;

                            if (progressUpdate != null)
                            {
                                progressUpdate(0.1f, "Initializing");
                            }

                            // The databases are set up first because every later step reads from
                            // db or filedb.
                            db = await AppDatabase.GetInstance();
                            filedb = MiracleFileDatabase.GetInstance();

                            TypeMapperRegistry.RegisterTypeMapper(new MiracleTypeMapper());

                            // Now that we have the Database initialized now update LocalConfig

                            var id = AppShellConfig.Settings.Id;
                            var code = AppShellConfig.Settings.Code;
                            var schemaVersion = AppShellConfig.Settings.SchemaVersion;
                            var localSchemaVersion = LocalConfig.Current.SchemaVersion;

                            // A schema version differing from the stored one is recorded and
                            // FormUpgradeTimestamp is stamped with the current local time.
                            if (schemaVersion != localSchemaVersion)
                            {
                                LocalConfig.Current.SchemaVersion = schemaVersion;
                                LocalConfig.Current.FormUpgradeTimestamp = DateTime.Now;
                            }

                            // need to resolve the app Id first
                            if (string.IsNullOrEmpty(id) || string.IsNullOrWhiteSpace(id))
                            {
                                // we have previous app id
                                id = LocalConfig.Current.appId;
                            }

                            // A blank id or code from the shell config falls back to the value
                            // saved by a previous run.
                            if (string.IsNullOrEmpty(code) || string.IsNullOrWhiteSpace(code))
                            {
                                // we have previous app code
                                code = LocalConfig.Current.appCode;
                            }

                            // The code is saved even when both sources were blank, so it can be
                            // stored as null or empty.
                            LocalConfig.Current.appCode = code;
                            appCode = code;
                            var varDataList = LocalConfig.Current.varDataList;

                            if (varDataList != null)
                            {

                                foreach (var dataList in varDataList)
                                {
                                    // Restores saved variables into the data context: a key
                                    // "varData_color" sets Var["color"]. Replace strips every
                                    // occurrence of the prefix, not only a leading one.
                                    var rpStr = dataList.Replace("varData_", "");
                                    dataContext.Var[rpStr] = LocalConfig.Current[dataList];
                                }

                            }

                            // With no id from either source, all loading is skipped but
                            // initialization still completes and reports Finished.
                            if (!string.IsNullOrEmpty(id) && !string.IsNullOrWhiteSpace(id))
                            {
                                // save the app id in the local config
                                LocalConfig.Current.appId = id;

                                // int.Parse throws on a non-numeric id; this is outside the inner
                                // try, so Initialize fails with the id already written to
                                // LocalConfig.
                                appID = int.Parse(id);

                                try
                                {
                                    if (progressUpdate != null)
                                    {
                                        progressUpdate(0.2f, "Loading user session");
                                    }

                                    // The session is loaded before LoadApp, which is passed
                                    // loggedInUser.
                                    await LoadUserSessionFromDB(appID);

                                    using (var pt = InsightsFacade.TrackTime("LoadAppFromDB"))
                                    {
                                        if (progressUpdate != null)
                                        {
                                            progressUpdate(0.3f, "Loading MetaData");
                                        }

                                        metaData = await filedb.LoadApp(appID, isBackground, loggedInUser);
                                    }


                                    using (var pt = InsightsFacade.TrackTime("LoadAppSettingsData"))
                                    {
                                        if (metaData != null && metaData.AppSettings != null)
                                        {
                                            // Load the data of every app setting from the DB.
                                            foreach (var settings in metaData.AppSettings)
                                            {
                                                // Settings are loaded one after another, each
                                                // awaited before the next.
                                                settings.Data = await db.LoadAppSettingsData(loggedInUser, settings, dataContext.AppSettingsData, dataContext.Settings);
                                            }
                                        }

                                        // Runs even when metaData is null.
                                        UpdatePagesStatus(metaData);
                                    }

                                    if (progressUpdate != null)
                                    {
                                        progressUpdate(0.4f, "Loading data");
                                    }

                                    await LoadEntitiesFromDB();

                                    if (progressUpdate != null)
                                    {
                                        progressUpdate(0.6f, "Loading notifications");
                                    }

                                    await GetPushNotificationsFromServer();

                                    // Background runs skip notification triggering, notification
                                    // instances and pending submissions.
                                    if (!isBackground)
                                    {
                                        await TriggerAppNotificationsIfAny(appID);

                                        await LoadAppNotificationInstances(appID, true);

                                        if (progressUpdate != null)
                                        {
                                            progressUpdate(0.7f, "Loading pending items");
                                        }

                                        await LoadPendingSubmissions();
                                    }

                                    if (progressUpdate != null)
                                    {
                                        progressUpdate(0.8f, "Finishing");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in the loading steps ends the remaining steps,
                                    // but initialization is still marked complete.
                                    log.error("Error occured while initializing app", ex);
                                }
                            }

                            if (progressUpdate != null)
                            {
                                progressUpdate(1.0f, "Finished");
                            }

                            initialized = true;
                        }
                        finally
                        {
                            // Cleared even on exceptions so a failed run does not block later
                            // calls.
                            initializing = false;
                        }
                    }
                    else
                    {
                        InsightsFacade.Track("AlreadyInitialized");

                        if(progressUpdate != null)
                        {
                            progressUpdate(1.0f, "Finished");
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Saves the page context as a draft
		/// </summary>
		/// <param name="e"></param>
		public async void ProcessApplicationAction(PageEventArgs e)
		{
			// Calls arriving while another action is running are dropped without notice.
			if (navigating)
				return;

			string errorTitle = "", errorMessage = "";

			try
			{
				navigating = true;

				// Only the page context is passed; the first two arguments are null.
				await PrepareDefaultActionAsync(null, null, (e as PageEventArgs).Context);
			}
			catch (Exception ex)
			{
				log.warn("Error occured while saving as draft", ex);
				errorTitle = "Save As Draft Failed";
				errorMessage = ex.Message;
			}
			finally
			{
				navigating = false;
			}

			// The toast is shown after navigating is cleared, so another action can start during
			// its 5000 ms display.
			if (!string.IsNullOrEmpty(errorMessage))
				await UIUtils.ShowToastAsync(errorTitle, errorMessage, ToastNotificationType.Error, 5000);
		}

		public async Task PerformBackgroundWork()
		{
			log.info("Background Trying To Enter at:" + DateTime.Now.ToString());
            using (InsightsFacade.TrackTime("BackgroundServicePing"))
            {
				// The lock makes the check-and-set of the running flag atomic between pings; it
				// also refuses to start while Initialize is running. No await happens inside the
				// lock, so it covers only the flag.
				lock (AppController.backgroundServiceRunningObject)
				{
					if (!backgroundServiceRunning && !initializing)
					{
						log.info("Background Running at:" + DateTime.Now.ToString());
						backgroundServiceRunning = true;
					}
					else
					{
						log.info("Background Already Running at:" + DateTime.Now.ToString());
						return;
					}
				}

                try
                {
                    if (!initialized)
                    {
                        // Initializes in background mode, which skips the steps excluded for
                        // background runs.
                        await Initialize(null, true);
                    }

                    // Without loaded metadata nothing is submitted or fetched.
                    if (metaData != null)
                    {
                        try
                        {
                            // Only AlreadySubmittingException is handled here, so the notification
                            // and internet steps still run when a submission is already in
                            // progress.
                            await SubmitPendingDOs(null, -1, true);
                        }
                        catch (AlreadySubmittingException ex)
                        {
                            log.info("Ignoring current submit cycle as a UI submission is already running", ex);
                        }

                        await GetPushNotificationsFromServer();

                        await BackgroundInternetWork();
                    }
                }
                catch (Exception ex)
                {
                    // Any other error is logged and the remaining background steps are skipped.
                    log.warn("Error occured while performing background tasks", ex);
                }
                finally
                {
					// Reached only after this call has set the flag, because the early return
					// inside the lock happens before the try.
					backgroundServiceRunning = false;
                }
            }
		}			
	}
}
