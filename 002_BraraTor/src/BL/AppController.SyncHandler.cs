/*
 * Uploads a file chosen in an uploader control and links the uploaded record to the logged-in
 * user. When documents with the same document ID already exist, the user is asked to confirm
 * first. The service returns the new record's ID, which is then used in the link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.DTO;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Localization;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Utils;

using Newtonsoft.Json;

namespace BraraTor.BL
{
    /// <summary>
    /// 
    /// Sync timer base process : pending submit 
    /// 
    /// </summary>

    public partial class AppController
    {
        public async Task<bool> UploadDocument(MiracleUploader uploader)
        {
            // A null path throws before any other work.
            if (uploader.FilePath == null)
                throw new UploadFailureException(Strings.choose_file_msg);
            FileData file = new FileData();
            if (uploader.FilePath.StartsWith("file://")) {
                file.FilePath = uploader.FilePath;
            } else {
                file.FilePath = "file://" + uploader.FilePath;
            }
            // ID is the file name without its extension and Type is the extension without its dot;
            // for example, report.pdf gives report and pdf.
            string ext = System.IO.Path.GetExtension(uploader.FilePath);
            file.ID = System.IO.Path.GetFileNameWithoutExtension(uploader.FilePath);
            file.Type = ext.Replace(".", "");

            string docID = UtilsExtensions.ExtractDocumentID(file.ID);
            List<AppEntityDataDO> data = await GetDocuments(true, docID);
            // When matching documents exist and the alert is cancelled, the method returns false
            // without uploading.
            if (data.Count > 0) {
                bool retVal = await UIPages.LastShownPageContext.UIPage.ShowAlert(Strings.file_warn_title, Strings.file_warn_descr, Strings.ok_msg, Strings.cancel_msg);
                if (!retVal)
                    return false;
            }

            var client = GetServiceClient();
            // The URI is converted back into a platform file path for the upload.
            var path= DataReadersManager.FileSystem().GetPlatformFilePathFromUri(file.FilePath);
            var uid = await client.UploadFile(file.ID,file.Type, path);

            // A null upload ID is treated as a failure and stops before any link is created.
            if (uid == null)
                throw new Exception(Strings.file_upload_err);

            // The link ties the user's ID to the new record under the default entity ID for
            // DocumentDO.
            LinkDTO link = new LinkDTO();
            link.EntityID = loggedInUser.ID;
            link.AssociationEntityID = AppEntityDO.GetDefEntityID(typeof(DocumentDO));
            link.AssociationRecordID = uid.Value;
            await client.CreateAndLinkRecord(loggedInUser, link);
            return true;
        }

    }
}
