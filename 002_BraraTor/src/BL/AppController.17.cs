using BraraTor.Config;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using BraraTor.Transport;
using BraraTor.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using Xamarin.Forms;
using BraraTor.Error;
using Org.BouncyCastle.Asn1.Cms;

namespace BraraTor.BL
{
	public partial class AppController
	{
        public async Task<string> CurrentPageSelectedItemFilePath(Action<float> OnProgressUpdate = null, PageContext context = null, TriggerDO trigger = null) {

            var serviceClient = GetServiceClient();

            string pageId = context.Out.SelectedItem["PageId"].ToString();
            string pageType = context.Out.SelectedItem["Type"].ToString();
            if (!string.IsNullOrEmpty (pageId) && !string.IsNullOrEmpty (pageType)) {
                var fileName = GenerateFileName (metaData.App.AppID, pageId, pageType);
                var fileSystem = Resolver.Resolve<IFileSystem> ();
                bool tmp = true;
                var serviceUrl = string.Format (
                    AppShellConfig.Settings.DataInstanceUrl,
                    loggedInUser != null ? loggedInUser.Token : "",
                    trigger.ServiceID,
                    pageId,
                    pageType,
                    AppShellConfig.Settings.ServiceVersion
                );
                if (!fileSystem.FileExists (fileName, tmp)) {
                    if(OnProgressUpdate != null)
                        serviceClient.OnProgressUpdate += (process, URL, progress) => OnProgressUpdate.Invoke(progress);
                    var result = await serviceClient.DownloadData (loggedInUser, serviceUrl,null,null);

                    if(result != null)
                    {
                        if (result.CanSeek)
                            result.Position = 0;

                        await fileSystem.Save(fileName, result, tmp);
                    }
                    else
                        throw new DownloadFailureException("Could not download file");
                }
                return Device.OnPlatform (
                    fileSystem.GetFilePath (fileName, tmp),
                    fileSystem.GetFilePath (fileName, tmp),
                    fileName);
            }
            return null;
        }

        static string GenerateFileName (string appId, string pageId, string pageType)
        {
            return string.Format ("{0}_{1}_{2}", appId, pageId, pageType);
        }

