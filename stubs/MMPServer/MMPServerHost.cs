// Stands in for the MMP service: the program that serves it on 127.0.0.1. The SOAP service sits at
// the address 002's AppConfig.xml names (InstanceUrl, /MMPServices/v1/Service.svc) and beside it
// the plain HTTP endpoints the client calls: FileUpload, Document and the notification API.
//   dotnet run --project stubs/MMPServer [--urls http://127.0.0.1:5080] [--data <folder>] [--state <folder>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.Data.Models;
using BraraTor.MMPServiceClient;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using SoapCore;

namespace MMPServer
{
    public sealed class MMPServerHost : IDisposable
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        WebApplication app;

        /// <summary>
        /// e.g. http://127.0.0.1:5080; the service is at BaseUrl + "/MMPServices/v1/Service.svc".
        /// </summary>
        public string BaseUrl { get; }

        public MMPStore Store { get; }

        public static string DefaultDataFolder => Path.Combine(AppContext.BaseDirectory, "data");

        MMPServerHost(WebApplication app, MMPStore store)
        {
            this.app = app;
            Store = store;
            BaseUrl = app.Urls.First().TrimEnd('/');
        }

        /// <summary>
        /// Serves the data folder's state (or the state folder's, once saved there) on 127.0.0.1:port (0: a free
        /// port) until disposed.
        /// </summary>
        public static MMPServerHost Start(string dataFolder, int port, string stateFolder = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            return Start(builder, dataFolder, stateFolder);
        }

        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls(DefaultUrl);
            string data = builder.Configuration["data"] ?? DefaultDataFolder;
            using (var host = Start(builder, data, builder.Configuration["state"]))
            {
                Console.WriteLine("MMP service stand-in: " + host.BaseUrl + "/MMPServices/v1/Service.svc (app code " + host.Store.App.app.appCode + ", data " + data + ")");
                host.app.WaitForShutdown();
            }
        }

        static MMPServerHost Start(WebApplicationBuilder builder, string dataFolder, string stateFolder)
        {
            var store = MMPStore.Load(dataFolder, stateFolder);
            return new MMPServerHost(Serve(builder, store), store);
        }

        static WebApplication Serve(WebApplicationBuilder builder, MMPStore store)
        {
            // Faults are answers, not errors: only what breaks a request is logged.
            builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("SoapCore", LogLevel.Critical);
            builder.Services.AddSoapCore();
            builder.Services.AddSingleton<IMMPService>(new MMPService(store));
            var app = builder.Build();
            // With a state folder, the state is written there before each answer goes out.
            if (store.StateFolder != null)
                app.Use((context, next) => { context.Response.OnStarting(() => { store.Save(); return Task.CompletedTask; }); return next(context); });
            ((IApplicationBuilder)app).UseSoapEndpoint<IMMPService>("/MMPServices/v1/Service.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
            app.MapPost("/MMPServices/{version}/FileUpload", context => Upload(context, store));
            app.MapGet("/MMPServices/{version}/Document", context => Document(context, store));
            app.MapPost("/MMPNotifications/{version}/devices", context => RegisterDevice(context, store));
            app.MapPost("/MMPNotifications/{version}/devices/inactivate", context => InactivateDevice(context, store));
            app.MapGet("/MMPNotifications/{version}/notifications", context => PushMessages(context, store));
            app.MapGet("/MMPNotifications/{version}/notifications/{id:int}", context => PushMessage(context, store));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>
        /// The server goes down: its address refuses connections until Restart.
        /// </summary>
        public void Stop() => Dispose();

        /// <summary>
        /// Serves the same state at the same address again after Stop.
        /// </summary>
        public void Restart()
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(BaseUrl);
            app = Serve(builder, Store);
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        #region Files

        /// <summary>
        /// The client posts a multipart body: its form fields (url-encoded), then the file. With a
        /// request token the file belongs to that submission and its name goes into the field its
        /// control maps to; "onlyfileupload" attaches it to a support case; otherwise it is a new
        /// document, listed in the entity the trigger's service ID names.
        /// </summary>
        static async Task Upload(HttpContext context, MMPStore store)
        {
            var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(context.Request.ContentType).Boundary).Value;
            var reader = new MultipartReader(boundary, context.Request.Body);
            var section = await reader.ReadNextSectionAsync();
            var form = QueryHelpers.ParseQuery(await new StreamReader(section.Body).ReadToEndAsync());
            var bytes = new MemoryStream();
            section = await reader.ReadNextSectionAsync();
            if (section != null)
                await section.Body.CopyToAsync(bytes);
            string Field(string name) => form.TryGetValue(name, out var value) ? value.ToString() : "";
            string fileName = Field("fileName") + "." + Field("extension").TrimStart('.');

            SubmitRequestResult result;
            lock (store.Sync)
            {
                string token = Field("loginToken") != "" ? Field("loginToken") : context.Request.Headers["LoginToken"].ToString();
                if (token != "" && store.UserOf(token) == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                string requestToken = Field("requestToken");
                if (requestToken != "")
                {
                    if (!store.Submissions.TryGetValue(requestToken, out var submission))
                    {
                        context.Response.StatusCode = StatusCodes.Status404NotFound;
                        return;
                    }
                    store.Documents[requestToken + "/" + fileName] = bytes.ToArray();
                    int controlID;
                    var control = int.TryParse(Field("controlID"), out controlID) ? store.AllPages().SelectMany(MMPStore.Controls).FirstOrDefault(c => c.ID == controlID) : null;
                    var entity = store.FindEntity(submission.EntityID);
                    foreach (var mapping in (control?.mappings ?? new List<Mapping>()).Where(m => m.entityID == submission.EntityID))
                    {
                        var field = entity.fields.FirstOrDefault(f => f.fieldID == mapping.fieldId);
                        if (field != null)
                            submission.Record[field.fieldName] = fileName;
                    }
                }
                else if (Field("onlyfileupload") == "1")
                {
                    store.Documents["ticket-" + Field("trackingId") + "/" + fileName] = bytes.ToArray();
                }
                else
                {
                    int serviceID;
                    var entity = int.TryParse(Field("serviceID"), out serviceID) ? store.FindEntity(serviceID) : null;
                    if (entity == null)
                    {
                        context.Response.StatusCode = StatusCodes.Status400BadRequest;
                        return;
                    }
                    var rows = store.Records[entity.entityID];
                    int id = rows.Select(r => r.GetValueOrDefault("ID")).OfType<int>().DefaultIfEmpty(0).Max() + 1;
                    string type = Field("extension").TrimStart('.');
                    rows.Add(new Dictionary<string, object> { { "ID", id }, { "Name", Field("fileName") }, { "PageId", id.ToString() }, { "Type", type } });
                    store.Documents[id + "." + type] = bytes.ToArray();
                    store.RecordsModified = DateTime.Now;
                }
                result = new SubmitRequestResult { status = SubmitRequestStatus.Success, requestToken = requestToken, statusDetail = fileName + " received" };
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
        }

        static async Task Document(HttpContext context, MMPStore store)
        {
            byte[] bytes;
            lock (store.Sync)
            {
                string token = context.Request.Query["loginToken"];
                if (!string.IsNullOrEmpty(token) && store.UserOf(token) == null)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                if (!store.Documents.TryGetValue(context.Request.Query["pageID"] + "." + context.Request.Query["type"], out bytes))
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength = bytes.Length;
            await context.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        #endregion

        #region Notification API

        static async Task RegisterDevice(HttpContext context, MMPStore store)
        {
            var device = JsonConvert.DeserializeObject<DeviceInstance>(await new StreamReader(context.Request.Body).ReadToEndAsync());
            lock (store.Sync)
            {
                int index = store.Devices.FindIndex(d => d.Device.AppID == device.AppID && d.Device.DeviceID == device.DeviceID);
                var now = DateTime.Now;
                device.ID = index >= 0 ? store.Devices[index].Device.ID : store.Devices.Count + 1;
                device.CreatedOn = index >= 0 ? store.Devices[index].Device.CreatedOn : now;
                device.ModifiedOn = now;
                var entry = (device, (string)context.Request.Query["userName"], true);
                if (index >= 0)
                    store.Devices[index] = entry;
                else
                    store.Devices.Add(entry);
            }
            await Json(context, device);
        }

        static async Task InactivateDevice(HttpContext context, MMPStore store)
        {
            var device = JsonConvert.DeserializeObject<DeviceInstance>(await new StreamReader(context.Request.Body).ReadToEndAsync());
            lock (store.Sync)
            {
                int index = store.Devices.FindIndex(d => d.Device.AppID == device.AppID && d.Device.DeviceID == device.DeviceID);
                if (index < 0)
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }
                store.Devices[index] = (store.Devices[index].Device, store.Devices[index].UserName, false);
            }
        }

        /// <summary>
        /// The app's push messages, for a device registered and active under that app.
        /// </summary>
        static Task PushMessages(HttpContext context, MMPStore store)
        {
            string deviceID = context.Request.Query["deviceID"];
            int appID;
            int.TryParse(context.Request.Query["appID"], out appID);
            List<PushNotificationData> messages;
            lock (store.Sync)
            {
                bool registered = store.Devices.Any(d => d.Active && d.Device.AppID == appID && d.Device.DeviceID == deviceID);
                messages = registered
                    ? store.PushMessages.Where(m => m.AppID == appID && (m.DeviceID == null || m.DeviceID == deviceID)).ToList()
                    : new List<PushNotificationData>();
            }
            return Json(context, messages);
        }

        static Task PushMessage(HttpContext context, MMPStore store)
        {
            int id = int.Parse((string)context.Request.RouteValues["id"]);
            PushNotificationData message;
            lock (store.Sync)
                message = store.PushMessages.FirstOrDefault(m => m.Id == id);
            if (message == null)
            {
                context.Response.StatusCode = StatusCodes.Status404NotFound;
                return Task.CompletedTask;
            }
            return Json(context, message);
        }

        static Task Json(HttpContext context, object value)
        {
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(JsonConvert.SerializeObject(value));
        }

        #endregion
    }
}
