namespace BraraTor.MMPServiceClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="BraraTor.MMPServiceClient.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getApps", ReplyAction="http://tempuri.org/IService/getAppsResponse")]
        System.IAsyncResult BegingetApps(getAppsRequest request, System.AsyncCallback callback, object asyncState);
        
        getAppsResponse EndgetApps(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getAppMetaData", ReplyAction="http://tempuri.org/IService/getAppMetaDataResponse")]
        System.IAsyncResult BegingetAppMetaData(getAppMetaDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getAppMetaDataResponse EndgetAppMetaData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getPageMetaData", ReplyAction="http://tempuri.org/IService/getPageMetaDataResponse")]
        System.IAsyncResult BegingetPageMetaData(getPageMetaDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getPageMetaDataResponse EndgetPageMetaData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getPageReportMetadata", ReplyAction="http://tempuri.org/IService/getPageReportMetadataResponse")]
        System.IAsyncResult BegingetPageReportMetadata(getPageReportMetadataRequest request, System.AsyncCallback callback, object asyncState);
        
        getPageReportMetadataResponse EndgetPageReportMetadata(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getAppCodeMetaData", ReplyAction="http://tempuri.org/IService/getAppCodeMetaDataResponse")]
        System.IAsyncResult BegingetAppCodeMetaData(getAppCodeMetaDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getAppCodeMetaDataResponse EndgetAppCodeMetaData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/sendAction", ReplyAction="http://tempuri.org/IService/sendActionResponse")]
        System.IAsyncResult BeginsendAction(sendActionRequest request, System.AsyncCallback callback, object asyncState);
        
        sendActionResponse EndsendAction(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/submitData", ReplyAction="http://tempuri.org/IService/submitDataResponse")]
        System.IAsyncResult BeginsubmitData(submitDataRequest request, System.AsyncCallback callback, object asyncState);
        
        submitDataResponse EndsubmitData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getData", ReplyAction="http://tempuri.org/IService/getDataResponse")]
        System.IAsyncResult BegingetData(getDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getDataResponse EndgetData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getEntityData", ReplyAction="http://tempuri.org/IService/getEntityDataResponse")]
        System.IAsyncResult BegingetEntityData(getEntityDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getEntityDataResponse EndgetEntityData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/downloadAsset", ReplyAction="http://tempuri.org/IService/downloadAssetResponse")]
        System.IAsyncResult BegindownloadAsset(downloadAssetRequest request, System.AsyncCallback callback, object asyncState);
        
        downloadAssetResponse EnddownloadAsset(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/loginUser", ReplyAction="http://tempuri.org/IService/loginUserResponse")]
        System.IAsyncResult BeginloginUser(loginUserRequest request, System.AsyncCallback callback, object asyncState);
        
        loginUserResponse EndloginUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/logoutUser", ReplyAction="http://tempuri.org/IService/logoutUserResponse")]
        System.IAsyncResult BeginlogoutUser(logoutUserRequest request, System.AsyncCallback callback, object asyncState);
        
        logoutUserResponse EndlogoutUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/createSupportTicket", ReplyAction="http://tempuri.org/IService/createSupportTicketResponse")]
        System.IAsyncResult BegincreateSupportTicket(createSupportTicketRequest request, System.AsyncCallback callback, object asyncState);
        
        createSupportTicketResponse EndcreateSupportTicket(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/updateProfile", ReplyAction="http://tempuri.org/IService/updateProfileResponse")]
        System.IAsyncResult BeginupdateProfile(updateProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        updateProfileResponse EndupdateProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/userChangePassword", ReplyAction="http://tempuri.org/IService/userChangePasswordResponse")]
        System.IAsyncResult BeginuserChangePassword(userChangePasswordRequest request, System.AsyncCallback callback, object asyncState);
        
        userChangePasswordResponse EnduserChangePassword(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/userForgotPassword", ReplyAction="http://tempuri.org/IService/userForgotPasswordResponse")]
        System.IAsyncResult BeginuserForgotPassword(userForgotPasswordRequest request, System.AsyncCallback callback, object asyncState);
        
        userForgotPasswordResponse EnduserForgotPassword(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/registerUser", ReplyAction="http://tempuri.org/IService/registerUserResponse")]
        System.IAsyncResult BeginregisterUser(registerUserRequest request, System.AsyncCallback callback, object asyncState);
        
        registerUserResponse EndregisterUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/sendPDFEMail", ReplyAction="http://tempuri.org/IService/sendPDFEMailResponse")]
        System.IAsyncResult BeginsendPDFEMail(sendPDFEMailRequest request, System.AsyncCallback callback, object asyncState);
        
        sendPDFEMailResponse EndsendPDFEMail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/callService", ReplyAction="http://tempuri.org/IService/callServiceResponse")]
        System.IAsyncResult BegincallService(callServiceRequest request, System.AsyncCallback callback, object asyncState);
        
        callServiceResponse EndcallService(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getAppNotifications", ReplyAction="http://tempuri.org/IService/getAppNotificationsResponse")]
        System.IAsyncResult BegingetAppNotifications(getAppNotificationsRequest request, System.AsyncCallback callback, object asyncState);
        
        getAppNotificationsResponse EndgetAppNotifications(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/purgeCache", ReplyAction="http://tempuri.org/IService/purgeCacheResponse")]
        System.IAsyncResult BeginpurgeCache(purgeCacheRequest request, System.AsyncCallback callback, object asyncState);
        
        purgeCacheResponse EndpurgeCache(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/submitTriggerRequest", ReplyAction="http://tempuri.org/IService/submitTriggerRequestResponse")]
        System.IAsyncResult BeginsubmitTriggerRequest(submitTriggerRequestRequest request, System.AsyncCallback callback, object asyncState);
        
        submitTriggerRequestResponse EndsubmitTriggerRequest(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/submitProcessRequest", ReplyAction="http://tempuri.org/IService/submitProcessRequestResponse")]
        System.IAsyncResult BeginsubmitProcessRequest(submitProcessRequestRequest request, System.AsyncCallback callback, object asyncState);
        
        submitProcessRequestResponse EndsubmitProcessRequest(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/reSubmitProcessRequest", ReplyAction="http://tempuri.org/IService/reSubmitProcessRequestResponse")]
        System.IAsyncResult BeginreSubmitProcessRequest(reSubmitProcessRequestRequest request, System.AsyncCallback callback, object asyncState);
        
        reSubmitProcessRequestResponse EndreSubmitProcessRequest(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getApplications", ReplyAction="http://tempuri.org/IService/getApplicationsResponse")]
        System.IAsyncResult BegingetApplications(getApplicationsRequest request, System.AsyncCallback callback, object asyncState);
        
        getApplicationsResponse EndgetApplications(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/serverWarmup", ReplyAction="http://tempuri.org/IService/serverWarmupResponse")]
        System.IAsyncResult BeginserverWarmup(serverWarmupRequest request, System.AsyncCallback callback, object asyncState);
        
        serverWarmupResponse EndserverWarmup(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/serverWarmupForAdmin", ReplyAction="http://tempuri.org/IService/serverWarmupForAdminResponse")]
        System.IAsyncResult BeginserverWarmupForAdmin(serverWarmupForAdminRequest request, System.AsyncCallback callback, object asyncState);
        
        serverWarmupForAdminResponse EndserverWarmupForAdmin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/GetUpdatedCategories", ReplyAction="http://tempuri.org/IService/GetUpdatedCategoriesResponse")]
        System.IAsyncResult BeginGetUpdatedCategories(GetUpdatedCategoriesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUpdatedCategoriesResponse EndGetUpdatedCategories(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/GetUpdatedPages", ReplyAction="http://tempuri.org/IService/GetUpdatedPagesResponse")]
        System.IAsyncResult BeginGetUpdatedPages(GetUpdatedPagesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUpdatedPagesResponse EndGetUpdatedPages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/CheckAppUpdates", ReplyAction="http://tempuri.org/IService/CheckAppUpdatesResponse")]
        System.IAsyncResult BeginCheckAppUpdates(CheckAppUpdatesRequest request, System.AsyncCallback callback, object asyncState);
        
        CheckAppUpdatesResponse EndCheckAppUpdates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/GetAppTasks", ReplyAction="http://tempuri.org/IService/GetAppTasksResponse")]
        System.IAsyncResult BeginGetAppTasks(GetAppTasksRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAppTasksResponse EndGetAppTasks(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/CreateTasks", ReplyAction="http://tempuri.org/IService/CreateTasksResponse")]
        System.IAsyncResult BeginCreateTasks(CreateTasksRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateTasksResponse EndCreateTasks(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/CompleteTask", ReplyAction="http://tempuri.org/IService/CompleteTaskResponse")]
        System.IAsyncResult BeginCompleteTask(CompleteTaskRequest request, System.AsyncCallback callback, object asyncState);
        
        CompleteTaskResponse EndCompleteTask(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/ApproveTask", ReplyAction="http://tempuri.org/IService/ApproveTaskResponse")]
        System.IAsyncResult BeginApproveTask(ApproveTaskRequest request, System.AsyncCallback callback, object asyncState);
        
        ApproveTaskResponse EndApproveTask(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/RejectTask", ReplyAction="http://tempuri.org/IService/RejectTaskResponse")]
        System.IAsyncResult BeginRejectTask(RejectTaskRequest request, System.AsyncCallback callback, object asyncState);
        
        RejectTaskResponse EndRejectTask(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getSearchUser", ReplyAction="http://tempuri.org/IService/getSearchUserResponse")]
        System.IAsyncResult BegingetSearchUser(getSearchUserRequest request, System.AsyncCallback callback, object asyncState);
        
        getSearchUserResponse EndgetSearchUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/CheckForceUpdateStatus", ReplyAction="http://tempuri.org/IService/CheckForceUpdateStatusResponse")]
        System.IAsyncResult BeginCheckForceUpdateStatus(CheckForceUpdateStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        CheckForceUpdateStatusResponse EndCheckForceUpdateStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/getControlMetaData", ReplyAction="http://tempuri.org/IService/getControlMetaDataResponse")]
        System.IAsyncResult BegingetControlMetaData(getControlMetaDataRequest request, System.AsyncCallback callback, object asyncState);
        
        getControlMetaDataResponse EndgetControlMetaData(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/checkConnector", ReplyAction="http://tempuri.org/IService/checkConnectorResponse")]
        System.IAsyncResult BegincheckConnector(checkConnectorRequest request, System.AsyncCallback callback, object asyncState);
        
        checkConnectorResponse EndcheckConnector(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IService/checkConnectorEntityGeneration", ReplyAction="http://tempuri.org/IService/checkConnectorEntityGenerationResponse")]
        System.IAsyncResult BegincheckConnectorEntityGeneration(checkConnectorEntityGenerationRequest request, System.AsyncCallback callback, object asyncState);
        
        checkConnectorEntityGenerationResponse EndcheckConnectorEntityGeneration(System.IAsyncResult result);
    }
}
