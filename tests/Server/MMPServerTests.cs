extern alias mmpserver;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using BraraTor.MMPServiceClient;
using mmpserver::MMPServer;
using Xunit;

namespace BraraTor.Tests.Server
{
    /// <summary>
    /// The client's own service proxy (ServiceClient.2.cs over BasicHttpBinding) against the MMP
    /// stand-in and its sample app.
    /// </summary>
    public class MMPServerTests : IDisposable
    {
        readonly MMPServerHost server = MMPServerHost.Start(MMPServerHost.DefaultDataFolder, 0);
        readonly IService service;

        public MMPServerTests()
        {
            service = new ServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = 65536000L }, new EndpointAddress(server.BaseUrl + "/MMPServices/v1/Service.svc"));
        }

        public void Dispose()
        {
            ((ICommunicationObject)service).Abort();
            server.Dispose();
        }

        static Task<TResponse> Call<TRequest, TResponse>(Func<TRequest, AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResponse> end, TRequest request)
        {
            return Task.Factory.FromAsync(begin, end, request, null);
        }

        static ConnectorSubmitDataSource Form(int pageID, int version, params (int ControlID, object Value)[] values)
        {
            return new ConnectorSubmitDataSource
            {
                appID = 1,
                pageID = pageID,
                pageVersion = version,
                data = values.Select(v => new ControlData { controlID = v.ControlID, controlValue = new List<object> { v.Value }, childValues = new List<ControlData>() }).ToList(),
                dataAttribute = new List<ControlData>(),
                entityGuid = new Dictionary<int, Dictionary<int, List<string>>> { { 2, new Dictionary<int, List<string>> { { 0, new List<string> { "row-guid-1" } } } } }
            };
        }

        [Fact]
        public async Task LogsInDownloadsTheAppAndSubmitsARecordThatEntityDataReturns()
        {
            var refused = await Assert.ThrowsAsync<FaultException>(() => Call(service.BeginloginUser, service.EndloginUser, new loginUserRequest(Form(1, 1, (102, "anna"), (103, "wrong")))));
            Assert.Contains("Invalid user name or password", refused.Message);
            var user = (await Call(service.BeginloginUser, service.EndloginUser, new loginUserRequest(Form(1, 1, (102, "anna"), (103, "anna123"))))).loginUserResult;
            Assert.Equal("Anna", user.FirstName);

            var app = (await Call(service.BegingetAppMetaData, service.EndgetAppMetaData, new getAppMetaDataRequest("demo", "", true, default(DateTime), true, true))).getAppMetaDataResult;
            Assert.Equal(1, app.app.appID);
            Assert.Equal(1, app.loginPage.appPageID);
            var form = app.appPages.OfType<ContentPage>().Single(p => p.appPageID == 4).page;
            var submit = form.pageLayouts[0].pageControls.OfType<ButtonControl>().Single(b => b.identifier == "submitButton").actions[0].triggers[0];
            Assert.Equal(TriggerType.SubmitData, submit.triggerType);
            Assert.IsType<DatePickerControl>(form.pageLayouts[0].pageControls.Single(c => c.identifier == "deliveryDate"));

            var order = Form(4, form.version, (402, "Harbour Cafe"), (403, "Pears"), (404, "3"), (405, new DateTime(2025, 3, 1)), (406, true));
            var result = (await Call(service.BeginsubmitTriggerRequest, service.EndsubmitTriggerRequest, new submitTriggerRequestRequest(user.LoginToken, order, new List<string>(), 414, submit.control_actionID, submit.ID, false))).submitTriggerRequestResult;
            Assert.Equal(SubmitRequestStatus.Success, result.status);
            Assert.Equal("row-guid-1", result.submitEntityResult.entityResult[0].guid);

            var orders = (await Call(service.BegingetEntityData, service.EndgetEntityData, new getEntityDataRequest(1, 2, null, user.LoginToken, new Dictionary<int, int>(), null))).getEntityDataResult;
            var saved = orders.data.Select(r => r.data.ToDictionary(kv => kv.Key, kv => kv.Value)).Single(r => (string)r["Customer"] == "Harbour Cafe");
            Assert.Equal(result.submitEntityResult.entityResult[0].resultId, saved["ID"].ToString());
            Assert.Equal(3, saved["Quantity"]);
            Assert.Equal(new DateTime(2025, 3, 1), saved["DeliveryDate"]);
            Assert.Equal(true, saved["Urgent"]);
        }
    }
}
