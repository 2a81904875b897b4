/*
 * Sends one locally stored pending submission to the server and then settles its local record.
 * SubmitData marks the submission as submitting under a lock, rebuilds its payload, then either
 * reuses a stored request token or posts the form data with its pending file names to get one. It
 * then uploads each pending file against that token, saving the submission to the local database
 * after each step so a later run can pick up where this one stopped. When local entity sync is on,
 * server entity results go through UpdateClientEntities, which fills the shared saveEntityDO and
 * deleteEntityDO members that SubmitData then writes to the database. At the end the record is
 * deleted or kept according to the flags, and any failure is recorded on it and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Linq;
using BraraTor.MMPServiceClient;
using Xamarin.Forms;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using System.ServiceModel.Channels;
using BraraTor.Data.Models;
using System.Collections.ObjectModel;
using Plugin.Geolocator;
using System.Net.Http;
using System.Net.Http.Headers;
using XLabs.Serialization;
using Newtonsoft.Json;
using System.Diagnostics;
using BraraTor.Transport;
using BraraTor.Data.DO.Utils;
using BraraTor.Data;
using System.Collections.Concurrent;
using Miracle.Expressions;
using BraraTor.Logging;
using System.Runtime.Serialization.Json;
using Miracle.Collections;
using Plugin.Permissions.Abstractions;
using System.Diagnostics.CodeAnalysis;
using BraraTor.Error;

namespace BraraTor.BL
{
	public partial class AppController
	{
		/// <summary>
		/// Returns true when the submission is already synced or finishes sending; any failure is
		/// thrown after the local record has been updated. isBackground goes to the client call,
		/// ignoreForceUpdateError goes into the request, and deleteOnCompletion with
		/// retainSubmission decide whether the record is deleted or kept.
		/// </summary>
		public async Task<bool> SubmitData(PendingSubmissionDO submissionDO, bool isBackground = false, bool deleteOnCompletion = true, Action<string, float> OnProgressUpdate = null, bool retainSubmission = false, bool ignoreForceUpdateError = false)
		{
			// Each tracking call sits in an empty catch, so a failure to log never stops or
			// changes the submission.
			try
			{
				await InsightsFacade.TrackEventInLocalDB(
					this.db,
					submissionDO,
					submissionDO.TrackingID,
					"3732 Starting Submission",
					this.loggedInUser,
					dataContext.AppData,
					submissionDO.PageTitle,
					submissionDO.PageVersion
				);
			}
			catch
			{

			}

			// Locking the submission instance makes the check and the setting of Submitting one
			// step for threads that lock the same object. The exception is thrown only when both
			// the instance flag and the submittingData member are set, so a stale Submitting flag
			// on its own does not block a new attempt.
			lock (submissionDO)
			{
				if (submissionDO.Synced)
					return true;
				if (submissionDO.Submitting && submittingData)
					throw new AlreadySubmittingException("This form is already being submitted");
				submissionDO.Submitting = true;
				SubmissionStatus = SubmissionStatuses.Submitting.ToString();
			}
			// Progress runs from 0 to 0.4 for the form post, 0.4 to 0.9 for file uploads
			// (uploadProgressTotal = 0.5), and is set to 1.0 when done.
			float baseProgress = (float)0.4;
			float uploadProgressTotal = (float)0.9 - baseProgress;
			// The exception is captured rather than allowed to escape, so the outcome handling
			// below runs on both the success path and the failure path.
			Exception exception = null;
			bool successfulSubmission = false;
			List<CustomKeyValuePair> errorDetail = new List<CustomKeyValuePair>();
			// Declared outside the try so the failure branch can still read the server's error
			// detail after the post has thrown.
			SubmitRequestResult submitRequestResult = null;
			try
			{
				ServiceClientProxy client = GetServiceClient();

				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3759 Rebuilding SubmissionDO",
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}
				// Any exception from here on, including the one from
				// ThrowErrorIfSubmissionDODirty, lands in the catch below and is handled as a
				// failed submission.
				var submissionData = await submissionDO.ReBuildSubmitDataSource(false, false);

				if (metaData.EnableLocalEntitySync)
				{
					ThrowErrorIfSubmissionDODirty(submissionDO);
					// Entities needs to be sequential
					if (ReplaceParentGuidIfPresent(submissionDO))
						submissionData = await submissionDO.ReBuildSubmitDataSource(true, false);
				}

				// The callback reports the progress stored before this run, then the value is
				// moved to 0.4 × 0.25 = 0.1.
				if (OnProgressUpdate != null)
					OnProgressUpdate("Submitting data", submissionDO.Progress);

				submissionDO.Progress = baseProgress * (float)0.25;

				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3785 First SavePendingSubmission",
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}
				// Saved before any network call so the progress and rebuilt state are persisted
				// even if the post fails.
				await db.SavePendingSubmission(submissionDO);
				if (OnProgressUpdate != null)
					OnProgressUpdate("Submitting data", submissionDO.Progress);

				// 0.4 × 0.3 = 0.12.
				submissionDO.Progress = baseProgress * (float)0.3;
				if (OnProgressUpdate != null)
					OnProgressUpdate("Submitting data", submissionDO.Progress);

				// An empty token means no form post has succeeded yet. A stored FormRequestToken
				// means the form data was accepted on an earlier run, so the post is skipped and
				// only file uploads remain.
				string requestToken = "";
				if (!(string.IsNullOrEmpty(submissionDO.FormRequestToken)))
				{
					requestToken = submissionDO.FormRequestToken;
					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3801 Request Token: " + requestToken,
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
				}
				else
				{
					// Collects the names of the pending files across all view-state references.
					// The HashSet removes repeated FileData entries within one reference but not
					// across references.
					List<string> fileList = new List<string>();
					foreach (int viewStateReferenceId in submissionDO.DataDO.PendingFiles.Keys)
					{
						HashSet<FileData> pendingFiles = new HashSet<FileData>(submissionDO.DataDO.PendingFiles[viewStateReferenceId]);
						fileList.AddRange(from file in pendingFiles select file.FileName);
					}
					// 0.4 × 0.4 = 0.16.
					submissionDO.Progress = baseProgress * (float)0.4;
					if (OnProgressUpdate != null)
						OnProgressUpdate("Submitting data", submissionDO.Progress);

					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3818 SubmitMultipartDataAsync",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}

					// An empty string is sent as the user token when no user is logged in.
					submitRequestResult = await client.SubmitMultipartDataAsync(loggedInUser, new submitTriggerRequestRequest(loggedInUser != null ? loggedInUser.Token : "", submissionData, fileList, submissionDO.PageControlID, submissionDO.ActionID, submissionDO.TriggerID, ignoreForceUpdateError), isBackground);

					// Server entity results, including their errors, are acted on only when local
					// entity sync is enabled.
					if (submitRequestResult.submitEntityResult != null && metaData.EnableLocalEntitySync)
					{
						if (submitRequestResult.submitEntityResult.errorResult != null)
						{
							try
							{
								await InsightsFacade.TrackEventInLocalDB(
									this.db,
									submissionDO,
									submissionDO.TrackingID,
									"3824 Error SubmitMultipartDataAsync:" + submitRequestResult.submitEntityResult.errorResult.statusDetail,
									this.loggedInUser,
									dataContext.AppData,
									submissionDO.PageTitle,
									submissionDO.PageVersion
								);
							}
							catch
							{

							}
							// Thrown as a plain Exception carrying the server's status detail.
							// submitRequestResult is already set at this point, so the failure
							// branch can copy its errorDetail.
							throw new Exception(submitRequestResult.submitEntityResult.errorResult.statusDetail);
						}

						try
						{
							await InsightsFacade.TrackEventInLocalDB(
								this.db,
								submissionDO,
								submissionDO.TrackingID,
								"3829 UpdateClientEntities",
								this.loggedInUser,
								dataContext.AppData,
								submissionDO.PageTitle,
								submissionDO.PageVersion
							);
						}
						catch
						{

						}

						// Fresh containers are created before each call because
						// UpdateClientEntities only appends to them. Deletions are written before
						// saves, so replaced rows are removed before their rebuilt versions are
						// stored.
						saveEntityDO = new AppEntityDO();
						saveEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
						deleteEntityDO = new AppEntityDO();
						deleteEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
						UpdateClientEntities(submitRequestResult.submitEntityResult);
						await db.DeleteEntityData(loggedInUser, deleteEntityDO);
						await db.SaveEntityData(saveEntityDO, loggedInUser);
					}

					// The token is kept on the submission and persisted by the next save, so a
					// retry after an interruption skips straight to file uploads.
					submissionDO.FormRequestToken = requestToken = submitRequestResult.requestToken;

					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3835 after SubmitMultipartDataAsync requestToken: " + requestToken,
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}

					// 0.4 × 0.7 = 0.28.
					submissionDO.Progress = baseProgress * (float)0.7;
					if (OnProgressUpdate != null)
						OnProgressUpdate("Submitting data", submissionDO.Progress);

					fileList = null;
				}

				// Progress reaches 0.4 whether or not the post ran.
				submissionDO.Progress = baseProgress;

				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3843 Second SavePendingSubmission",
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}

				// This second save persists the request token and progress before any file is
				// uploaded.
				await db.SavePendingSubmission(submissionDO);
				if (OnProgressUpdate != null)
					OnProgressUpdate("Submitting data", submissionDO.Progress);

				// Refreshes PendingFilesCount and CompletedFilesCount, which decide below whether
				// uploads run and how progress is divided.
				submissionDO.UpdateCounts();
				if (!(string.IsNullOrEmpty(requestToken)) && submissionDO.PendingFilesCount > 0)
				{
					if (OnProgressUpdate != null)
						OnProgressUpdate("Uploading file(s)", submissionDO.Progress);

					// Each file, done or not, gets an equal slice of the upload range. For
					// example, with 2 completed and 3 pending files the total is 5, so each slice
					// is 0.5 / 5 = 0.1 and progress restarts at 0.4 + 2 × 0.1 = 0.6.
					// PendingFilesCount is above zero here, so the division is never by zero.
					int totalFileCount = submissionDO.PendingFilesCount + submissionDO.CompletedFilesCount;
					float perFileProgress = (float)uploadProgressTotal / totalFileCount;
					float baseProgress2 = submissionDO.Progress;
					submissionDO.Progress = (float)(baseProgress + (submissionDO.CompletedFilesCount * perFileProgress));
					baseProgress2 = submissionDO.Progress;
					// The keys are copied into a new list because emptied entries are removed from
					// PendingFiles inside this loop, and changing a dictionary while enumerating
					// its Keys throws.
					foreach (int viewStateReferenceId in (new List<int>(submissionDO.DataDO.PendingFiles.Keys)))
					{
						// The file set is copied for the same reason: each uploaded file is
						// removed from the underlying list during the loop.
						HashSet<FileData> pendingFiles = new HashSet<FileData>(submissionDO.DataDO.PendingFiles[viewStateReferenceId]);
						foreach (FileData fileData in pendingFiles)
						{
							// The callback maps the upload's own progress into this file's slice.
							// With baseProgress2 = 0.6, a slice of 0.1 and a reported 0.5,
							// progress becomes 0.65.
							UploadResponse uploadResponse = await StartUploadAsync(fileData, submissionDO.ServiceID, viewStateReferenceId, requestToken, ProgressUpdate: progress =>
							{
								submissionDO.Progress = baseProgress2 + (perFileProgress * progress);
							}, forceSubmit: submissionDO.ForceSubmit);

							// An upload response can carry entity results, which are applied to
							// local entities the same way as after the form post.
							if (metaData.EnableLocalEntitySync && uploadResponse.SubmitRequestResult != null && uploadResponse.SubmitRequestResult.submitEntityResult != null)
							{
								saveEntityDO = new AppEntityDO();
								saveEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
								deleteEntityDO = new AppEntityDO();
								deleteEntityDO.Data = new ObservableCollection<AppEntityDataDO>();
								UpdateClientEntities(uploadResponse.SubmitRequestResult.submitEntityResult);
								await db.DeleteEntityData(loggedInUser, deleteEntityDO);
								await db.SaveEntityData(saveEntityDO, loggedInUser);
							}

							// Moves the file from pending to completed. A view-state reference
							// whose pending list becomes empty is removed, so PendingFiles keeps
							// only references with work left.
							if (submissionDO.DataDO.CompletedFiles.ContainsKey(viewStateReferenceId))
								submissionDO.DataDO.CompletedFiles[viewStateReferenceId].Add(fileData);
							else
								submissionDO.DataDO.CompletedFiles.Add(viewStateReferenceId, new List<FileData> { fileData });

							submissionDO.DataDO.PendingFiles[viewStateReferenceId].Remove(fileData);

							if (submissionDO.DataDO.PendingFiles[viewStateReferenceId].Count == 0)
								submissionDO.DataDO.PendingFiles.Remove(viewStateReferenceId);

							submissionDO.UpdateCounts();

							submissionDO.Progress = (float)(baseProgress + (submissionDO.CompletedFilesCount * perFileProgress));

							// Saved after every file, so a run that stops partway resumes with
							// only the files still pending.
							await db.SavePendingSubmission(submissionDO, true);
							if (OnProgressUpdate != null)
								OnProgressUpdate("Uploading file(s)", submissionDO.Progress);

							// The next file's slice starts where this file ended.
							baseProgress2 = submissionDO.Progress;
						}
					}
				}

				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3902 Third SavePendingSubmission",
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}
				submissionDO.Progress = (float)1.0;
				await db.SavePendingSubmission(submissionDO);
				if (OnProgressUpdate != null)
					OnProgressUpdate("Done", submissionDO.Progress);

				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3908 Done SubmitData",
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}

				// Reached only when every step above finished without throwing.
				successfulSubmission = true;
				client = null;
				submissionData = null;
				requestToken = null;
			}
			catch (Exception ex)
			{
				exception = ex;
			}
			if (exception != null)
			{
				try
				{
					await InsightsFacade.TrackEventInLocalDB(
						this.db,
						submissionDO,
						submissionDO.TrackingID,
						"3914 Error SubmitData: " + exception.Message,
						this.loggedInUser,
						dataContext.AppData,
						submissionDO.PageTitle,
						submissionDO.PageVersion
					);
				}
				catch
				{

				}
			}
			if (successfulSubmission)
			{
				// After success the record is deleted only when deleteOnCompletion is set and
				// retainSubmission is not. Otherwise it is kept, marked synced, with any earlier
				// fatal error cleared.
				if (deleteOnCompletion && !retainSubmission)
				{
					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3921 Deleting Pending Submission",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
					await db.DeletePendingSubmission(submissionDO);
				}
				else
				{
					submissionDO.Submitting = false;
					submissionDO.Synced = true;
					submissionDO.Progress = (float)1.0;
					submissionDO.SyncedOn = DateTime.Now;
					submissionDO.HasFatalError = false;
					submissionDO.FatalError = null;

					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3932 Fourth SavePendingSubmission",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
					await db.SavePendingSubmission(submissionDO);
				}
			}
			else
			{
				if (exception == null)
				{
					exception = new GeneralException("Unknown Error");
					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3943 Unknown Error in case of no result and no error",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
				}
				// After a failure the record is deleted when deleteOnCompletion is set, unless
				// retainSubmission is set and the error is a connection failure. For example, with
				// both flags set, a network error keeps the record while a server error deletes
				// it; with deleteOnCompletion off, the record is always kept.
				if (deleteOnCompletion && !(retainSubmission && IsConnectionFailure(exception)))
				{
					await db.DeletePendingSubmission(submissionDO);

					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"3949 Empty Result DeletePendingSubmission",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
				}
				else
				{
					// Clearing Submitting allows the kept record to be submitted again.
					submissionDO.Submitting = false;
					// Errors other than NetworkException are marked fatal and get error details. A
					// NetworkException keeps HasFatalError false but still records its message and
					// trace.
					if (!(exception is NetworkException))
					{
						submissionDO.HasFatalError = true;
						submissionDO.FatalError = UnWrapExceptionMessage(exception);
						submissionDO.StackTrace = GenerateStackTrace(exception);
						// Server error keys are converted to strings so they fit the string-keyed
						// errorDetail dictionary.
						Dictionary<string, object> errors = new Dictionary<string, object>();
						if (submitRequestResult != null && submitRequestResult.submitEntityResult != null && submitRequestResult.submitEntityResult.errorResult != null && submitRequestResult.submitEntityResult.errorResult.errorDetail != null)
						{
							foreach (var err in submitRequestResult.submitEntityResult.errorResult.errorDetail)
							{
								errors.Add(Convert.ToString(err.Key), err.Value);
							}
						}
						submissionDO.errorDetail = errors;
						submissionDO.ForceSubmit = false;

						// When the server gave no details, the exception's own Data entries are
						// copied instead, with their keys treated as strings.
						if (submissionDO.errorDetail.Count == 0 && exception.Data != null && exception.Data.Count > 0)
						{
							submissionDO.errorDetail = new Dictionary<string, object>();
							Dictionary<string, object> errors2 = new Dictionary<string, object>();
							foreach (string key in exception.Data.Keys)
							{
								errors2.Add(key, exception.Data[key]);
							}
							submissionDO.errorDetail = errors2;
						}

						if (submissionDO.errorDetail != null)
						{
							if (submissionDO.errorDetail.Count > 0)
							{
								// The key is matched without regard to case. When its value
								// converts to true, FatalRetryCount is set to 3.
								if (submissionDO.errorDetail.Keys.Any(f => f.ToLower() == "resolvebuttonshow"))
								{
									if (Convert.ToBoolean(submissionDO.errorDetail.FirstOrDefault(f => f.Key.ToLower() == "resolvebuttonshow").Value))
									{
										submissionDO.FatalRetryCount = 3;
									}
								}
							}
						}

						// The exception object itself is stored under the key "stackTrace", next
						// to the server details.
						if (submissionDO.errorDetail != null)
							submissionDO.errorDetail.Add("stackTrace", exception);

						// SyncedOn is stamped with the failure time as well as on success.
						submissionDO.SyncedOn = DateTime.Now;

						try
						{
							await InsightsFacade.TrackEventInLocalDB(
								this.db,
								submissionDO,
								submissionDO.TrackingID,
								"3993 Empty Result Submit Data Error: " + exception.Message,
								this.loggedInUser,
								dataContext.AppData,
								submissionDO.PageTitle,
								submissionDO.PageVersion
							);
						}
						catch
						{

						}
					}
					else
					{
						submissionDO.HasFatalError = false;
						submissionDO.FatalError = UnWrapExceptionMessage(exception);
						submissionDO.StackTrace = GenerateStackTrace(exception);
						submissionDO.SyncedOn = DateTime.Now;

						try
						{
							await InsightsFacade.TrackEventInLocalDB(
								this.db,
								submissionDO,
								submissionDO.TrackingID,
								"4001 Empty Result Submit Data Error with Stack trace: " + submissionDO.FatalError + "-" + submissionDO.StackTrace,
								this.loggedInUser,
								dataContext.AppData,
								submissionDO.PageTitle,
								submissionDO.PageVersion
							);
						}
						catch
						{

						}
					}
					try
					{
						await InsightsFacade.TrackEventInLocalDB(
							this.db,
							submissionDO,
							submissionDO.TrackingID,
							"4003 Sixth SavePendingSubmission",
							this.loggedInUser,
							dataContext.AppData,
							submissionDO.PageTitle,
							submissionDO.PageVersion
						);
					}
					catch
					{

					}
					// Persists the failure state before the exception is rethrown.
					await db.SavePendingSubmission(submissionDO);
				}

				// A force-update message raises the force-logout flag and opens the force-update
				// page before the original exception is rethrown: the server refuses a form older
				// than its page, so the app's metadata is downloaded again.
				if (DOUtils.CheckErrorForceUpdate(exception.Message))
				{
					isExceptionRaiseForceLogout = true;
					// The page is opened on the main thread and not awaited here, so the exception
					// below is still thrown immediately.
					Device.BeginInvokeOnMainThread(async () => await ShowForceUpdatePage(ForceUpdateFlags.AppMetadataUpdateRequired));
				}

				// Rethrown so callers see the failure even though the local record has already
				// been updated or deleted.
				throw exception;
			}
			return (true);
		}

        /// <summary>
        /// Generate formatted stack trace for the provided exception
        /// </summary>
        /// <param name="ex">Exception for which stack trace to be generated</param>
        /// <returns>formatted string containing stack trace for the exception</returns>
        private string GenerateStackTrace(Exception ex)
        {
            // Writes the outer exception's trace, then the message and trace of its direct inner
            // exception only. Deeper inner exceptions are not included.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(ex.StackTrace);

            if (ex.InnerException != null)
            {
                sb.AppendLine("Inner Exception message : " + ex.InnerException.Message);
                sb.AppendLine("Inner Exception Stacktrace : " + ex.InnerException.StackTrace);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Handling guids
        /// </summary>
        /// <param name="submitEntityResult"></param>
        private void UpdateClientEntities(SubmitEntityResult submitEntityResult)
        {
            // For each entity result, the local row is found by its guid, or by an ID equal to
            // resultId when no guid is given. Its primary key is set to the server's resultId. The
            // old row goes into deleteEntityDO and the rebuilt row into saveEntityDO. Child rows
            // that point at the parent's guid are then repointed, and sub-entities are handled
            // recursively into the same containers.
            if (submitEntityResult.entityResult != null)
            {
                foreach (EntityResult entityResult in submitEntityResult.entityResult)
                {
                    // Every result in this list is looked up under the same
                    // submitEntityResult.entityId. A result whose entity or row is not found
                    // locally is skipped.
                    AppEntityDO appEntity = metaData.AppEntities
                               .Where(e => e.ID == submitEntityResult.entityId).FirstOrDefault();

                    if (appEntity != null)
                    {
                        AppEntityDataDO appEntityData = null;
                        // The guid and ID values are compared as strings, so the stored values
                        // must match the server's text exactly.
                        if (entityResult.guid != null)
                        {
                            appEntityData = appEntity.Data
                            .Where(e => (e.Data.ContainsKey("guid") && e.Data["guid"].ToString().Equals(entityResult.guid))).FirstOrDefault();
                        }
                        else
                        {
                            appEntityData = appEntity.Data
                               .Where(e => (e.Data.ContainsKey("ID") && e.Data["ID"].ToString().Equals(entityResult.resultId))).FirstOrDefault();
                        }
                        if (appEntityData != null)
                        {
                            AppEntityFieldDO field = appEntity.Fields.Where(x => x.IsPrimaryKey).FirstOrDefault();

                            if (field != null)
                            {
                                // The field name is stripped of brackets before use as a key.
                                // int.Parse throws on a non-numeric resultId, and that exception
                                // reaches SubmitData's catch.
                                appEntityData.Data[field.GetFieldNameWithoutBrackets()] = int.Parse(entityResult.resultId);
                                // The clone is taken after the new key is written but before
                                // RebuildData, and it is queued for deletion. The rebuilt row
                                // itself is queued for saving.
                                deleteEntityDO.Data.Add(appEntity.Data.FirstOrDefault(f => f.ID == appEntityData.ID).Clone());
                                appEntityData.RebuildData(loggedInUser, appEntity, appEntityData.Data);
                                saveEntityDO.Data.Add(appEntity.Data.FirstOrDefault(f => f.ID == appEntityData.ID));
                                var append = appEntity;
                                // Copying the entity into a local gives the main-thread callback
                                // its own captured reference.
                                BeginInvokeOnMainThread(() => { dataContext.SetEntityData(append, append.Data); });
                            }
                            // Child entities are those whose ParentEntityID equals this row's
                            // EntityID.
                            List<AppEntityDO> childAppEntities = metaData.AppEntities.Where(e => e.ParentEntityID == appEntityData.EntityID).ToList();
                            if (childAppEntities != null && childAppEntities.Count > 0)
                            {
                                foreach (AppEntityDO childEntity in childAppEntities)
                                {
                                    List<AppEntityDataDO> childAppEntityDataList = null;
                                    // Children are repointed only when the parent row has a guid.
                                    if (appEntityData.Data.ContainsKey("guid"))
                                    {
                                        // When the child entity has a guid foreign-key field, a
                                        // child matches if either that field or the regular
                                        // foreign-key field holds the parent's guid. Otherwise
                                        // only the regular field is checked.
                                        if (childEntity.EntityForeignKeyGuidField != null)
                                        {
                                            childAppEntityDataList = (from e in childEntity.Data
                                                                      where (e.Data.ContainsKey(childEntity.EntityForeignKeyGuidField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyGuidField])) && e.Data[childEntity.EntityForeignKeyGuidField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      || (e.Data.ContainsKey(childEntity.EntityForeignKeyField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyField])) && e.Data[childEntity.EntityForeignKeyField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      select e).ToList();
                                        }
                                        else if (childEntity.EntityForeignKeyField != null)
                                        {
                                            childAppEntityDataList = (from e in childEntity.Data
                                                                      where (e.Data.ContainsKey(childEntity.EntityForeignKeyField) && !string.IsNullOrWhiteSpace(Convert.ToString(e.Data[childEntity.EntityForeignKeyField])) && e.Data[childEntity.EntityForeignKeyField].ToString().Equals(appEntityData.Data["guid"].ToString()))
                                                                      select e).ToList();
                                        }
                                    }

                                    if (childAppEntityDataList != null && childAppEntityDataList.Count > 0)
                                    {
                                        foreach (AppEntityDataDO childAppEntityData in childAppEntityDataList)
                                        {
                                            // Replaces the child's foreign key with the parent's
                                            // ParentRefField value. For example, a child holding
                                            // parent guid "g1" gets 42 when the parent's
                                            // ParentRefField holds 42.
                                            childAppEntityData.Data[childEntity.EntityForeignKeyField] = appEntityData.Data[childEntity.ParentRefField];
                                            childAppEntityData.RebuildData(loggedInUser, childEntity, childAppEntityData.Data);
                                        }
                                        var x1 = childEntity;
                                        BeginInvokeOnMainThread(() => { dataContext.SetEntityData(x1, x1.Data); });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sub-entities recurse into the same shared save and delete containers, so SubmitData
            // writes all nested changes with a single pair of database calls.
            if (submitEntityResult.subEntities != null && submitEntityResult.subEntities.Count > 0)
            {
                foreach (var subEntity in submitEntityResult.subEntities)
                {
                    UpdateClientEntities(subEntity);
                }
            }
        }

        private string UnWrapExceptionMessage(Exception ex)
        {
            // A ServerFaultException contributes its FullMessage; any other exception contributes
            // its Message.
            if (ex is ServerFaultException)
            {
                return (ex as ServerFaultException).FullMessage;
            }
            return ex.Message;
        }

		private bool IsConnectionFailure(Exception ex)
		{
			// Counts as a connection failure when the exception is a NetworkException, or its
			// message contains "connectfailure" or "network" in any case. For example, "Network is
			// unreachable" matches. Only the exception and its direct inner exception are checked.
			var isOfflineException = new Func<Exception, bool> (exSub => exSub is BraraTor.Error.NetworkException || exSub.Message.ToLower().Contains("connectfailure") || exSub.Message.ToLower().Contains("network"));
			return isOfflineException (ex) || (ex.InnerException != null && isOfflineException (ex.InnerException));
		}
	}
}
