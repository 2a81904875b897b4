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

            string pageId = ((Miracle.Expressions.MiracleBindingContext)context.Out.SelectedItem)["PageId"].ToString();
            string pageType = ((Miracle.Expressions.MiracleBindingContext)context.Out.SelectedItem)["Type"].ToString();
            if (!string.IsNullOrEmpty (pageId) && !string.IsNullOrEmpty (pageType)) {
                var fileName = GenerateFileName (metaData.App.AppID.ToString(), pageId, pageType);
                var fileSystem = Resolver.Resolve<IFileSystem> ();
                bool tmp = true;
                // The format arguments are token (empty when nobody is logged in), service ID,
                // page ID, type and service version, in that order.
                var serviceUrl = string.Format (
                    AppShellConfig.Settings.DataInstanceUrl,
                    loggedInUser != null ? loggedInUser.Token : "",
                    trigger.ServiceID,
                    pageId,
                    pageType,
                    AppShellConfig.Settings.ServiceVersion
                );
                // The file is downloaded only when it is not already in temp storage, so the same
                // app, page and type are fetched once and reused afterwards.
                if (!fileSystem.FileExists (fileName, tmp)) {
                    if(OnProgressUpdate != null)
                        serviceClient.OnProgressUpdate += (process, URL, progress) => OnProgressUpdate.Invoke(progress);
                    var result = await serviceClient.DownloadData (loggedInUser, serviceUrl,null,null);

                    if(result != null)
                    {
                        // The stream is rewound so the save starts from the first byte; a stream
                        // that cannot seek is saved from wherever it stands.
                        if (result.CanSeek)
                            result.Position = 0;

                        await fileSystem.Save(fileName, result, tmp);
                    }
                    else
                        throw new DownloadFailureException("Could not download file");
                }
                // iOS and Android get the full path, while other platforms get the bare file name.
                return Device.OnPlatform (
                    fileSystem.GetFilePath (fileName, tmp),
                    fileSystem.GetFilePath (fileName, tmp),
                    fileName);
            }
            // Returned when the selected item has no PageId or no Type.
            return null;
        }

        /// <summary>
        /// The type doubles as the extension: app "7", page "12" and type "pdf" give "7_12.pdf".
        /// </summary>
        static string GenerateFileName (string appId, string pageId, string pageType)
        {
            return string.Format ("{0}_{1}.{2}", appId, pageId, pageType);
        }

        public async void RemovePendingSubmissionData (PendingSubmissionDO submissionDO)
        {
            // Entity data is removed only for submissions that have not synced.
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
                                // Only the first record whose DataString contains the guid is
                                // removed.
                                var editingData = entity.Data.Where(x => x.DataString.Contains(guid)).FirstOrDefault();
                                entity.Data.Remove(editingData);
                            }
                        }
                        try
                        {
                            await db.SaveEntityData(entity, loggedInUser);
                            // The UI data context is updated on the main thread after the save
                            // completes.
                            AppController.BeginInvokeOnMainThread(() => dataContext.SetEntityData(entity, entity.Data));
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

    }
}
