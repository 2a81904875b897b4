/*
 * Downloads an entity's rows from the server and merges them into the local copy, and uploads
 * files as multipart requests. SyncEntityDataAsync hashes each stored row under its integer
 * primary key and sends those hashes with the caller's filters. It then replaces, removes or adds
 * rows from the reply, saves the entity and pushes it to the data context on the main thread. Both
 * StartUploadAsync overloads give the service client a factory that builds the form fields and
 * file stream, and they forward its progress events. GetHash is the per-value checksum that the
 * sync step XORs together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Xamarin.Forms;
using Action = System.Action;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using XLabs.Serialization;

using BraraTor.Data.DO;
using BraraTor.Data.DO.Enums;
using BraraTor.Data.DO.Utils;
using BraraTor.Data.Models;
using BraraTor.Data;
using BraraTor.Transport;
using BraraTor.MMPServiceClient;
using BraraTor.Config;
using BraraTor.Error;

using BraraTor.Logging;
using BraraTor.Localization;

using Xamarin.Forms.Internals;
using Plugin.Geolocator;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Returns a status with TotalCount 1 and either SuccessCount or FailedCount raised. A sync
        /// refused because of a pending submission returns before any network call. With
        /// isErrorThrow, a failed request is rethrown after the status is filled in; otherwise the
        /// method carries on with no data and reports failure.
        /// </summary>
        public async Task<SyncEntityStatus> SyncEntityDataAsync(AppEntityDO entityDO, bool isErrorThrow, bool isFilesDeleted, Dictionary<string, string> filters, Action<float, string> progressUpdate = null)
        {
            var syncStatus = new SyncEntityStatus();
            syncStatus.EntityName = entityDO.Name;
            syncStatus.TotalCount = 1;
            syncStatus.SyncType = SyncType.Download;

            // The message asks the user to sync the pending submission first, and the entity's
            // stored rows are left untouched.
            if(await IsEntityPendingSubmissionInQueue(entityDO))
            {
                syncStatus.FailedCount++;
                syncStatus.SyncMessage = string.Format("Cannot update Entity {0}. Please sync the pending submission before trying to sync this entity.\n", entityDO.DisplayName);
                return syncStatus;
            }
            var i = this.GetServiceClient();

            // Used only for the progress fraction reported at the end.
            var entityIndex = this.metaData.AppEntities.IndexOf(entityDO);

            EntityData entityData = null;

            // Stays empty when the entity has no stored rows, so no incoming field matches it and
            // every returned row is appended below.
            String primaryKeyName = "";
            Dictionary<int, int> dataHashes = new Dictionary<int, int>();

            if (entityDO.Data != null)
            {
                primaryKeyName = entityDO.GetPrimaryKey();
                // Only rows that contain the primary key get a hash entry; rows without it are
                // left out of the request.
                foreach (AppEntityDataDO d in entityDO.Data)
                {
                    int hash = 0;                    
                    int pKey=-1;

                    // Fields met before the key are already hashed when a blank key stops the
                    // scan, so such a row's hash covers only those fields.
                    if (primaryKeyName != null && d.Data.ContainsKey(primaryKeyName)) {

                        foreach (var kv in d.Data) {
                            // GUID fields do not count toward the row's hash.
                            if(kv.Key == "guid" || kv.Key.Contains("_guid")) continue;

                            if(kv.Key == primaryKeyName) {
                                // A blank key ends the scan early. Such a row still gets added
                                // with key -1, and a later blank row replaces that entry.
                                if(kv.Value == null || kv.Value.ToString().Trim()=="")//these is a workaround for server sending back blank objects {"ID":"","developerName":""}
                                    break;

                                // A primary key that does not parse as an int is treated like a
                                // blank key.
                                if (!int.TryParse(kv.Value.ToString(), out pKey))
                                {
                                    pKey = -1;
                                    break;
                                }
                            }



                            // Hashes are combined with XOR, so field order does not matter and two
                            // fields with equal hashes cancel out. Example: values "12" (49+50=99)
                            // and "A" (65) give 99 ^ 65 = 34. A FileData field only flips the
                            // lowest bit, so a file's contents never change the hash.
                            if (kv.Value != null)
                            {
                                if (kv.Value is FileData)
                                    hash ^= 1;
                                else if (kv.Value is DateTime)
                                    {
                                        // A DateTime is hashed by its tick count, not by a
                                        // formatted date string, so the hash does not depend on
                                        // culture formatting.
                                        hash ^= GetHash(((DateTime)kv.Value).Ticks.ToString()); 
                                    }
                                else
                                    hash ^= GetHash(kv.Value.ToString());

                            }
                            else
                                hash ^= 0;
                        }

                        // A duplicate key replaces the earlier entry.
                        dataHashes[pKey] = hash;

                    }
                }

            }

            // The server compares these hashes with its own and returns only the rows that differ
            // or are missing, and the key alone of each hashed row it no longer has.
            var req = new getEntityDataRequest { appID = entityDO.AppID, entityID = entityDO.ID, entityParams = DOUtils.DeserializeJSON<Dictionary<string, string>>(entityDO.GetServiceParams), loginToken = loggedInUser != null ? loggedInUser.Token : "", dataHashes = dataHashes };
            req.entityFilters = filters;
            try
            {
                // When the server is unreachable nothing is requested, entityData stays null, and
                // the method ends on the failure return at the bottom.
                if (Reachability.IsServerReachable())
                    entityData = await i.GetEntityDataAsync(loggedInUser, req).ConfigureAwait(false);
                else
                {
                    syncStatus.FailedCount++;
                    syncStatus.SyncMessage = "Please connect to the internet for syncing data. \n";
                }


            }
            catch (Exception e)
            {
                syncStatus.FailedCount++;
                syncStatus.SyncMessage = "Error occured in Admin Panel's settings. Please contact your administrator.\n";
                // Errors that pass the force-update check turn off the toast for this status.
                if (DOUtils.CheckErrorForceUpdate(e.Message))
                    syncStatus.isShowToastMessage = false;
                if(isErrorThrow)
                    throw;
            }


            try
            {
                if (entityData != null)
                {
                    // Stored rows of an entity without a primary key are dropped, so the rows from
                    // the reply take their place.
                    if (!entityDO.HasPrimaryKey)
                        entityDO.Data = null;

                    ObservableCollection<AppEntityDataDO> ent = new ObservableCollection<AppEntityDataDO>();

                    foreach (CustomDictionary cd in entityData.data)
                    {
                        // A MissingPrimaryKeyException raised while handling one row is logged by
                        // the catch below and skips only that row.
                        try
                        {
                            string id = "";
                            var data = cd.data;
                            // The key's value is read as text. If the row lacks the key, id stays
                            // empty, and when hashes exist that row is skipped by the parse below.
                            foreach (var ckv in data)
                            {
                                if (ckv.Key.ToString() == primaryKeyName)
                                {
                                    id = ckv.Value.ToString();
                                    break;
                                }
                            }

                            AppEntityDataDO ed = new AppEntityDataDO(entityDO, loggedInUser,cd);

                            // With no stored hashes every returned row is appended. With hashes, a
                            // returned key found in the map updates or removes the stored row, and
                            // an unknown key is appended.
                            if (dataHashes.Count > 0)
                            {

                                int pkID = 0;
                                // A non-numeric id skips only this row.
                                if (!int.TryParse(id, out pkID))
                                {
                                    continue;
                                }
                                if (dataHashes.ContainsKey(pkID))
                                {

                                    string primaryKey = entityDO.GetPrimaryKey();

                                    // Stored and returned keys are compared as text, so a stored
                                    // "007" hashed under key 7 does not match the string "7".
                                    int position = entityDO.Data.ToList().FindIndex(n => n.Data.ContainsKey(primaryKey) && n.Data[primaryKey].ToString() == pkID.ToString());
                                    if (entityDO.Data.Count > position && entityDO.Data[position] != null)
                                    {
                                        // The old row's saved files are removed before it is
                                        // replaced or dropped, so they are not left orphaned.
                                        if (isFilesDeleted || data.Count == 1)
                                        {
                                            entityDO.Data[position].DeleteSavedDataFiles(log);
                                        }

                                        // A row that comes back as its key alone was removed
                                        // on the server.
                                        if (data.Count == 1)
                                            entityDO.Data.RemoveAt(position);
                                        else
                                            entityDO.Data[position] = ed;
                                    }

                                }
                                else
                                    entityDO.Data.Add(ed);
                            }
                            else
                            {
                                if (entityDO.Data == null)
                                    entityDO.Data = new ObservableCollection<AppEntityDataDO>();

                                entityDO.Data.Add(ed);
                            }

                            // Runs after the merge for each returned row that was not skipped.
                            ed.GenerateByteDataFiles();



                        }
                        catch (MissingPrimaryKeyException)
                        {
                            log.info(String.Format("Ignoring instance of entity {0}, because it had a missing primary key", entityDO.Name));
                        }
                    }

                    // The sync time, the save and the data-context update happen only when the
                    // server returned data; a reply with zero rows still counts as a success.
                    await SetLastSyncTime(entityDO);

                    // DLSave runs on a worker thread. Because of ConfigureAwait(false), the code
                    // after it may not be on the UI thread, so the data context is updated through
                    // BeginInvokeOnMainThread.
                    await Task.Run(()=> entityDO.DLSave()).ConfigureAwait(false);

                    BeginInvokeOnMainThread(new Action(() => {
                        dataContext.SetEntityData(entityDO, entityDO.Data);
                    }));

                    syncStatus.SuccessCount++;

                    // Reports the entity's position in the app's entity list as a fraction,
                    // together with that entity's display name. Example: index 2 of 5 entities
                    // gives 0.4.
                    if (progressUpdate != null)
                        progressUpdate(((float)entityIndex) / ((float)metaData.AppEntities.Count), metaData.AppEntities[entityIndex].DisplayName);

                    return syncStatus;
                }


            }
            catch (Exception e)
            {
                // Any failure while merging or saving is logged, not thrown, whatever isErrorThrow
                // says, and falls through to the failure count.
                log.error("Error updating entity: " + syncStatus.EntityName, e);
            }
            syncStatus.FailedCount++;
            return syncStatus;

        }

        /// <summary>
        /// Returns true once the push-notification fetch completes; an exception from that fetch
        /// propagates to the caller.
        /// </summary>
        public async Task<bool> SubmitTokenToServer()
        {
            await GetPushNotificationsFromServer();
            return true;
        }

        /// <summary>
        /// Uploads one file as a multipart request whose form part carries the login token and the
        /// service, control and request identifiers. forceSubmit is sent as "1" or as an empty
        /// value.
        /// </summary>
        public async Task<UploadResponse> StartUploadAsync(Data.Models.FileData fileData, int serviceID, int controlID, String requestToken, bool forceSubmit, Action<float>  ProgressUpdate)
        {
            ServiceClientProxy i = this.GetServiceClient();
            IFileSystem fileSystem = XLabs.Ioc.Resolver.Resolve<Data.IFileSystem>();
            // The body is handed over as a factory, so UploadData decides when the content is
            // built; each call picks and rewinds a stream on its own.
            Func<HttpContent> httpContentFunc = () =>
            {
                try
                {
                    var httpContent = new MultipartContent();

                    System.IO.Stream stream;
                    // An in-memory stream is used while it can still be read. Otherwise the file
                    // is loaded from FilePath, and a missing path or file fails with
                    // FileNotFoundException.
                    if (fileData.Stream == null || !fileData.Stream.CanRead)
                    {
                        stream = fileData.FilePath != null ? fileSystem.Load(fileData.FilePath, false) : null;
                        if (stream == null)
                        {
                            log.error("Could not find file: " + fileData.FilePath);
                            throw new System.IO.FileNotFoundException("Could not read the specified file for upload");
                        }
                    }
                    else
                        stream = fileData.Stream;

                    // Rewinding sends the whole file even if the stream was read before. A stream
                    // that cannot seek or has been disposed is replaced by a fresh copy loaded
                    // from FilePath.
                    try
                    {
                        stream.Position = 0;
                    }
                    catch (Exception e)
                    {
                        log.log(Logging.Logger.LogLevel.ERROR, "Stream is closed or disposed", e);
                        stream = fileData.FilePath != null ? fileSystem.Load(fileData.FilePath, false) : null;
                        if (stream == null)
                        {
                            log.error("Could not find file: " + fileData.FilePath);
                            throw new System.IO.FileNotFoundException("Could not read the specified file for upload");
                        }
                        stream.Position = 0;
                    }

                    var content = new StreamContent(stream);

                    var dataContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<String, String>("loginToken", loggedInUser!=null ? loggedInUser.Token : ""),
                        new KeyValuePair<String, String>("serviceID", serviceID + ""),
                        new KeyValuePair<String, String>("fileName", fileData.FileName),
                        new KeyValuePair<String, String>("extension", fileData.FileType),
                        new KeyValuePair<String, String>("controlID", controlID + ""),
                        new KeyValuePair<String, String>("requestToken", requestToken),
                        new KeyValuePair<String, String>("forceSubmit", forceSubmit ? "1" : ""),

                    });



                    // The form fields go first and the file bytes second in the multipart body.
                    httpContent.Add(dataContent);
                    httpContent.Add(content);
                    return httpContent;
                }
                catch (Exception e)
                {
                    throw e;
                }
            };

            // FileUploadUrl is a format string whose first placeholder takes the service version.
            var serviceUrl = string.Format(Config.AppShellConfig.Settings.FileUploadUrl, Config.AppShellConfig.Settings.ServiceVersion);



            // Only the progress value is passed on; the process type and URL from the event are
            // ignored.
            if (ProgressUpdate != null)
                i.OnProgressUpdate += (ServiceClientProxy.HTTPProcess process, string URL, float progress) => { ProgressUpdate(progress); };

            var response = await i.UploadData(loggedInUser, serviceUrl, httpContentFunc, true);

            return response;

        }


        /// <summary>
        /// Path-based variant: the caller gives the file name and extension directly, and no
        /// forceSubmit field is sent.
        /// </summary>
        public async Task<UploadResponse> StartUploadAsync(string filePath, int serviceID, string fileName, string type, int controlID, String requestToken, Action<float> ProgressUpdate)
        {
            ServiceClientProxy i = this.GetServiceClient();
            IFileSystem fileSystem = XLabs.Ioc.Resolver.Resolve<Data.IFileSystem>();
            Func<HttpContent> httpContentFunc = () =>
            {
                var stream = filePath != null ? fileSystem.Load(filePath, false) : null;
                if (stream == null)
                {
                    log.error("Could not find file: " + filePath);
                    throw new System.IO.FileNotFoundException("Could not read the specified file for upload");
                }
                // Unlike the FileData overload, a failed rewind is ignored and the stream is
                // uploaded from wherever it stands.
                try
                {
                    stream.Position = 0;
                }
                catch { }
                var httpContent = new MultipartContent();

                var content = new StreamContent(stream);
                

                var dataContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<String, String>("loginToken", loggedInUser!=null ? loggedInUser.Token : ""),
                    new KeyValuePair<String, String>("serviceID", serviceID + ""),
                    new KeyValuePair<String, String>("fileName", fileName),
                    new KeyValuePair<String, String>("extension", type),
                    new KeyValuePair<String, String>("controlID", controlID + ""),
                    new KeyValuePair<String, String>("requestToken", requestToken),
                });

                httpContent.Add(dataContent);
                httpContent.Add(content);
                return httpContent;
            };

            var serviceUrl = string.Format(Config.AppShellConfig.Settings.FileUploadUrl, Config.AppShellConfig.Settings.ServiceVersion);



            if (ProgressUpdate != null)
                i.OnProgressUpdate += (ServiceClientProxy.HTTPProcess process, string URL, float progress) => { ProgressUpdate(progress); };

            var response = await i.UploadData(loggedInUser, serviceUrl, httpContentFunc, true);

            return response;

        }

        /// <summary>
        /// Sums the UTF-8 bytes of the value, so anagrams such as "ab" and "ba" hash alike.
        /// Example: "é" is the two bytes 195 and 169, which gives 364.
        /// </summary>
        private int GetHash(string value)
        {
            int hash = 0;

            foreach (byte b in Encoding.UTF8.GetBytes(value.ToCharArray()))
            {
                hash += b;
            }

            return hash;
        }
    }
}
