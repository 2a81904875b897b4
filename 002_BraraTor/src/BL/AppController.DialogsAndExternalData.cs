/*
 * Runs trigger-driven actions, with each setting read from the TriggerDO through GetParam or
 * GetJSONParam and a default. Prompt and confirm dialogs go to the IDialogs service from the XLabs
 * resolver. Task creation shows a loader and ends with a toast. External loading either syncs a
 * named app entity with the server and returns the page context's copy of it, or fetches a URL,
 * parses the reply and stores it as a variable. String settings can be evaluated as expressions
 * against the ActionArgs, and Expression returns null instead of throwing, which the filter
 * substitution relies on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Linq;

using Newtonsoft.Json;
using Xamarin.Forms;

using Miracle;
using Miracle.Collections;
using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Bindings;
using BraraTor.Error;
using BraraTor.Data.Serialization;
using XLabs.Serialization;
using XLabs.Ioc;
using Miracle.Expressions;
using BraraTor.Platform;
using BraraTor.UI;
using BraraTor.UI.Utils;
using Plugin.Geolocator;
using Microsoft.AppCenter.Crashes;
using Toasts.Forms.Plugin.Abstractions;
using BraraTor.MMPServiceClient;
using Xamarin.Forms.Xaml;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Each of the three texts is null when the trigger lacks it; args is not read, and the
        /// method completes when the dialog service's Prompt task completes.
        /// </summary>
        private async Task showPrompt(TriggerDO trigger, ActionArgs args) {
            string title = trigger.GetParam<string>("Title", null);
            string message = trigger.GetParam<string>("Message", null);
            string buttonText = trigger.GetParam<string>("ButtonText", null);
            await XLabs.Ioc.Resolver.Resolve<IDialogs>().Prompt(title, message , buttonText);
        }

        /// <summary>
        /// The true or false answer comes straight from the dialog service's Confirm; any of the
        /// four texts may be null if the trigger omits it.
        /// </summary>
        private async Task<bool> showConfirm(TriggerDO trigger, ActionArgs args) {
            string title = trigger.GetParam<string>("Title", null);
            string message = trigger.GetParam<string>("Message", null);
            string positiveText = trigger.GetParam<string>("PositiveText", null);
            string negativeText = trigger.GetParam<string>("NegativeText", null);
            return await XLabs.Ioc.Resolver.Resolve<IDialogs>().Confirm(title, message , positiveText, negativeText);
        }

        /// <summary>
        /// Being async void, callers can neither await this nor see its exceptions, so every
        /// failure path is caught below and turned into an error toast. The loader is queued onto
        /// the UI thread because this may run off it.
        /// </summary>
        private async void createTaskWithProgress(TriggerDO trigger, ActionArgs args)
        {
            Device.BeginInvokeOnMainThread(() => {
                                    XLabs.Ioc.Resolver.Resolve<IDialogs>()
                                          .ShowLoader("Please Wait", "Creating Task...", -1);
                                });
            try{
                // Each value comes from GetCreateTaskParam using a parameter name and a control
                // property name. Unboxing a null into DateTime or bool throws, which lands in the
                // catch and shows an error toast.
                string title = (string)GetCreateTaskParam(args, trigger, "Title", "Text");
                string description = (string)GetCreateTaskParam(args, trigger, "Description", "Text");
                DateTime dueDate = (DateTime)GetCreateTaskParam(args, trigger, "DueDate", "Date");
                string assignedTo = (string)GetCreateTaskParam(args, trigger, "AssignedTo", "SelectedConnectorUsers");
                bool isApproval = (bool)GetCreateTaskParam(args, trigger, "ApprovalTask", "IsToggled");
                var results = await CreateTask(title, description, assignedTo, isApproval, dueDate);

                // The status check ignores case, so "Success" and "SUCCESS" both pass. Any other
                // status hides the loader and rethrows results.error so the catch shows its
                // message.
                if(results.statusResult.ToLower() != "success"){
                    Device.BeginInvokeOnMainThread(() => {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
                });
                    throw results.error;
                }
                Device.BeginInvokeOnMainThread(() => {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
                });
                // The success toast is shown for 1500 ms, after the loader has been queued for
                // hiding.
                UIUtils.ShowToast("Success", "Task Created Successfully", ToastNotificationType.Success, 1500);

            }catch(Exception exc){
                // On the failure path the loader hide is queued a second time, and the exception's
                // message is shown for 3000 ms.
                Device.BeginInvokeOnMainThread(() => {
                    XLabs.Ioc.Resolver.Resolve<IDialogs>().HideLoader();
                    UIUtils.ShowToast("Task Creation Failure", exc.Message, ToastNotificationType.Error, 3000);
                });
            }
        }


        /// <summary>
        /// Returns null without fetching anything if storage permission is refused. FetchType
        /// chooses the branch, and any unknown value falls through to the URL fetch.
        /// </summary>
        private async Task<object> loadDataFromExternal(PageContext context, TriggerDO trigger, ActionArgs args, Action<float> progressUpdate) {

            if(!await BraraTor.Platform.DevicePermissionManager.getInstance().GetPermissionAsync(Plugin.Permissions.Abstractions.Permission.Storage, "Storage Permission Denied", "Access to storage is necessary for this app. Please change your storage permission setting from Settings > Application > Telranix Transform > Permissions.")){
                return null;
            }

            var fetchType = trigger.GetParam<string>("FetchType", "Url");

            switch(fetchType){
                case "Entity":
                string entityName = trigger.GetParam<string>("EntityName", null);
                AppEntityDO src = null;
                // Entity names match without regard to case; a missing name or one with no
                // matching entity throws.
                if(entityName == null || (src = metaData.AppEntities.FirstOrDefault(t=>t.Name.ToLower() == entityName.ToLower()))==null){
                    throw new InvalidOperationException("Invalid Entity Name");
                }

                //Read Filters
                var prms = trigger.GetJSONParam<Dictionary<string, string>>("Filters", null);
                Dictionary<string, string> paramList = null;
                if(prms!=null){
                    paramList = new Dictionary<string, string>();
                    foreach(var entry in prms){
                        // A "where" filter, in any case, stays literal text and only its ##...##
                        // parts are evaluated. For "A = ##e##" the result is "A = " followed by
                        // the string form of e. Other filter values are evaluated whole.
                        if(entry.Key.ToLower() == "where"){
                            //Scan expression if exists.
                            var exprs = entry.Value;
                            // The lazy .+? makes "##a## and ##b##" give two matches rather than
                            // one spanning both.
                            foreach(var expr in new System.Text.RegularExpressions.Regex("##(.+?)##").Matches(exprs)){
                                var exprResult = Expression(expr.ToString().Replace("##", ""), args, false);
                                // Replace swaps every copy of the matched text at once. When
                                // Expression returns null, Replace with a null new value deletes
                                // the ## part.
                                exprs = exprs.Replace(expr.ToString(), exprResult == null ? null: exprResult?.ToString());
                            }
                            paramList.Add(entry.Key, exprs);
                        }else{
                            paramList.Add(entry.Key, ExpressionWithFallback<string>(entry.Value, args, false));
                        }
                    }
                }



                //Check if there are any pending submissions
                SyncEntityStatus res = null;
                // res stays null, and no sync toast is shown, when the background service is
                // running or when submissions are still pending after the ping.
                if(await IsEntityPendingSubmissionInQueue(src)){
                    //Send all submissions before download
                    if(backgroundServiceRunning){
                        //Background syncing is running. Just show toast message
                        await UIUtils.ShowToastAsync("Warning", "The background job is submitting data. Please wait for a while and then try again.", ToastNotificationType.Warning, 4000);
                    }else{
                        //Foreground syncing
                        UIUtils.ShowToast(src.DisplayName, "Pending submissions are being synced. Your data will be updated and retrieved shortly.", ToastNotificationType.Warning, 3000);
                        // The ping is awaited, then the queue is checked again, and the server
                        // load runs only if the queue is now empty.
                        await BackgroundServicePing();
                        if(!await IsEntityPendingSubmissionInQueue(src)){
                            //All pending submissions are synced.
                            res = await LoadAppEntityDataFromServer(src, paramList);
                        } else {
                            UIUtils.ShowToast(src.DisplayName, "Some Pending submissions could not sync. Please evaluate pending submission manually before trying to get data from server.", ToastNotificationType.Error, 4000);
                        }
                    }
                }else{
                    //There are no any pending submission.
                    if(backgroundServiceRunning){
                        //Background syncing is running. Just show toast message
                        await UIUtils.ShowToastAsync("Warning", "The background job is submitting data. Please wait for a while and then try again.", ToastNotificationType.Warning, 4000);
                    }else{
                        //Foreground syncing
                        res = await LoadAppEntityDataFromServer(src, paramList);
                    }
                }

                if(res != null){
                   string downloadMessage = string.Empty;
                    string uploadMessage = string.Empty;
                    string syncMessage = string.Empty;
                    var messageType = ToastNotificationType.Success;

                    switch(res.SyncType){
                        case SyncType.Download:
                            // A download counts as a success only when there is at least one item
                            // and every item succeeded. For example, 5 of 5 succeeds, while 3 of 5
                            // reports failure with SyncMessage. A total of 0 leaves the text
                            // empty, which later becomes "Already synced".
                            if(res.TotalCount<=res.SuccessCount && res.TotalCount>0){
                                downloadMessage = "Synced successfully\n";
                            }else if(res.TotalCount>0){
                                downloadMessage = "Sync failure.\n" + res.SyncMessage;
                                messageType = ToastNotificationType.Warning;
                            }
                            break;
                        case SyncType.Upload:
                            if(res.TotalCount<=res.SuccessCount && res.TotalCount>0){
                                uploadMessage = "Uploaded successfully";
                            }else if(res.TotalCount>0){
                                uploadMessage = "Upload Failure. ";
                                // If every item is still submitting, the text becomes "Already
                                // Submitting.". Otherwise, with more than one item and some
                                // failures, counts are added, as in "Upload Failure. 2 out of 5
                                // have failed."
                                if(res.TotalCount==res.SubmittingCount){
                                    uploadMessage = "Already Submitting. ";
                                }
                                else if(res.TotalCount>1 && res.FailedCount>0){
                                    uploadMessage += res.FailedCount + " out of " + res.TotalCount +" have failed.";
                                }
                                // A failed upload raises the toast level to Warning, or to Error
                                // if it was already Warning.
                                if (messageType == ToastNotificationType.Warning){
                                    messageType = ToastNotificationType.Error;
                                }else{
                                    messageType = ToastNotificationType.Warning;                                    
                                }
                            }
                            break;
                        case SyncType.Error:
                            syncMessage = res.SyncMessage;
                            messageType = ToastNotificationType.Error;
                            break;
                    };
                    // For any one SyncType at most one of the three parts is filled, so the format
                    // just picks that part.
                    string fullMessage = string.Format("{0}{1}{2}", downloadMessage, uploadMessage, syncMessage);
                    if( string.IsNullOrEmpty(fullMessage) ){
                        fullMessage = "Already synced";
                    }
                    // The toast appears only when the result asks for it and DOUtils does not
                    // classify the text as a forced-update error.
                    if(res.isShowToastMessage && !DOUtils.CheckErrorForceUpdate(fullMessage)){
                        UIUtils.ShowToast(src.DisplayName, fullMessage, messageType, 2000);
                    }
                }

                // The page context's data for the entity is returned whether or not a sync took
                // place, so skipped syncs still yield locally held data.
                return context.Entity[entityName];

                case "Url":
                default:
                // DataKey defaults to the trigger name with spaces turned into hyphens, so "Load
                // Orders" becomes "Load-Orders".
                var dataKey = trigger.GetParam<string>("DataKey", trigger.TriggerName.Replace(" ", "-"));
                var dataUrl = trigger.GetParam<string>("URL", null);
                var method = trigger.GetParam<string>("Method", "GET");
                var format = trigger.GetParam<string>("Format", "JSON");
                var scope = trigger.GetParam<string>("Scope", "Local");
                var paramDict = trigger.GetJSONParam<Dictionary<string, string>>("Params", null);
                DataContext.GetInstance(false);
                string url = null;
                if(dataUrl!=null){
                    // The URL text can itself be an expression, evaluated against args before the
                    // request.
                    url = ExpressionWithFallback<string>(dataUrl, args, false);
                }
                object result = null;
                // The request and the parsing run on the thread pool, and an exception from the
                // lambda surfaces at this await.
                await Task.Run(async () =>
                {
                    try{
                        Stream resTask;
                        // Any method other than GET, in any case, sends a POST of Params as
                        // form-encoded content, with an empty dictionary when Params is absent.
                        if(method.Equals("GET", StringComparison.OrdinalIgnoreCase)){
                            resTask = await GetServiceClient().DownloadData(loggedInUser, url, paramDict, null, false);
                        }else{
                            resTask = await GetServiceClient().SendPostRequestForStream(loggedInUser, url, new System.Net.Http.FormUrlEncodedContent(paramDict ?? new Dictionary<string, string>()), false);
                        }
                        // JSON is deserialized with no target type, which gives a Newtonsoft token
                        // tree. An unknown format leaves result null, and that null is still
                        // stored.
                        if (format.Equals("JSON", StringComparison.OrdinalIgnoreCase)){
                            var json = new StreamReader(resTask).ReadToEnd();
                            result = JsonConvert.DeserializeObject(json);
                        }else if (format.Equals("XML", StringComparison.OrdinalIgnoreCase)){
                            result = BraraTor.Data.Serialization.XmlNode.Parse(resTask);
                        }else{
                            result = null;
                        }
                    }catch(Exception e){
                        // A DownloadFailureException that has an inner exception is rethrown as a
                        // new one carrying the inner exception's message. Every other exception is
                        // rethrown unchanged.
                        if(e is DownloadFailureException ){
                            if(e.InnerException!=null){
                                DownloadFailureException dfe = new DownloadFailureException(e.InnerException.Message, e.InnerException);
                                throw dfe;
                            }else{
                                throw;
                            }
                        }else{
                            throw;
                        }
                    }
                });
                // The parsed result is stored under dataKey in the given scope before it is
                // returned.
                await SetVar(dataKey, result, scope, context);
                return result;
            }
        }

        /// <summary>
        /// Builds expression data from the text and args and evaluates it against context. Any
        /// exception yields null, so callers cannot tell a failure from a null result.
        /// </summary>
        internal static object Expression(string expression, ActionArgs args, bool monitor = false, object context = null)
        {
            try
            {
                ExpressionData data = BuildExpressionData(expression, args, monitor);
                return ExpressionEngine.Eval<object>(context, data);
            }
            catch (Exception)
            {
                //ignore
            }
            return null;
        }
    }
}
