/*
 * Puts async methods over a generated SOAP client and over HttpClient, and turns transport
 * failures into the app's own exception types. Each service method passes a request to Call, which
 * runs the matching Begin/End pair through Task.Factory.FromAsync and maps faults, communication
 * errors and timeouts; the method then returns the one result property of the response. Plain HTTP
 * methods build a new HttpClient per request with the shared timeout and send through Send, which
 * maps network errors the same way. ReadBody buffers bodies and raises OnProgressUpdate.
 * Notification API calls build their URL from AppShellConfig and never attach a login header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using BraraTor.Config;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.MMPServiceClient;
using BraraTor.Platform;
using Newtonsoft.Json;
using XLabs.Ioc;

namespace BraraTor.Transport
{
	/// <summary>
	/// Task-based front of ServiceClient: each service call runs the Begin/End pair of its IService
	/// operation. Uploads, downloads and the notification API go over plain HTTP. A SOAP fault
	/// becomes ServerFaultException; a failed connection or a timeout becomes NetworkException.
	/// </summary>
	public class ServiceClientProxy
	{
        /// <summary>
        /// Tags progress events: UploadData and SendPostRequestForStream raise Upload, and ReadBody
        /// raises Download.
        /// </summary>
        public enum HTTPProcess
        {
            Upload,
            Download
        }

        /// <summary>
        /// Awaited, handler by handler, after a successful loginUser call.
        /// </summary>
        public event Func<ConnectorSubmitDataSource, LoginUserInfo, Task> OnLogin;

        /// <summary>
        /// Arguments are the process, the request URL and a fraction from 0 to 1.
        /// </summary>
        public event Action<HTTPProcess, string, float> OnProgressUpdate;

        /// <summary>
        /// Every service call borrows its Begin and End methods from this one client.
        /// </summary>
        private readonly IService service;
        /// <summary>
        /// Only applies to the HttpClient instances made in CreateHttpClient; SOAP calls rely on
        /// the binding's own timeouts.
        /// </summary>
        private readonly TimeSpan timeout;

        public ServiceClientProxy(BasicHttpBinding binding, EndpointAddress endpoint, TimeSpan timeout)
        {
            this.service = new ServiceClient(binding, endpoint);
            this.timeout = timeout;
        }

        #region Service operations

        public async Task<LoginUserInfo> LoginAsync(ConnectorSubmitDataSource dataSource)
        {
            // A fault or network error throws here, so no OnLogin handler runs for a failed login.
            var userInfo = (await Call(service.BeginloginUser, service.EndloginUser, new loginUserRequest(dataSource))).loginUserResult;
            if (OnLogin != null)
            {
                // Walking the invocation list awaits each handler's Task in turn; invoking the
                // event directly would return only the last handler's Task. If a handler throws,
                // later handlers are skipped and the caller gets the exception instead of
                // userInfo.
                foreach (Func<ConnectorSubmitDataSource, LoginUserInfo, Task> handler in OnLogin.GetInvocationList())
                    await handler(dataSource, userInfo);
            }
            return userInfo;
        }

        public async Task<ConnectorRegistrationResult> RegisterUserAsync(ConnectorSubmitDataSource dataSource)
        {
            return (await Call(service.BeginregisterUser, service.EndregisterUser, new registerUserRequest(dataSource))).registerUserResult;
        }

        public async Task<ConnectorForgotPasswordResult> ForgotPasswordAsync(ConnectorSubmitDataSource dataSource, string appToken = null)
        {
            return (await Call(service.BeginuserForgotPassword, service.EnduserForgotPassword, new userForgotPasswordRequest(dataSource, appToken))).userForgotPasswordResult;
        }

        public async Task<bool> ChangePasswordAsync(ConnectorSubmitDataSource dataSource, string loginToken)
        {
            return (await Call(service.BeginuserChangePassword, service.EnduserChangePassword, new userChangePasswordRequest(dataSource, loginToken))).userChangePasswordResult;
        }

        public async Task<LoginUserInfo> UpdateProfileAsync(LoginUserDO user, ConnectorSubmitDataSource dataSource)
        {
            // A null user sends an empty token rather than null.
            return (await Call(service.BeginupdateProfile, service.EndupdateProfile, new updateProfileRequest(user != null ? user.Token : "", dataSource))).updateProfileResult;
        }

        public async Task<MMPServiceClient.AppMetaData> GetAppMetaDataAsync(LoginUserDO user, getAppMetaDataRequest request)
        {
            return (await Call(service.BegingetAppMetaData, service.EndgetAppMetaData, request)).getAppMetaDataResult;
        }

        public async Task<MMPServiceClient.Page> GetPageMetaDataAsync(LoginUserDO user, getPageMetaDataRequest request)
        {
            return (await Call(service.BegingetPageMetaData, service.EndgetPageMetaData, request)).getPageMetaDataResult;
        }

        public async Task<CategoryUpdateResult> GetUpdatedCategoriesAsync(LoginUserDO user, GetUpdatedCategoriesRequest request)
        {
            return (await Call(service.BeginGetUpdatedCategories, service.EndGetUpdatedCategories, request)).GetUpdatedCategoriesResult;
        }

        public async Task<PageUpdateResult> GetUpdatedPagesAsync(LoginUserDO user, GetUpdatedPagesRequest request)
        {
            return (await Call(service.BeginGetUpdatedPages, service.EndGetUpdatedPages, request)).GetUpdatedPagesResult;
        }

        public async Task<AppUpdateResult> CheckAppUpdateAsync(LoginUserDO user, CheckAppUpdatesRequest request)
        {
            return (await Call(service.BeginCheckAppUpdates, service.EndCheckAppUpdates, request)).CheckAppUpdatesResult;
        }

        public async Task<List<Notification>> GetAppNotificationsAsync(LoginUserDO user, getAppNotificationsRequest request)
        {
            return (await Call(service.BegingetAppNotifications, service.EndgetAppNotifications, request)).getAppNotificationsResult;
        }

        public async Task<AssetFileInfo> DownloadAssetAsync(LoginUserDO user, downloadAssetRequest request)
        {
            return (await Call(service.BegindownloadAsset, service.EnddownloadAsset, request)).downloadAssetResult;
        }

        public async Task<EntityData> GetEntityDataAsync(LoginUserDO user, getEntityDataRequest request)
        {
            return (await Call(service.BegingetEntityData, service.EndgetEntityData, request)).getEntityDataResult;
        }

        public async Task<SubmitRequestResult> SendSubmitData(ConnectorSubmitDataSource dataSource, Action<string, float> onProgressUpdate = null)
        {
            // Only two progress points: 0 before the single round trip and 1 after it, reached
            // only when the call does not throw.
            onProgressUpdate?.Invoke("Submitting data", 0f);
            var result = (await Call(service.BeginsubmitData, service.EndsubmitData, new submitDataRequest(dataSource))).submitDataResult;
            onProgressUpdate?.Invoke("Done", 1f);
            return result;
        }

        public async Task<SubmitRequestResult> SubmitMultipartDataAsync(LoginUserDO user, submitTriggerRequestRequest request, bool isBackground)
        {
            return (await Call(service.BeginsubmitTriggerRequest, service.EndsubmitTriggerRequest, request)).submitTriggerRequestResult;
        }

        public async Task<bool> CallServiceAsync(LoginUserDO user, callServiceRequest request)
        {
            return (await Call(service.BegincallService, service.EndcallService, request)).callServiceResult;
        }

        public async Task<bool> SendPDFEmailAsync(LoginUserDO user, sendPDFEMailRequest request)
        {
            return (await Call(service.BeginsendPDFEMail, service.EndsendPDFEMail, request)).sendPDFEMailResult;
        }

        public async Task<bool> CreateSupportTicket(string subject, int appID, Dictionary<string, object> data, string loginToken)
        {
            return (await Call(service.BegincreateSupportTicket, service.EndcreateSupportTicket, new createSupportTicketRequest(subject, appID, data, loginToken))).createSupportTicketResult;
        }

        public async Task<AppTasks> GetAppTasksAsync(LoginUserDO user, GetAppTasksRequest request)
        {
            return (await Call(service.BeginGetAppTasks, service.EndGetAppTasks, request)).GetAppTasksResult;
        }

        public async Task<MMPTasksResult> CreateTaskAsync(LoginUserDO user, CreateTasksRequest request)
        {
            return (await Call(service.BeginCreateTasks, service.EndCreateTasks, request)).CreateTasksResult;
        }

        public async Task<MMPTaskModifiedResult> CompleteTaskAsync(LoginUserDO user, CompleteTaskRequest request)
        {
            return (await Call(service.BeginCompleteTask, service.EndCompleteTask, request)).CompleteTaskResult;
        }

        public async Task<MMPTaskModifiedResult> ApproveTaskAsync(LoginUserDO user, ApproveTaskRequest request)
        {
            return (await Call(service.BeginApproveTask, service.EndApproveTask, request)).ApproveTaskResult;
        }

        public async Task<MMPTaskModifiedResult> RejectTaskAsync(LoginUserDO user, RejectTaskRequest request)
        {
            return (await Call(service.BeginRejectTask, service.EndRejectTask, request)).RejectTaskResult;
        }

        public async Task<List<SearchUser>> SearchUsersAsync(LoginUserDO user, getSearchUserRequest request)
        {
            return (await Call(service.BegingetSearchUser, service.EndgetSearchUser, request)).getSearchUserResult;
        }

        /// <summary>
        /// FromAsync calls begin with the request, its own callback and a null state, then calls
        /// end with the IAsyncResult. Exceptions thrown by End surface at the await, where the
        /// catches below translate them.
        /// </summary>
        private static async Task<TResponse> Call<TRequest, TResponse>(Func<TRequest, AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResponse> end, TRequest request)
        {
            try
            {
                return await Task.Factory.FromAsync(begin, end, request, null);
            }
            catch (FaultException e)
            {
                // FaultException derives from CommunicationException, so this catch must stay
                // first or server faults would be reported as NetworkException. FaultCode is null
                // when the fault carries no code.
                throw new ServerFaultException(e.Message) { FullMessage = e.Message, FaultCode = e.Code?.Name };
            }
            catch (CommunicationException e)
            {
                throw new NetworkException(e.Message, e);
            }
            catch (TimeoutException e)
            {
                // TimeoutException is not a CommunicationException, hence its own catch.
                throw new NetworkException(e.Message, e);
            }
        }

        #endregion

        #region Plain HTTP

        /// <summary>
        /// Posts the content to url. A failed status throws ServiceRequestException; a JSON body is
        /// read as the SubmitRequestResult of the upload.
        /// </summary>
        public async Task<UploadResponse> UploadData(LoginUserDO user, string url, Func<HttpContent> content, bool addHeaders)
        {
            // Start of upload is reported before the client or content exists, so it also fires
            // for uploads that fail.
            OnProgressUpdate?.Invoke(HTTPProcess.Upload, url, 0f);
            // The content is a factory so every call builds fresh HttpContent, and the using
            // disposes it with the client.
            using (var http = CreateHttpClient(user, addHeaders))
            using (var httpContent = content())
            {
                var response = await Send(() => http.PostAsync(url, httpContent));
                // The body is read before the status check so the server's error text can become
                // the exception message; an empty body falls back to the reason phrase.
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new ServiceRequestException(string.IsNullOrEmpty(body) ? response.ReasonPhrase : body);
                OnProgressUpdate?.Invoke(HTTPProcess.Upload, url, 1f);
                // JSON is parsed only when the body starts with a brace after leading whitespace:
                // a body of "  {...}" is deserialized, while "OK" gives a null SubmitRequestResult
                // with the text kept in ResponseMessage.
                return new UploadResponse
                {
                    success = true,
                    ResponseMessage = body,
                    SubmitRequestResult = body.TrimStart().StartsWith("{") ? JsonConvert.DeserializeObject<SubmitRequestResult>(body) : null
                };
            }
        }

        public Task<UploadResponse> UploadAttachmentsOnly(string url, Func<HttpContent> content, bool addHeaders)
        {
            // With no user, CreateHttpClient adds no LoginToken header whatever addHeaders says.
            return UploadData(null, url, content, addHeaders);
        }

        /// <summary>
        /// GETs url with the parameters as query string; returns the body, or null when the server
        /// answers with a failed status.
        /// </summary>
        public async Task<Stream> DownloadData(LoginUserDO user, string url, Dictionary<string, string> parameters, Dictionary<string, string> headers, bool addHeaders = true)
        {
            // Appends escaped pairs, using & when the URL already has a query: "files?x=1" with
            // id=7 and name=null becomes "files?x=1&id=7&name=".
            if (parameters != null && parameters.Count > 0)
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            using (var http = CreateHttpClient(user, addHeaders))
            {
                if (headers != null)
                {
                    // TryAddWithoutValidation skips the format checks Add would apply, and its
                    // result is ignored, so a rejected header is dropped without error.
                    foreach (var header in headers)
                        http.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
                }
                // ResponseHeadersRead returns once headers arrive, letting ReadBody stream the
                // body and report progress while it copies.
                var response = await Send(() => http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead));
                // A failed status gives null rather than an exception. The body is copied fully
                // before the using disposes the client.
                return response.IsSuccessStatusCode ? await ReadBody(response, url) : null;
            }
        }

        public async Task<Stream> SendPostRequestForStream(LoginUserDO user, string url, HttpContent content, bool addHeaders)
        {
            using (var http = CreateHttpClient(user, addHeaders))
            {
                // The content is sent as given; unlike UploadData there is no factory and no
                // start-of-upload event.
                var response = await Send(() => http.PostAsync(url, content));
                // Raised as soon as a response arrives, before its status is checked, so a failed
                // POST still reports 1. A success then reports Download progress from ReadBody.
                OnProgressUpdate?.Invoke(HTTPProcess.Upload, url, 1f);
                return response.IsSuccessStatusCode ? await ReadBody(response, url) : null;
            }
        }

        #endregion

        #region Notification API (MMPNotificationsAPIUrl)

        public Task<bool> ResgisterDeviceInstance(string pushToken, string userName)
        {
            // A null userName is sent as an empty query value; the body carries this device with
            // the new push token.
            return PostNotificationsApi("devices?userName=" + Uri.EscapeDataString(userName ?? ""), ThisDevice(pushToken));
        }

        public Task<bool> InActivateDeviceInstance()
        {
            // The device is sent with a null token.
            return PostNotificationsApi("devices/inactivate", ThisDevice(null));
        }

        public Task<List<PushNotificationData>> FetchPushNotificationDetails(int appID, string deviceId)
        {
            // deviceId is escaped and null becomes empty; appID goes in as its decimal form.
            return GetNotificationsApi<List<PushNotificationData>>("notifications?appID=" + appID + "&deviceID=" + Uri.EscapeDataString(deviceId ?? ""));
        }

        public Task<PushNotificationData> FetchPushNotificationWithID(int id)
        {
            return GetNotificationsApi<PushNotificationData>("notifications/" + id);
        }

        private async Task<bool> PostNotificationsApi(string path, DeviceInstance device)
        {
            // Notification calls pass no user, so no LoginToken header is ever sent.
            using (var http = CreateHttpClient(null, false))
            {
                var content = new StringContent(JsonConvert.SerializeObject(device), System.Text.Encoding.UTF8, "application/json");
                var response = await Send(() => http.PostAsync(NotificationsApiUrl(path), content));
                // A failed status gives false, but a connection failure or timeout still throws
                // NetworkException from Send.
                return response.IsSuccessStatusCode;
            }
        }

        private async Task<T> GetNotificationsApi<T>(string path)
        {
            using (var http = CreateHttpClient(null, false))
            {
                var response = await Send(() => http.GetAsync(NotificationsApiUrl(path)));
                // Unlike PostNotificationsApi, a failed status throws here instead of returning a
                // default.
                if (!response.IsSuccessStatusCode)
                    throw new ServiceRequestException(response.ReasonPhrase);
                // The body is deserialized as T; an empty body makes DeserializeObject return the
                // default for T.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }

        private static string NotificationsApiUrl(string path)
        {
            // The setting is a format string whose {0} takes the service version, with path
            // appended: "api/v{0}/" and version 2 with "notifications/5" gives
            // "api/v2/notifications/5".
            return string.Format(AppShellConfig.Settings.MMPNotificationsAPIUrl, AppShellConfig.Settings.NotificationServiceVersion) + path;
        }

        /// <summary>
        /// This device under the app of LocalConfig, with the given push token.
        /// </summary>
        private static DeviceInstance ThisDevice(string pushToken)
        {
            // The null-conditional reads below tolerate a null resolve, leaving DeviceID and
            // OSVersion null.
            IDeviceInfo deviceInfo = Resolver.Resolve<IDeviceInfo>();
            int appID;
            // An appId that does not parse as an int gives a null AppID instead of throwing.
            return new DeviceInstance
            {
                AppID = int.TryParse(LocalConfig.Current.appId, out appID) ? appID : (int?)null,
                DeviceID = deviceInfo?.DeviceId,
                OSVersion = deviceInfo?.OperatingSystem,
                Token = pushToken
            };
        }

        #endregion

        /// <summary>
        /// With addHeaders the user's login token goes along in the LoginToken header.
        /// </summary>
        private HttpClient CreateHttpClient(LoginUserDO user, bool addHeaders)
        {
            // A new client per request carries the constructor's timeout and is disposed by each
            // caller's using.
            var http = new HttpClient { Timeout = timeout };
            // The header is added only when addHeaders is set, a user is given and that user has a
            // non-empty token.
            if (addHeaders && user != null && !string.IsNullOrEmpty(user.Token))
                http.DefaultRequestHeaders.Add("LoginToken", user.Token);
            return http;
        }

        private static async Task<HttpResponseMessage> Send(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                // Calling the factory inside the try also catches exceptions thrown before the
                // task is returned.
                return await send();
            }
            catch (HttpRequestException e)
            {
                throw new NetworkException(e.Message, e);
            }
            catch (TaskCanceledException e)
            {
                // HttpClient reports its own Timeout as a TaskCanceledException, so every
                // cancellation reaching here is described as a timeout.
                throw new NetworkException("The request timed out", e);
            }
        }

        /// <summary>
        /// Copies the body into memory, reporting download progress when the length is known.
        /// </summary>
        private async Task<Stream> ReadBody(HttpResponseMessage response, string url)
        {
            // The whole body is held in memory; the response stream is closed before returning.
            var result = new MemoryStream();
            long? length = response.Content.Headers.ContentLength;
            using (var body = await response.Content.ReadAsStreamAsync())
            {
                // Each chunk read raises at most one progress event.
                var buffer = new byte[81920];
                int read;
                while ((read = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    result.Write(buffer, 0, read);
                    // A null or zero Content-Length fails the lifted comparison, so no progress is
                    // reported; with 160000 bytes expected and 40000 read, 0.25 is reported.
                    if (length > 0)
                        OnProgressUpdate?.Invoke(HTTPProcess.Download, url, (float)result.Length / length.Value);
                }
            }
            // Rewound so the caller reads from the first byte.
            result.Position = 0;
            return result;
        }
	}
}
