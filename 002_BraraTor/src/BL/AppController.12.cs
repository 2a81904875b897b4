using XLabs.Ioc;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System.Runtime.CompilerServices;
using Plugin.Media.Abstractions;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.UI;
using BraraTor.Transport;
using BraraTor.Localization;
using IAPCLF = BraraTor.MMPServiceClient;
using Miracle;
using BraraTor.Logging;
using BraraTor.Data;
using BraraTor.UI.Utils;

namespace BraraTor.BL
{
    public partial class AppController
    {

        #region Methods specific to each AppProc type client

        /// <summary>
        /// Executes the forgot password service call.
        /// </summary>
        public async Task<IAPCLF.ConnectorForgotPasswordResult> ExecForgotPassword(ActionArgs actionArgs, TriggerDO trigger, PageContext context)
        {
            // Only attempted when the server is reachable; otherwise this falls through to throw
            // NotConnectedException, so callers must handle that exception as well as the returned
            // result.
            if (Transport.Reachability.IsServerReachable(null))
            {
                // Resolved before the try so the finally block can always hide the loader, even
                // when building the submit source throws.
                IDialogs dialogs = Resolver.Resolve<IDialogs>();
                IAPCLF.ConnectorForgotPasswordResult result = null;
                try
                {
                    // The submit source is built from the page's current controls, so the request
                    // carries the values the user entered on this page.
                    var submitSource = await new PendingSubmissionDO(null, null, context, actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, null, null).ReBuildSubmitDataSource(false, true);
                    ServiceClientProxy serviceClient = this.GetServiceClient();


                    // Show loading message
                    string loaderTitle = trigger.GetParam<string>("LoaderTitle", "Working...");
                    // Trigger parameters override the loader text; the localized string is used
                    // only when the trigger does not supply LoaderMessage.
                    string loaderMessage = trigger.GetParam<string>("LoaderMessage", Localization.Strings.loader_forgotpassword);
                    dialogs.ShowLoader(loaderTitle, loaderMessage);

                    result = await serviceClient.ForgotPasswordAsync(submitSource);

                    // An Ok status signs the user in again instead of showing a toast, so the
                    // loader stays up until the finally block hides it.
                    if (result.status == IAPCLF.ForgotPasswordStatus.Ok)
                    {
                        await ShowAppLoginAfterLogoutAction(actionArgs, trigger, context);
                    }
                    else 
                    {
                        // This default is shown only when the server returns no message and the
                        // status is neither CodeSent nor PasswordSent.
                        string message = "Password reset successfully";
                        // A message from the server takes priority over the built-in status texts.
                        if (!string.IsNullOrEmpty(result.message))
                        {
                            message = result.message;
                        }
                        else
                        {
                            if (result.status == IAPCLF.ForgotPasswordStatus.CodeSent)
                                message = "Password reset code has been sent to you in an email";
                            else if (result.status == IAPCLF.ForgotPasswordStatus.PasswordSent)
                                message = "Your new password has been sent to you in an email";
                        }

                        // Hidden here so the toast is not covered by the loader; the finally block
                        // hides it again, which covers the Ok path and failures.
                        dialogs.HideLoader();
                        await UIUtils.ShowToastAsync("Success", message);
                    }
                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Marshalled to the main thread because the await above may resume on a
                    // background thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            throw new Error.NotConnectedException("You must be connected to the internet in order to reset your password");

        }
        public async Task<bool> SendToServerAsync(PageContext context, ActionArgs actionArgs, TriggerDO trigger, bool retainSubmission,
            bool saveAsDraft, bool submitLater, Action<string, float> OnProgressUpdate = null)
        {
            // A compromised device is handled like an offline one: nothing is sent directly, and
            // the submission is queued only when submitLater is set.
            if (Transport.Reachability.IsServerReachable(null) && !this.DeviceWasCompromised)
            {
                #region Isolate Pending Submission Scope
                {
                    #region Build PendingSubmission
                    PendingSubmissionDO submissionDO = new PendingSubmissionDO(
                        dataContext: this.DataContext,
                        loggedInUser: this.LoggedInUser,
                        context: context,
                        control: actionArgs.Control,
                        action: actionArgs.Action,
                        trigger: trigger);

                    ServiceClientProxy serviceClient = this.GetServiceClient();

                    //tHE SERVER COULD BE UNREACHABLE IN LAST MINUTE 
                    if (!Transport.Reachability.IsServerReachable(null))
                    {
                        // On tablets the message is posted to the main thread; on other idioms it
                        // is shown on the current thread.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                    {
                        UIUtils.ShowMessage(Strings.msg_connection_lost);
                    });
                        }
                        else
                        {
                            UIUtils.ShowMessage(Strings.msg_connection_lost);
                        }

                        return false;
                    }
                    else
                    {
                        //save submission in LocalDB instance
                        submissionDO.TrackingID = await this.db.SavePendingSubmission(submissionDO);

                        // Start submit service in background only if saveAsDraft == false.
                        // If saveAsDraft == true then submit to server must be made by
                        // yet another service that sends submissions not sent (List<PendingSubmissionDO> GetPendingSubmissionList)
                        if (!saveAsDraft && !submitLater && !Device.OS.Equals(TargetPlatform.Windows))
                        {
                            // On this path nothing is sent from here; the background ping below is
                            // what processes the queue.
                            try
                            {
                                ConnectorSubmitDataSource submitSourceBkgrd = await submissionDO.ReBuildSubmitDataSource();
                                ServiceClientProxy serviceClientBkgrd = this.GetServiceClient();
                            }
                            catch (Exception ex)
                            {
                                await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1786 Pending Submission exception", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                throw ex;
                            }
                            finally
                            {
                                // This runs whether or not the rebuild succeeded, so the
                                // background queue is pinged even after a failure.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Tracking failures are swallowed so they cannot stop the
                                    // ping.
                                    try
                                    {
                                        await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1791 BackgroundServicePing", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                    }
                                    catch
                                    {
                                    }
                                    await this.BackgroundServicePing(); // This is where it needs to go to manage the BackgroundQueue.
                                });
                            }

                            // This is queued to the main thread after the ping, so the local
                            // record is deleted from there rather than by this method's caller.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    await InsightsFacade.TrackEventInLocalDB(this.db, submissionDO, submissionDO.TrackingID, "1846 Finally DeletePendingSubmission", this.LoggedInUser, this.dataContext.AppData, submissionDO.PageTitle, submissionDO.PageVersion);
                                }
                                catch
                                {
                                }
                                await this.db.DeletePendingSubmission(submissionDO);
                            });
                        }
                        else
                        {
                            // Drafts, submit-later items and Windows send synchronously here, and
                            // progress is reported through OnProgressUpdate.
                            ConnectorSubmitDataSource submitSource = await submissionDO.ReBuildSubmitDataSource();
                            await serviceClient.SendSubmitData(submitSource, OnProgressUpdate);

                            // Delete ASAP after submission is successful
                            await this.db.DeletePendingSubmission(submissionDO);
                        }
                    }
                    #endregion
                    #endregion
                }
                return true;
            }
            else
            {
                // Without submitLater an offline submission is dropped and the caller gets false.
                if (!submitLater)
                {
                    return false;
                }
                var data = new PendingSubmissionDO(
                    dataContext: this.DataContext,
                    loggedInUser: this.LoggedInUser,
                    context: context,
                    control: actionArgs.Control,
                    action: actionArgs.Action,
                    trigger: trigger);
                // With RecordCount 1 and IsSuccess true, the condition below always gives Saved,
                // which overwrites the Pending status set just before.
                data.RecordCount = 1;
                data.IsSuccess = true;
                data.Status = Constants.PS_Status_Pending;
                int submissionStatus = Convert.ToInt32((data.RecordCount > 0 && data.IsSuccess) ? AppEntityDO.SubmissionStatus.Saved : AppEntityDO.SubmissionStatus.None);
                data.Status = submissionStatus.ToString();
                await db.SavePendingSubmission(data);

                ConnectorSubmitDataSource submitSource = await data.ReBuildSubmitDataSource();
                // Any existing offline node is removed first so AppData does not already hold that
                // key when the same data is nested below.
                if (this.dataContext.AppData.ContainsKey(dataContext.OfflineNodeName))
                {
                    this.dataContext.AppData.Remove(dataContext.OfflineNodeName);
                }
                // The whole AppData dictionary is attached under the offline node name and flagged
                // as an offline submit.
                submitSource.AppData.Add(dataContext.OfflineNodeName, this.dataContext.AppData);
                submitSource.isOfflineSubmit = true;
                await CreateBieSubmission(submitSource);
                return true;
            }

        }

        #endregion
    }
}
