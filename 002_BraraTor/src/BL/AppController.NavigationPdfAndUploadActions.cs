/*
 * Handles page dismissal, sends form values in a PDF email request, opens trigger target pages and
 * uploads a picked file. ProcessSubmitAction collects the values of visible or hidden editable
 * controls into a string map for the request. UploadMMPFile stores the file as a pending
 * submission and uploads it at once through UploadDocumentAction. It then deletes the record
 * whatever the outcome and reloads the pending list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Miracle.Expressions;
using Newtonsoft.Json;
using Xamarin.Forms;

using BraraTor.Data;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.Localization;
using BraraTor.Error;
using BraraTor.Data.Bindings;
using BraraTor.Data.Models;
using BraraTor.Data.DO;

namespace BraraTor.BL
{
    public partial class AppController
    {
        public async Task HandleChangedPage(PageContext context)
        {
            if (navigation != null) {
                // A modal context is popped from the modal stack; any other context pops the
                // regular stack.
                if (context != null && context.IsModal) {
                    await navigation.PopModalAsync();
                } else {
                    // When the page shows a selected TaskDO and at least two pages are stacked,
                    // the page just below the top is removed before popping. The pop therefore
                    // goes back two levels; for example, [A, B, C] ends as [A].
                    if (context != null && context.In != null && context.In.SelectedItem != null && context.In.SelectedItem is TaskDO && navigation.NavigationStack.Count>=2) {
                        navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                    }
                    await navigation.PopAsync();
                }
            }
        }

        public async Task<bool> ProcessSubmitAction(ActionArgs args, PageContext context)
        {
            try {
                var client = GetServiceClient();
                var param = new Dictionary<string, string>();
                foreach (var key in context.Controls.Keys) {
                    // Only editable controls contribute values. The casts below require each of
                    // them to also be a bindable object and a View.
                    if (context.Controls[key] is IMiracleEditableControl) {
                        IMiracleEditableControl c = (IMiracleEditableControl)context.Controls[key];
                        IMiracleBindableObject bindableObject = context.Controls[key] as IMiracleBindableObject;
                        View current = (View)context.Controls[key];
                        bool vis = bindableObject.IsVisible;
                        // The check climbs the View parents until one is hidden or a non-View
                        // parent is reached. Any hidden ancestor makes the control count as not
                        // visible.
                        while (current.Parent != null && current.Parent is View && vis) {
                            current = (View)current.Parent;
                            vis = current.IsVisible;
                        }
                        // Controls flagged IsHidden are included even when not shown, visible
                        // controls are included, and null values are skipped. param.Add throws on
                        // a duplicate ID.
                        if (bindableObject.IsHidden || vis) {
                            object obj = c.GetValue();
                            if (obj != null) {
                                param.Add(bindableObject.ID.ToString(), obj.ToString());
                            }
                        }
                    }
                }

                // The request is addressed to the logged-in user's email and carries the action's
                // app ID.
                var sRequest = new MMPServiceClient.sendPDFEMailRequest() {
                    appID = args.Action.AppID,
                    emailAddress = loggedInUser.Email,
                    data = param
                };

                bool result = await client.SendPDFEmailAsync(loggedInUser, sRequest);
                // The confirmation alert appears only on success; the boolean is returned in
                // either case.
                if (result){
                    await context.UIPage.DisplayAlert(Strings.form_submit_title, Strings.form_submit_message, Strings.form_submit_ok);
                }
                return result;
            } catch (NetworkException nex) {
                throw nex;
            } catch (Exception ex) {
                throw ex;
            }
        }

        #region Native device actions

        /// <summary>
        /// Logs out with cancellation disabled, so the authentication page becomes the only page on
        /// the stack.
        /// </summary>
        private async Task Logout()
        {
            await Logout(false);
        }

        private async Task DisplayPageAction(PageContext context, TriggerDO trigger, ActionArgs args)
        {
            if (trigger.TargetPage <= 0) {
                throw new Exception("No target page specified.");
            }

            string displayType = trigger.GetParam<string>("Mode", "Default");

            // SetUserInfoAction runs before the page is opened; Mode then chooses modal, main or
            // normal display.
            await SetUserInfoAction(args, trigger, context);

            // ResetNavigation is honoured only in Main mode, where it clears the pages beneath the
            // new one; every other mode passes false.
            bool resetNavigation = displayType == "Main"
                ? trigger.GetParam<bool>("ResetNavigation", false)
                : false;

            await PrepareAndShowPage(trigger.TargetPage, context, null, displayType == "Modal", displayType == "Main", resetNavigation);
        }

        private async Task<bool> UploadMMPFile(ActionArgs actionArgs, PageContext context, TriggerDO trigger)
        {
            try {

                var data = new Dictionary<string, object>();
                string fileName = null, fileExt = null, filePath = null;
                MiracleImagePicker control = null;
                PendingSubmissionDO submitDO;
                // For an uploader control, the name and extension come from its FilePath, and the
                // extension keeps its leading dot, unlike the image picker branch, which strips
                // it.
                if (actionArgs.UIControl is MiracleUploader) {
                    MiracleUploader uploader = (MiracleUploader)actionArgs.UIControl;
                    fileName = System.IO.Path.GetFileNameWithoutExtension(uploader.FilePath);
                    fileExt = System.IO.Path.GetExtension(uploader.FilePath);
                } else {
                    // The Control parameter names an image picker, which is resolved through the
                    // expression engine. A picker with no file or no file path raises
                    // UploadFailureException, and the outer catch wraps it again.
                    control = ExpressionEngine.Eval<MiracleImagePicker>(context, trigger.GetParam<string>("Control", null), true);
                    var file = control.Value;
                    if (file != null && file.FilePath != null) {
                        fileName = file.FileName;
                        fileExt = file.FileType.Replace(".", "");
                        filePath = file.FilePath;
                    } else {
                        throw new UploadFailureException("Please select a file");
                    }
                }

                // UploadDocumentAction reads these three keys back from the rebuilt form data.
                data.Add("ID", fileName);
                data.Add("Type", fileExt);
                data.Add("FilePath", filePath);
                // An existing SubmissionDO on the context is reinitialised and reused; otherwise a
                // new record is created.
                if (context.SubmissionDO != null) {
                    submitDO = context.SubmissionDO;
                    submitDO.Initialize(metaData.AppEntities, context, actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, data, true, null);
                } else {
                    submitDO = new PendingSubmissionDO(metaData.AppEntities, loggedInUser, context, actionArgs.Control, actionArgs.Action, trigger, null, null, context.Controls, data);
                }
                // The record is stored and the pending list reloaded before the upload begins.
                await db.SavePendingSubmission(submitDO);
                await LoadPendingSubmissions();

                bool result = false;
                Exception backgroundEx = null;


                try {
                    // With isBackground false, a failure is not written to the record and no
                    // progress callback is passed.
                    result = await UploadDocumentAction(submitDO, false);
                } catch (Exception ex) {
                    backgroundEx = ex;
                }
                // The pending record is deleted whether the upload succeeded or threw, and before
                // any failure is rethrown.
                await db.DeletePendingSubmission(submitDO);

                if (backgroundEx != null) {
                    throw backgroundEx;
                }
                await LoadPendingSubmissions();

                // The list is reloaded and the picker cleared only when no exception occurred.
                // control stays null for uploader controls, hence the null-conditional call.
                control?.ClearImage();
                return result;
            } catch (Exception ex) {
                // Every failure, including an UploadFailureException raised above, is wrapped in a
                // new UploadFailureException with the original as its inner exception.
                throw new UploadFailureException("Could not upload file", ex);
            }
        }

        #endregion

        

    }
}
