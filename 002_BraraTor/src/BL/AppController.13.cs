using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Data.Repositories;
using BraraTor.Error;
using BraraTor.Logging;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Controls.Repeater;
using BraraTor.UI.Forms;
using BraraTor.UI.UIStates;
using BraraTor.Views.UI.UIStates;
using Miracle.Assembly;
using Miracle.Collections;
using Miracle.Expressions;
using Miracle.Picture;
using Miracle.Plugins;
using Miracle.Serialization;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;

namespace BraraTor.BL
{
	public partial class AppController
	{

		/// <summary>
		/// Saves the submission locally, then either sends it now, queues it for later, or keeps it
		/// as a draft. Returns false when an immediate send reports failure; in that case the
		/// entity data created for it is deleted in the finally block.
		/// </summary>
		async public Task<bool> SaveOrSubmitDataAction(ActionArgs actionArgs, TriggerDO trigger,
			                             PageContext context, bool saveAsDraft,
			                             bool submitLater = false, 
			                             Action<string, float> OnProgressUpdate = null, 
			                             bool retainSubmission = false)
		{
			PendingSubmissionDO submissionDO = null;
			// Starts true so that draft and submit-later paths count as success. Only SubmitData
			// or the catch block can set it to false, and false is what triggers cleanup in
			// finally.
			bool _finally = true;
			bool throwException = false;
			try
			{
				AppEntityDO _appEntityDO = null;
				AppEntityDataDO _appEntityDataDO = null;
				Dictionary<string, object> _ExtraData = null;
				if (context.In.SelectedItem != null)
				{
					if (context.In.SelectedItem is EntityContext)
					{
						EntityContext _entityContext = context.In.SelectedItem as EntityContext;
						_appEntityDO = _entityContext.EntityDO;
						_appEntityDataDO = _entityContext.EntityDataDO;
					}
					else if (context.In.SelectedItem is Dictionary<string, object>)
					{
						_ExtraData = context.In.SelectedItem as Dictionary<string, object>;
					}
					else if (context.In.SelectedItem is DictionaryContext<object>)
					{
						_ExtraData = (Dictionary<string, object>)(context.In.SelectedItem as DictionaryContext<object>).Source;
					}
				}

				ControlDO _ControlDO = null;
				ActionDO _ActionDO = null;

				if (actionArgs != null)
				{
					_ControlDO = actionArgs.Control;
					_ActionDO = actionArgs.Action;
				}

				if (context.SubmissionDO != null)
				{
					submissionDO = context.SubmissionDO;
					submissionDO.FormRequestToken = null;//this is causing problem when editing a submission which was created with a request link
					// An existing submission from the context is re-initialized with the current
					// page state rather than replaced, so it keeps its identity and tracking ID.
					submissionDO.Initialize(metaData.AppEntities, context, _ControlDO, _ActionDO, trigger, _appEntityDO, _appEntityDataDO, context.Controls, _ExtraData);
					try
					{
						// Tracking calls are wrapped in empty catches so that a logging failure
						// never stops the save or submit.
						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
														"1704 submissionDO.Initialized",
														loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
					}
					catch { }
				}
				else
				{
					submissionDO = new PendingSubmissionDO(metaData.AppEntities, loggedInUser,
																context, _ControlDO, _ActionDO, trigger, _appEntityDO,
																_appEntityDataDO, context.Controls, _ExtraData,
	                                                            actionArgs == null? null : actionArgs.PageContext as RepeaterContext);
					//outside _layoutController.Context as it is subset of page context
					if (saveAsDraft)
						context.SubmissionDO = submissionDO;
                
	                try
	                {
						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                    "1713 submissionDO.Created",
	                                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
	                }
	                catch { }
				}

				//set entity data available in local db (install+update) in order to determine sequence of dependent entities 
				if (!saveAsDraft && metaData.EnableLocalEntitySync)
				{
					// Runs only for real submissions with local entity sync on. The evaluated
					// entity map replaces DataGuid, and SubmissionEntities is cleared after it has
					// been used.
					var dict = EvaluateSubmissionEntities(submissionDO, trigger);
					submissionDO.DataDO.DataGuid = dict;
					submissionDO.SubmissionEntities = null;
				}
				
				try
				{
					await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
													"1723 ReBuildSubmitDataSource",
													loggedInUser, dataContext.AppData,submissionDO.PageTitle, submissionDO.PageVersion);
				}
				catch { }
                await submissionDO.ReBuildSubmitDataSource(true);

				submissionDO.Draft = saveAsDraft;
				submissionDO.Editing = false;
				submissionDO.UpdatedOn = DateTime.Now;
				int attachmentLimit = -1;
				int attachmentsCount = 0;
				long attachmentsSize = 0;

				try
				{
					// If no "maxPageImages" setting exists, FirstOrDefault returns a default pair
					// with a null Value, so the limit stays -1, meaning no limit. A non-numeric
					// value throws, and the empty catch also leaves the limit at -1.
					var maxPageAttachmentsValue = context.Settings.Where(item => item.Key == "maxPageImages").FirstOrDefault();
					var sValue = maxPageAttachmentsValue.Value;
					if (sValue != null)
						attachmentLimit = Int32.Parse(sValue.ToString());

					foreach (KeyValuePair<int, List<FileData>> pair in submissionDO.DataDO.PendingFiles)
					{
						// Every file counts toward the total size, including signatures. Signature
						// lists are left out only of the attachment count.
						foreach (FileData file in pair.Value.ToArray())
							attachmentsSize += file.FileSize;
						if (pair.Value.Count > 0 && !(pair.Value.FirstOrDefault() is BraraTor.UI.Controls.MiracleSignaturePad.SignatureData))
						{
							attachmentsCount += pair.Value.Count;	
						}
					}
				}
				catch { }

				// The count limit applies only to real submissions; drafts may exceed it. The size
				// limit below applies to drafts as well.
				if (!saveAsDraft && attachmentLimit != -1 && attachmentsCount > attachmentLimit)
					throw new Exception("You can attach maximum " + attachmentLimit + " attachments");

				// Converts bytes to MB. For example, 5,242,880 bytes gives 5.0 MB.
				var attachmentSizeMB = attachmentsSize / 1024.0 / 1024.0;

				if (attachmentSizeMB > AppShellConfig.Settings.TotalAttachmentSizeLimitInMB)
				{
					throw new Exception("Your attachment file size of " + Math.Round(attachmentSizeMB, 2) + "mb exceeds max file upload limit of " + AppShellConfig.Settings.TotalAttachmentSizeLimitInMB + "mb");
				}

				if (submissionDO.isClone)
				{
					submissionDO.isClone = false;
				}
                try
                {
    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                                "1759 db.SavePendingSubmission",
                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
				// The true flag replaces earlier stored records, so this submission is persisted
				// before any network attempt. A send failure therefore does not lose the data.
				await db.SavePendingSubmission(submissionDO, true); //this delete all previous records before saving this submissionDO
					
				if (!saveAsDraft && !submitLater)
				{
					if (Reachability.IsServerReachable())
					{
						// The third argument marks the submission as new when it was not loaded
						// from the context.
						_finally = await SubmitData(submissionDO, false, context.SubmissionDO == null, OnProgressUpdate, retainSubmission).ConfigureAwait(continueOnCapturedContext: false);
					}
					else
					{
						try
						{
							await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                                  "1773 You must be connected to the internet in order to submit data",
	                                                                  loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
						}
						catch { }
						// The submission has already been saved locally. The thrown exception goes
						// through the catch block, which sets _finally to false, so cleanup still
						// runs.
						throw new NotConnectedException("You must be connected to the internet in order to submit data");
					}
					if (_finally && context.SubmissionDO == null)
					{
						submissionDO.QueuedOn = DateTime.Now;
					}
				}
				else if (!saveAsDraft)
				{
					_finally = true;
					// Started without awaiting so that submit-later returns at once. Exceptions
					// inside this task are not observed here.
					new Task(() =>
					{
						MiracleConnector.ConfirmEntityDataCreation(submissionDO);
					}).Start(); //do not await
				}

				// A DateTime.MinValue QueuedOn marks a submission that has not yet been queued.
				// Stamping it and saving again records the queue time for any real submission that
				// has not yet been stamped.
				if (!saveAsDraft && submissionDO.QueuedOn == DateTime.MinValue)
				{
					submissionDO.QueuedOn = DateTime.Now; ;
	                try
	                {
	    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
	                                                                "1817 db.SavePendingSubmission",
	                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
	                }
	                catch { }
	                await db.SavePendingSubmission(submissionDO, true);
				}

                try
                {
    				await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                                "1820 LoadPendingSubmissions",
                                                                loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
                await LoadPendingSubmissions();

				// The context keeps its submission only for drafts or failed sends, so a failed
				// submission can be edited and retried.
				if (_finally && !saveAsDraft)
					context.SubmissionDO = null;

				return _finally;
			}
			catch (Exception ex)
			{
                try
                {
					// If the constructor or Initialize threw, submissionDO may be null here. The
					// resulting exception is swallowed by the empty catch.
					await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                                                    "1828 Error SaveOrSubmitDataAction:"+ex.Message,
                                                    loggedInUser, dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                }
                catch { }
				_finally = false;
				throwException = true;
				// Rethrowing with "throw ex" resets the stack trace.
				throw ex;
			}
			finally
			{
				if (submissionDO != null)
				{
					if (!_finally)
					{
                        try
                        {
    						await InsightsFacade.TrackEventInLocalDB(db, submissionDO, submissionDO.TrackingID,
                    										"1839 Finally DeleteEntityDataOfPendingSubmission",
                    										loggedInUser, dataContext.AppData,submissionDO.PageTitle, submissionDO.PageVersion);
                        }
                        catch { }
						DeleteEntityDataOfPendingSubmission(submissionDO);
					}

					// The context is refreshed after any error, and after a successful immediate
					// send that is not retained. It is marshalled to the main thread because the
					// await above may resume off the UI thread.
					if (throwException || (!saveAsDraft && !submitLater && !retainSubmission))
						BeginInvokeOnMainThread(() =>
						{
							//may be when AddMeTo submission fails - context shows wrong username as context is not updated properly
							context.Refresh();
						});
				}
			}
		}
	}
}