        public async void RemovePendingSubmissionData (PendingSubmissionDO submissionDO)
        {
            if (!submissionDO.Synced) {
    
                if (submissionDO.DataDO == null) {
                    await submissionDO.RebuildData ();
                }
                // update entity data for collector
                if (submissionDO.DataDO != null && submissionDO.DataDO.DataGuid != null) {
                    foreach (var res in submissionDO.DataDO.DataGuid) {
                        var entityId = res.Key;
                        var data = res.Value;
                        var entity = metaData.AppEntities.Where (x => x.ID == entityId).FirstOrDefault ();
                        foreach (var pair in data) {
                            foreach (var guid in pair.Value) {
                                var editingData = entity.Data.Where(x => x.DataString.Contains(guid)).FirstOrDefault();
                                entity.Data.Remove(editingData);
                            }
                        }
                        try
                        {
                            await db.SaveEntityData(entity, loggedInUser);
                            AppController.BeginInvokeOnMainThread(() => dataContext.SetEntityData(entity, entity.Data));
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        public async Task<bool> UploadFiles(
            PendingSubmissionDO submissionDO,
            Action<string, float> OnProgressUpdate,
            bool ignoreForceUpdateError,
            bool isBackground,
            bool deleteOnCompletion,
            bool retainSubmission)
        {
            float baseProgress = 0, perFileProgress = 0;

            if (OnProgressUpdate != null)
                OnProgressUpdate("Preparing for submit", 0);
            if (submissionDO.Progress < 0.10)
            {
                submissionDO.Progress = 0.10f;
                baseProgress = 0.10f;
                perFileProgress = 0.80f;
            }
            else if (submissionDO.Progress < 0.40)
            {
                baseProgress = 0.40f;
                perFileProgress = 0.50f;
            }
            else
            {
                baseProgress = 0.9f;
                perFileProgress = 0.10f;
            }

            Action<float> newReport = new Action<float>((progress) =>
            {
                submissionDO.Progress = baseProgress + progress * perFileProgress;
                if (OnProgressUpdate != null)
                    OnProgressUpdate("Uploading file(s)", submissionDO.Progress);
            });

            Task sendMobileData = null; ;
            try
            {
                Exception exception = null;

                using(var ms = new MemoryStream(submissionDO.SubmitDataSource))
                {
                    bool synced = false;
                    var serviceClient = GetServiceClient();
                    var serializer = new DataContractJsonSerializer(typeof(ConnectorSubmitDataSource));
                    var submitDataSource = serializer.ReadObject(ms) as ConnectorSubmitDataSource;
                    
              
                    string uploadingURL = await ResolveDyUrl(submitDataSource.UploadingURL, true);
                    if (string.IsNullOrEmpty(uploadingURL))
                        uploadingURL = submitDataSource.UploadingURL;

                    string appInstanceID = submitDataSource.AppInstanceID;
                    var mmpResult = submitDataSource.MMPResult;

                    var requestID = submissionDO.RequestID;

                    if (submitDataSource.Data != null && mmpResult.Status == BraraTorPrincipalStatus.OK)
                    {
                        try
                        {
                            sendMobileData = serviceClient.SubmitData(mmpResult, appInstanceID, requestID, submitDataSource.Data as List<byte>, submitDataSource.DataSubmitID, true);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                    }

                    var filesToUpload = submissionDO.DataDO.DataFiles;
                    BraraTorPrincipalStatus principalStatus = BraraTorPrincipalStatus.OK;
                    string submitResultGUID = "";
                    var submitResult = SubmitRequestResult.Failure;

                    if (mmpResult.Status == BraraTorPrincipalStatus.OK)
                    {          
                        var principal = await serviceClient.GetTicket(loggedInUser);
                        if (mmpResult.Expires.ToUniversalTime() < DateTime.Now.ToUniversalTime())
                        {
                            // retry 2 times to refresh ticket.
                            for (var i = 0; i < 2; i++)
                            {
                                principal = await serviceClient.GetTicket(loggedInUser);
                                if (principal != null)
                                    i = 2;
                            }
                        }

                        if (principal == null)
                        {
                            if (!isBackground)
                            {
#if MFS_XAMARIN
                                notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                                notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                            }
                        }
                        else
                        {
                            try
                            {
                                var actionAttempt = submissionDO.ActionAttempts + 1;
                                principalStatus = principal.Status;
                                submitResult = await serviceClient.SubmitRequest(appInstanceID, principal, requestID, (int)mmpResult.ActionID, actionAttempt, filesToUpload, newReport);
                            }
                            catch (Exception ex)
                            {
                                submitResult = SubmitRequestResult.Failure;
                                exception = ex;
                            }

                        }
                    }

                    if (submitResult == SubmitRequestResult.Success)
                    {
                        synced = true;
                        submissionDO.AppInstanceID = appInstanceID;

                        if (!retainSubmission)
                            await db.RemovePendingSubmission(submissionDO, deleteOnCompletion);
                    }   
                    else if (principalStatus == BraraTorPrincipalStatus.Required) 
                    {
                        await AppProvider.LogOutUser();
                        var principal = await serviceClient.Login(loggedInUser);
                        if (principal != null)
                        {
                            loggedInUser.LoggedInTime = DateTime.Now;
                            loggedInUser.Expires = principal.Expires.ToUniversalTime();
                            submitDataSource.MMPResult = new BraraTorPrincipalResult()
                            {
                                Status = BraraTorPrincipalStatus.OK,
                                Expires = principal.Expires
                            };
                            var submitResult2 = await serviceClient.SubmitRequest(appInstanceID, principal, requestID, (int)mmpResult.ActionID, 0, filesToUpload);
                            if (submitResult2 == SubmitRequestResult.Success)
                                synced = true;
                            else if (submitResult2 == SubmitRequestResult.Failure)
                            {
                                if (!isBackground)
                                {
#if MFS_XAMARIN
                                    notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                                    notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                                }
                            }
                        }
                        else if (!isBackground)
                        {
#if MFS_XAMARIN
                            notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                            notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                        }
                    }
                    else if (submitResult == SubmitRequestResult.Failure)
                    {
                        if (!isBackground && !ignoreForceUpdateError)
                        {
#if MFS_XAMARIN
                            notificationCenter.NotifyConnectionError(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#else
                            notificationCenter.ShowMessage(String.Format(AppShellConfig.Settings.Messages[ProviderMessage.ConnectionFailed]));
#endif
                        }
                    }
                    else if (submitResult == SubmitRequestResult.InvalidUpdate)
                    {
                        synced = true;
                        if (deleteOnCompletion)
                            await db.RemovePendingSubmission(submissionDO, deleteOnCompletion);
                    }

                    submissionDO.Synced = synced;
#if MFS_XAMARIN
                    notificationCenter.UnregisterPendingSubmissionsNotification();
                    notificationCenter.RegisterPendingSubmissionsNotification();
#else
                    notificationCenter.RegisterPendingSubmissionsNotification();
                    notificationCenter.UnregisterPendingSubmissionsNotification();
#endif
                }

                return exception == null;
            }
            finally
            {
                if(sendMobileData != null)
                    sendMobileData.ContinueWith(t => { return;});
            }
        }
    }
}
