// Stands in for the MMP service: the SOAP contract it serves. Same name, namespace and actions as
// the client's IService (MMPServiceClient/IService.cs), each operation written with the body members
// of the client's request message as parameters, in their order, and the client's result type:
// SoapCore reads a wrapped message contract through the DataContractSerializer, which would look for
// the members in the class's own namespace, not in http://tempuri.org/. The wire format is the same.
// The operations the client never calls are left out; SoapCore answers them with a fault.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BraraTor.MMPServiceClient;

namespace MMPServer
{
    /// <summary>
    /// SoapCore routes each request by its SOAP action to the operation that carries that Action,
    /// reads the wrapped body's elements into the parameters of the same names, and sends the
    /// result back under the ReplyAction; MMPServerHost puts a single MMPService instance behind
    /// this contract.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IService")]
    public interface IMMPService
    {
        [OperationContract(Action = "http://tempuri.org/IService/getAppMetaData", ReplyAction = "http://tempuri.org/IService/getAppMetaDataResponse")]
        AppMetaData getAppMetaData(string appCode, string deviceID, bool includePageList, DateTime lastRefresh, bool includeAssets, bool includeEntities);

        [OperationContract(Action = "http://tempuri.org/IService/getPageMetaData", ReplyAction = "http://tempuri.org/IService/getPageMetaDataResponse")]
        Page getPageMetaData(string appID, int pageID, string deviceID, DateTime lastRefresh, bool includeControls, bool includeActions);

        [OperationContract(Action = "http://tempuri.org/IService/GetUpdatedCategories", ReplyAction = "http://tempuri.org/IService/GetUpdatedCategoriesResponse")]
        CategoryUpdateResult GetUpdatedCategories(int appID, string loginToken, DateTime timestamp, bool added, bool updated);

        [OperationContract(Action = "http://tempuri.org/IService/GetUpdatedPages", ReplyAction = "http://tempuri.org/IService/GetUpdatedPagesResponse")]
        PageUpdateResult GetUpdatedPages(int appID, string loginToken, DateTime timestamp, int categoryID, bool added, bool updated);

        [OperationContract(Action = "http://tempuri.org/IService/CheckAppUpdates", ReplyAction = "http://tempuri.org/IService/CheckAppUpdatesResponse")]
        AppUpdateResult CheckAppUpdates(int appID, string loginToken, DateTime metaDateTimestamp, DateTime connectorsTimestamp, DateTime pagesTimestamp, DateTime assetsTimestamp, DateTime notificationsTimestamp);

        [OperationContract(Action = "http://tempuri.org/IService/getAppNotifications", ReplyAction = "http://tempuri.org/IService/getAppNotificationsResponse")]
        List<Notification> getAppNotifications(int appID, string loginToken, DateTime timestamp);

        [OperationContract(Action = "http://tempuri.org/IService/loginUser", ReplyAction = "http://tempuri.org/IService/loginUserResponse")]
        LoginUserInfo loginUser(ConnectorSubmitDataSource datasource);

        [OperationContract(Action = "http://tempuri.org/IService/registerUser", ReplyAction = "http://tempuri.org/IService/registerUserResponse")]
        ConnectorRegistrationResult registerUser(ConnectorSubmitDataSource datasource);

        [OperationContract(Action = "http://tempuri.org/IService/userForgotPassword", ReplyAction = "http://tempuri.org/IService/userForgotPasswordResponse")]
        ConnectorForgotPasswordResult userForgotPassword(ConnectorSubmitDataSource datasource, string appToken);

        [OperationContract(Action = "http://tempuri.org/IService/userChangePassword", ReplyAction = "http://tempuri.org/IService/userChangePasswordResponse")]
        bool userChangePassword(ConnectorSubmitDataSource datasource, string loginToken);

        [OperationContract(Action = "http://tempuri.org/IService/updateProfile", ReplyAction = "http://tempuri.org/IService/updateProfileResponse")]
        LoginUserInfo updateProfile(string loginToken, ConnectorSubmitDataSource datasource);

        [OperationContract(Action = "http://tempuri.org/IService/getSearchUser", ReplyAction = "http://tempuri.org/IService/getSearchUserResponse")]
        List<SearchUser> getSearchUser(int appID, string loginToken, string searchKeyword, string fieldName);

        [OperationContract(Action = "http://tempuri.org/IService/getEntityData", ReplyAction = "http://tempuri.org/IService/getEntityDataResponse")]
        EntityData getEntityData(int appID, int entityID, Dictionary<string, string> entityParams, string loginToken, Dictionary<int, int> dataHashes, Dictionary<string, string> entityFilters);

        [OperationContract(Action = "http://tempuri.org/IService/submitTriggerRequest", ReplyAction = "http://tempuri.org/IService/submitTriggerRequestResponse")]
        SubmitRequestResult submitTriggerRequest(string loginToken, ConnectorSubmitDataSource datasource, List<string> attachmentList, int pageControlID, int actionID, int triggerID, bool ignoreForceUpdateError);

        [OperationContract(Action = "http://tempuri.org/IService/submitData", ReplyAction = "http://tempuri.org/IService/submitDataResponse")]
        SubmitRequestResult submitData(ConnectorSubmitDataSource datasource);

        [OperationContract(Action = "http://tempuri.org/IService/GetAppTasks", ReplyAction = "http://tempuri.org/IService/GetAppTasksResponse")]
        AppTasks GetAppTasks(int appID, string loginID, string loginToken, DateTime timestamp);

        [OperationContract(Action = "http://tempuri.org/IService/CreateTasks", ReplyAction = "http://tempuri.org/IService/CreateTasksResponse")]
        MMPTasksResult CreateTasks(int appID, string loginID, string loginToken, string title, string description, DateTime dueDate, string assignedTo, bool approvalTask);

        [OperationContract(Action = "http://tempuri.org/IService/CompleteTask", ReplyAction = "http://tempuri.org/IService/CompleteTaskResponse")]
        MMPTaskModifiedResult CompleteTask(int appID, int taskID, string loginID, string loginToken);

        [OperationContract(Action = "http://tempuri.org/IService/ApproveTask", ReplyAction = "http://tempuri.org/IService/ApproveTaskResponse")]
        MMPTaskModifiedResult ApproveTask(int appID, int taskID, string loginID, string loginToken);

        [OperationContract(Action = "http://tempuri.org/IService/RejectTask", ReplyAction = "http://tempuri.org/IService/RejectTaskResponse")]
        MMPTaskModifiedResult RejectTask(int appID, int taskID, string loginID, string loginToken);

        [OperationContract(Action = "http://tempuri.org/IService/sendPDFEMail", ReplyAction = "http://tempuri.org/IService/sendPDFEMailResponse")]
        bool sendPDFEMail(int appID, string emailAddress, Dictionary<string, string> data);

        [OperationContract(Action = "http://tempuri.org/IService/callService", ReplyAction = "http://tempuri.org/IService/callServiceResponse")]
        bool callService(int appID, int connectorID, int serviceID, string loginToken);

        [OperationContract(Action = "http://tempuri.org/IService/createSupportTicket", ReplyAction = "http://tempuri.org/IService/createSupportTicketResponse")]
        bool createSupportTicket(string subject, int appID, Dictionary<string, object> data, string loginToken);
    }
}
