/*
 * Builds the field values for a pending data submission and uploads them. A form handler wraps the
 * submission's input. First, changed values are evaluated against a fresh page context and written
 * into the handler. Next, folder metadata processes keys or is evaluated over that context. A
 * second pass then assigns the final values under their keys or aliases. Finally the submission's
 * data is rebuilt and sent through UploadSubmit, and on success the record is marked synced or
 * deleted by the same retention rule the document upload uses.
 */
using System;
using System.Threading.Tasks;

using Miracle.Expressions;
using Miracle.Collections;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using Xamarin.Forms;
using Miracle.Extensions;
using Newtonsoft.Json;
using BraraTor.Error.Crash;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// 
        ///  ActionDO database submit processing
        /// 
        /// </summary>

        public async Task<bool> SubmitDataAction(PendingSubmissionDO submissionDO, bool isBackground, Action<float> OnProgressUpdate = null)
        {
            var client = GetServiceClient();
            
            bool result = false;

            Exception ex0 = null;

            // Every field write below goes through this handler, which wraps the submission's
            // FormDataIn.
            FormDataDO formHandler = new FormDataDO(submissionDO.FormDataIn);

            ExpressionContext localContext = new ExpressionContext();
            // In Insert mode the data record local is a proxy created from the handler; in every
            // other mode it is the handler itself.
            localContext.Local[Constants.Locals.DataRecord] = 
                submissionDO.ActionDO.DataMode == Constants.SubmitHandler.Insert ? 
                formHandler.CreateProxy() : 
                formHandler;
            localContext.Local[Constants.Locals.Form_Field] = formHandler;
            PageContext pageContext = new PageContext(submissionDO.AppEntities,localContext);


            // The control that raised the submission is looked up once and reused by every
            // evaluation below.
            IMiracleEditableControl ctrl = submissionDO.FindControl();
            foreach (var changedValue in submissionDO.ActionDO.ChangedValues) {
                // A change with no target, or with a bindable target whose ID is null, writes
                // nothing to the handler in this pass. Only PropertyInfoDO targets are assigned,
                // each through a newly built evaluator context.
                if (changedValue.Target == null || (changedValue.Target is IMiracleBindableObject && ((IMiracleBindableObject)changedValue.Target).ID == null)) {
                    EvaluatorContext eContext = new EvaluatorContext(pageContext, ctrl, 0, null, submissionDO.FormDataIn, null, submissionDO.AppEntities);
                    if (changedValue.Target is PropertyInfoDO) {
                        ((PropertyInfoDO)changedValue.Target).Assign(eContext, changedValue.Value);
                    }
                } else {
                    try {
                        // Command changes evaluate only their value. Other targets are evaluated
                        // against the submission's input, so LastAssignedValue holds the result
                        // that is read next.
                        if (changedValue.IsCommand) {
                            changedValue.Target.EvaluateValue(pageContext);
                        } else {
                            changedValue.Target.Evaluate(AppEntities, pageContext, ctrl, 0, null, submissionDO.FormDataIn);
                        }
                    } catch (Exception ex) {
                        throw ex;
                    }
                    var value = changedValue.Target.LastAssignedValue;
                    // The evaluated value is stored under the target's ID converted to a string.
                    formHandler[changedValue.Target.ID.ToString()] = value;
                }
            }
            // The handler is registered again as both the data record local and the form field
            // local before the folder and assignment passes that follow.
            pageContext.AddLocalValue(Constants.Locals.DataRecord, formHandler);
            pageContext.AddLocalValue(Constants.Locals.Form_Field, formHandler);
            // A folder that implements IKeyModifier processes its keys; any other folder is
            // evaluated against the page context with no control.
            foreach (var fm in submissionDO.metaData.Folders.Values) {
                if (fm is IKeyModifier) {
                    ((IKeyModifier)fm).ProcessKeys(pageContext, false, false);
                } else {
                    fm.Evaluate(submissionDO.AppEntities, pageContext, null, 0, null, null);
                }
            }
            EvaluatorContext evalContext = new EvaluatorContext(pageContext, null, 0, null, submissionDO.FormDataIn, null, submissionDO.AppEntities);
            evalContext.Rebind(evalContext.AppEntities, evalContext.ActivePage, null, evalContext.ActiveAssignment, evalContext.Locals);
            IRecordUploader recordUploader = formHandler as IRecordUploader;
            // Second pass: PropertyInfoDO targets are assigned again through the rebound context,
            // and every other non-null target writes its last assigned value into the handler.
            foreach (var changedValue in submissionDO.ActionDO.ChangedValues) {
                if (changedValue.Target is PropertyInfoDO) {
                    ((PropertyInfoDO)changedValue.Target).Assign(evalContext, changedValue.Value);
                } else if (changedValue.Target != null) {
                    object value = changedValue.Target.LastAssignedValue;
                    string key = changedValue.Target.StringID;
                    // When the handler is an IRecordUploader and the target's ID equals its
                    // MemberID, the key becomes the alias for the change's Field. If GetAlias
                    // returns null, the key falls back to StringID.
                    if (recordUploader != null && changedValue.Target is IMiracleBindableObject && ((IMiracleBindableObject)changedValue.Target).ID == ((IMiracleBindableObject)changedValue.Target).MemberID) {
                        key = recordUploader.GetAlias(changedValue.Field as IMiracleBindableObject) ?? key;
                    }
                    // Update mode records values with SetSubmitValue; every other mode writes them
                    // through the indexer.
                    if (submissionDO.ActionDO.DataMode == Constants.SubmitHandler.Update) {
                        formHandler.SetSubmitValue(key, value);
                    } else {
                        formHandler[key] = value;
                    }
                }
            }


            // RebuildData runs after all field writes and before DataDO.FormDataIn is read for the
            // upload.
            await submissionDO.RebuildData();
            Action<float> progressFn = null;
            // As with document uploads, progress is reported only for foreground calls.
            if (!isBackground && OnProgressUpdate != null) {
                progressFn = (progress) => {
                    OnProgressUpdate(progress);
                };
            }
            // No try surrounds the evaluations or this upload, so their exceptions reach the
            // caller without being recorded on the submission.
            var response = await UploadSubmit(submissionDO.ActionDO.DataType,submissionDO.ActionDO.ID, submissionDO.ActionDO.DataMode, submissionDO.ServiceID, submissionDO.DataDO.FormDataIn, onProgress: progressFn);
            result = response.success;
            if (result) {
                // Same retention rule as the document upload: above TimeSpan.MinValue the record
                // is kept as synced; otherwise it is deleted.
                if(metaData.KeepSyncedSubmissionsFor>TimeSpan.MinValue) {
                    submissionDO.Synced = true;
                    submissionDO.SyncedOn = DateTime.Now;
                    submissionDO.HasFatalError = false;
                    submissionDO.FatalError = null;
                    await db.SavePendingSubmission(submissionDO).ConfigureAwait(false);
                } else {
                    await db.DeletePendingSubmission(submissionDO).ConfigureAwait(false);
                }
            }
            if (isBackground && ex0 != null) {
                submissionDO.HasFatalError = true;
                submissionDO.FatalError = UnWrapExceptionMessage(ex0);
                submissionDO.StackTrace = GenerateStackTrace(ex0);
                submissionDO.SyncedOn = DateTime.Now;
                await db.SavePendingSubmission(submissionDO).ConfigureAwait(false);
            }
            
            return result;
        }

    }
}
