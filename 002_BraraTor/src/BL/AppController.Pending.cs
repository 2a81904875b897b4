/*
 * Routes a pending submission to the data submit path or the document upload path according to its
 * trigger's target outcome, and starts a periodic sync timer.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Timers;

using Miracle.Expressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DTO;
using BraraTor.Error;
using BraraTor.UI;
using BraraTor.UI.Utils;
using BraraTor.UI.Modal;

using Miracle.Collections;
using Miracle.Extensions;
using Newtonsoft.Json;
using BraraTor.Error.Crash;
using BraraTor.Transport;
using XLabs.Ioc;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// 
        ///  Fetch AssyncTask / Pending loading
        /// 
        /// </summary>

        public Task<bool> SubmitNewPendingState(PendingSubmissionDO submissionDO, bool isBackground, Action<float> OnProgressUpdate = null)
        {
            // A submission missing its action or trigger, or with any other outcome, completes
            // with false without contacting the service.
            if (submissionDO.ActionDO != null && submissionDO.TriggerDO != null) {
                switch (submissionDO.TriggerDO.TargetOutcome) {
                    case Constants.Outcome.Submit: {
                        // The task is returned rather than awaited, so its exceptions surface when
                        // the caller awaits it.
                        return SubmitDataAction(submissionDO, isBackground, OnProgressUpdate);
                    }
                    case Constants.Outcome.Upload: {
                        return UploadDocumentAction(submissionDO, isBackground, OnProgressUpdate);
                    }
                }
            }
            return Task.FromResult(false);
        }

        

        public void StartSyncTimer()
        {
            // Registers SyncDataTimer under the name "Sync" with an interval value of 5000.
            StartTimer("Sync", 5000, SyncDataTimer);
        }

        protected Task SyncDataTimer(Timer source)
        {
            // Completes at once without doing any work.
            return Task.FromResult(true);
        }
    }
}
