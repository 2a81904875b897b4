/*
 * Keeps the device's push token registered with the server, deactivates that registration, and
 * files support tickets for pending submissions after re-uploading their attachments.
 * UpdatePushToken only stores a changed token and raises ShouldUpdateServerToken in
 * LocalConfig.Current. UpdateServerToken later reads that flag to decide whether to register the
 * device, and clears it only after a successful registration while AppID is positive.
 * SubmitSupportTicket calls UploadFile for every pending file, builds the ticket payload, and then
 * marks and saves the submission. UploadFile hands the service client a delegate that builds the
 * multipart request body.
 */
using System;
using System.Threading.Tasks;
using Miracle.Expressions;
using Miracle.Collections;
using Newtonsoft.Json;
using XLabs.Ioc;
using XLabs.Serialization;
using Xamarin.Forms;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using BraraTor.Data;
using BraraTor.Logging;
using BraraTor.Platform;
using BraraTor.Transport;
using BraraTor.UI.Theme;
using BraraTor.Data.Models;
using BraraTor.Data.DO;
using BraraTor.Config;

namespace BraraTor.BL
{
    public partial class AppController
    {

        async Task UpdatePushToken(string token)
        {
            // An identical token changes nothing; a new one is stored and flagged so the next
            // UpdateServerToken call sends it to the server.
            if (LocalConfig.Current.PushToken != token)
            {
                LocalConfig.Current.PushToken = token;
                LocalConfig.Current.ShouldUpdateServerToken = true;
            }

        }

        async Task UpdateServerToken(bool forceUpdate)
        {
            // forceUpdate lets a caller register the device even when no token change is pending.
            if (LocalConfig.Current.ShouldUpdateServerToken || forceUpdate)
            {
                ServiceClientProxy client = ServiceClientFactory.getClient();
                // With no logged-in user, the device is registered with a null name.
                string userName = LoggedInUser != null ? LoggedInUser.DisplayName : null;
                bool status = await client.ResgisterDeviceInstance(LocalConfig.Current.PushToken, userName);
                // When AppID is zero or less, the flag stays set whatever the result, so
                // registration is retried on a later call; otherwise only a failed registration
                // keeps it set.
                if (GetInstance().AppID > 0)
                    LocalConfig.Current.ShouldUpdateServerToken = !status;
                else
                    LocalConfig.Current.ShouldUpdateServerToken = true;
            }
        }
        async Task<bool> InActivateServerToken()
        {
            bool deactivated = false;
            // Any exception from the service is logged and reported as false, so callers see it
            // the same way as a refused deactivation.
            try
            {
                deactivated = await ServiceClientFactory.getClient().InActivateDeviceInstance();
            }
            catch(Exception ex)
            {
                log.log(Logger.LogLevel.ERROR,"Unable to inactivate device",ex);
            }
            return deactivated;
        }



