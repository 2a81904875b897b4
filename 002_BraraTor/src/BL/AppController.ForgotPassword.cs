/*
 * Runs a forgot-password request for a page action. It first checks that the server is reachable,
 * then builds the request from the page's controls, shows a loader and calls the service. An Ok
 * status leads into the post-logout login flow. Any other status shows a success toast whose text
 * comes from the server or the status. The loader is hidden again on the main thread however the
 * call ends.
 */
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
            // If this check fails, nothing is sent and control falls through to the
            // NotConnectedException at the end.
            if (Transport.Reachability.IsServerReachable(null))
            {
                // This is resolved outside the try so the finally block can still hide the loader.
                IDialogs dialogs = Resolver.Resolve<IDialogs>();
                IAPCLF.ConnectorForgotPasswordResult result = null;
                try
                {
                    // The payload is built before the loader appears, so an exception here leaves
                    // no loader on screen.
                    var submitSource = await new PendingSubmissionDO(null, null, context, actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, null, null).ReBuildSubmitDataSource(false, true);
                    ServiceClientProxy serviceClient = this.GetServiceClient();


                    // Show loading message
                    string loaderTitle = trigger.GetParam<string>("LoaderTitle", "Working...");
                    // Both loader texts can be overridden by trigger parameters and otherwise fall
                    // back to defaults.
                    string loaderMessage = trigger.GetParam<string>("LoaderMessage", Localization.Strings.loader_forgotpassword);
                    dialogs.ShowLoader(loaderTitle, loaderMessage);

                    result = await serviceClient.ForgotPasswordAsync(submitSource);

                    if (result.status == IAPCLF.ForgotPasswordStatus.Ok)
                    {
                        // On the Ok path no toast is shown, and the loader is hidden only by the
                        // finally block.
                        await ShowAppLoginAfterLogoutAction(actionArgs, trigger, context);
                    }
                    else 
                    {
                        string message = "Password reset successfully";
                        // Text from the server takes priority. With no server text, a CodeSent
                        // status shows the code-sent text instead of the default.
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

                        // The loader is hidden before the toast so the two do not overlap.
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
                    // This runs on every exit, including exceptions. It is marshalled to the UI
                    // thread because the await may resume on another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dialogs.HideLoader();
                    });
                }
            }
            throw new Error.NotConnectedException("You must be connected to the internet in order to reset your password");

        }

        #endregion
    }
}
