/*
 * Uploads a queued file submission to the service and records the outcome on the submission. The
 * file's ID, type and path are read from the submission's rebuilt form data. Progress is reported
 * only for foreground calls. On success the record is either marked synced or deleted, depending
 * on the retention setting. A failure is stored on the record only for background runs and is then
 * rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using BraraTor.Localization;
using BraraTor.UI.Utils;

using Miracle.Expressions;
using Miracle.Collections;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Diagnostics;
using Plugin.Geolocator;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.Transport;
using XLabs.Ioc;

namespace BraraTor.BL
{
    public partial class AppController
    {
        private async Task<bool> UploadDocumentAction(PendingSubmissionDO submissionDO, bool isBackground, Action<float> OnProgressUpdate = null)
        {
            var client = GetServiceClient();

            bool result = false;
            Exception ex0 = null;

            // RebuildData must finish before FormDataIn is read. The ID, Type and FilePath keys
            // are expected there, as UploadMMPFile stores them.
            await submissionDO.RebuildData();
            
            var id = submissionDO.DataDO.FormDataIn["ID"].ToString();
            var type = submissionDO.DataDO.FormDataIn["Type"].ToString();
            var path = submissionDO.DataDO.FormDataIn["FilePath"].ToString();

            try {
                Action<float> progressFn = null;
                // The progress callback is wired only for foreground uploads; a background run
                // reports no progress even when a callback is passed.
                if (!isBackground && OnProgressUpdate != null) {
                    progressFn = (progress) => {
                        OnProgressUpdate(progress);
                    };
                }
                var response = await StartUploadAsync(path, submissionDO.ServiceID, id, type, submissionDO.PageControlID, submissionDO.FormRequestToken, progressFn);
                result = response.success;
                if (result) {
                    // Any retention span above TimeSpan.MinValue keeps the record as synced
                    // history with its error fields cleared; otherwise the record is deleted from
                    // the database.
                    if (metaData.KeepSyncedSubmissionsFor > TimeSpan.MinValue) {
                        submissionDO.Synced = true;
                        submissionDO.SyncedOn = DateTime.Now;
                        submissionDO.HasFatalError = false;
                        submissionDO.FatalError = null;
                        await db.SavePendingSubmission(submissionDO).ConfigureAwait(false);
                    } else {
                        await db.DeletePendingSubmission(submissionDO).ConfigureAwait(false);
                    }
                }
            } catch (Exception ex) {
                // The exception is held so the failure can be written to the record before it is
                // rethrown outside the try.
                ex0 = ex;
            }
            if (ex0 != null) {
                // Only background runs write the failure onto the record. Setting HasFatalError
                // makes the sync loop's candidate filter skip this record on later passes.
                if (isBackground) {
                    submissionDO.HasFatalError = true;
                    submissionDO.FatalError = UnWrapExceptionMessage(ex0);
                    submissionDO.StackTrace = GenerateStackTrace(ex0);
                    submissionDO.SyncedOn = DateTime.Now;
                    await db.SavePendingSubmission(submissionDO).ConfigureAwait(false);
                }
                // The caller still sees the failure; the stored StackTrace was taken from ex0
                // before this rethrow.
                throw ex0;
            }

            return result;
        }
    }
}
