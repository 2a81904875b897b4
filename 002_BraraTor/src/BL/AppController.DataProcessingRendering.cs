/*
 * Turns a button trigger into a queued pending submission, deciding from the trigger's execution
 * mode whether it is a plain submit or an upload queued as a submit.
 */
using Miracle.Expressions;
using Miracle.Extensions;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Error;
using BraraTor.UI.Utils;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator;
using BraraTor.UI.Controls;
using BraraTor.Error.Crash;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.MMPServiceClient;
using System.Runtime.ExceptionServices;

namespace BraraTor.BL
{
    public partial class AppController
    {
         
        
        /// <summary>
        /// Returns true for the Submit and Upload modes, which it handles, and false for any other
        /// execution mode.
        /// </summary>
        public async Task<bool> ProcessActiveButton(IMiracleEditableControl sender, TriggerDO trigger, ActionArgs args, PageContext context)
        {
            switch (trigger.ExecutionMode) {
                case Constants.ActionType.Submit: {
                        var pendingSubmit = new PendingSubmissionDO(metaData.AppEntities, loggedInUser, context, sender, args.Action, trigger);
                        // The task from AddPendingSubmission is not awaited, so this returns true
                        // while the submission is still being stored.
                        AddPendingSubmission(pendingSubmit);
                        return true;
                    }
                case Constants.Outcome.Upload: {
                        // An upload raised by a MiracleUploadTrigger control is not queued here.
                        // Any other sender gets a new TriggerDO built from the original with its
                        // mode set to Submit.
                        if (!(sender is MiracleUploadTrigger)) {
                            TriggerDO subTrigger = new TriggerDO(metaData.AppEntities, old: trigger);
                            subTrigger.ExecutionMode = Constants.ActionType.Submit;

                            var pendingSubmit = new PendingSubmissionDO(metaData.AppEntities, loggedInUser, context, sender, args.Action, subTrigger);
                            AddPendingSubmission(pendingSubmit);
                        }
                        return true;
                    }
            }
            return false;
        }

        
        
    }
}