        public async Task SubmitSupportTicket(PendingSubmissionDO pendingDO, string loginToken)
        {
            try
            {
                // Once SupportTicketCreate is true the method does nothing, so repeated calls for
                // the same submission create no further tickets.
                if (pendingDO.SupportTicketCreate == false)
                {
                    // The empty catch lets the ticket be created even if RebuildData or an upload
                    // throws, though the first failing upload ends the remaining ones.
                    try
                    {
                        await pendingDO.RebuildData(false);
                        foreach (int attachmentId in pendingDO.DataDO.PendingFiles.Keys)
                        {
                            // Copying the file list into a HashSet drops entries that compare
                            // equal, so each distinct FileData is uploaded once per attachment.
                            HashSet<Data.Models.FileData> dataFiles = new HashSet<Data.Models.FileData>(pendingDO.DataDO.PendingFiles[attachmentId]);
                            foreach (FileData fileData in dataFiles)
                            {
                                UploadResponse response = await UploadFile(fileData, pendingDO.TrackingID, true);
                            }
                        }
                    }
                    catch { }
                    ServiceClientProxy client = ServiceClientFactory.getClient();
                    IDeviceInfo deviceInfo = Resolver.Resolve<IDeviceInfo>();
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("fatalError", pendingDO.FatalError);
                    data.Add("filesCount", pendingDO.FilesCount);
                    data.Add("completedFilesCount", pendingDO.CompletedFilesCount);
                    data.Add("pendingFilesCount", pendingDO.PendingFilesCount);
                    data.Add("progress", pendingDO.Progress * 100f);
                    // A QueuedOn equal to DateTime.MinValue counts as never queued, so the
                    // creation time is reported instead.
                    data.Add("createdOn", (pendingDO.QueuedOn == DateTime.MinValue)
                        ? pendingDO.CreatedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat)
                        : pendingDO.QueuedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat));
                    // An unset SyncedOn equals the default DateTime after conversion to local
                    // time, and is reported as "Never".
                    data.Add("syncedOn", (pendingDO.SyncedOn.ToLocalTime() == new DateTime().ToLocalTime())
                        ? "Never"
                        : pendingDO.SyncedOn.ToLocalTime().ToString(AppTheme.Current.MediumDateTimeFormat));
                    data.Add("formName", pendingDO.PageTitle);
                    data.Add("formVersion", pendingDO.PageVersion);
                    data.Add("appVersion", AppShellConfig.Settings.VersionName);
                    data.Add("platform", Device.RuntimePlatform);
                    data.Add("device", deviceInfo.OperatingSystem);
                    data.Add("stackTrace", pendingDO.StackTrace);
                    // The whole pending submission is serialized to JSON and sent with the ticket.
                    data.Add("attachedData", JsonConvert.SerializeObject(pendingDO));
                    data.Add("logs", pendingDO.Logs);
                    data.Add("trackingID", pendingDO.TrackingID);

                    await client.CreateSupportTicket("", pendingDO.AppID, data, loginToken);

                    // The flag is set and saved only after CreateSupportTicket returns without
                    // throwing, so a failed request leaves the submission eligible for another
                    // attempt.
                    pendingDO.SupportTicketCreate = true;
                    await db.SavePendingSubmission(pendingDO, true);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<UploadResponse> UploadFile(FileData fileData, string trackingId, bool inBackground = true)
        {
            UploadResponse response = null;

            ServiceClientProxy client = ServiceClientFactory.getClient();
            var fileSystem = Resolver.Resolve<IFileSystem>();
            // The request body is built inside a delegate, so the file is opened only when the
            // client invokes it, and each invocation builds a new MultipartContent.
            Func<System.Net.Http.HttpContent> content = () =>
            {
                System.Net.Http.MultipartContent content1 = new System.Net.Http.MultipartContent();
                try
                {
                    System.IO.Stream dataStream = null;
                    // A readable Stream on fileData takes priority; otherwise the file is loaded
                    // from FilePath, and a null path or a failed load throws
                    // FileNotFoundException.
                    if (!(fileData.Stream != null && fileData.Stream.CanRead))
                    {
                        dataStream = fileData.FilePath != null ? fileSystem.Load(fileData.FilePath, false) : null;
                        if (dataStream == null)
                            throw new System.IO.FileNotFoundException("Could not read the specified file for upload");
                    }
                    else
                        dataStream = fileData.Stream;

                    // Rewinding sends a stream that has already been read from its start; a stream
                    // that cannot seek is left where it is.
                    try { dataStream.Position = 0; } catch (Exception ex) { /* Some streams may not support Position */ }

                    var fileContent = new System.Net.Http.StreamContent(dataStream);

                    // The form fields make up the first part of the multipart body and the file
                    // bytes the second; onlyfileupload is always sent as "1".
                    var content2 = new System.Net.Http.FormUrlEncodedContent(new[]
                                   {
                    new System.Collections.Generic.KeyValuePair<string, string>("fileName", fileData.FileName),
                    new System.Collections.Generic.KeyValuePair<string, string>("onlyfileupload", "1"),
                    new System.Collections.Generic.KeyValuePair<string, string>("extension", fileData.FileType),
                    new System.Collections.Generic.KeyValuePair<string, string>("trackingId", trackingId)
                });

                    content1.Add(content2);
                    content1.Add(fileContent);

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return content1;
            };
            // FileUploadUrl is used as a format string, and ServiceVersion fills its {0}
            // placeholder.
            string uploadUrl = string.Format(AppShellConfig.Settings.FileUploadUrl, AppShellConfig.Settings.ServiceVersion);
            response = await client.UploadAttachmentsOnly(uploadUrl, content, true);

            return response;
        }
    }
}
