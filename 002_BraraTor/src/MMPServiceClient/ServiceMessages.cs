namespace BraraTor.MMPServiceClient
{
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getApps", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppsRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string loginToken;
        
        public getAppsRequest()
        {
        }
        
        public getAppsRequest(string loginToken)
        {
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppMetaData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppMetaDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string deviceID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public bool includePageList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.DateTime lastRefresh;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public bool includeAssets;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public bool includeEntities;
        
        public getAppMetaDataRequest()
        {
        }
        
        public getAppMetaDataRequest(string appCode, string deviceID, bool includePageList, System.DateTime lastRefresh, bool includeAssets, bool includeEntities)
        {
            this.appCode = appCode;
            this.deviceID = deviceID;
            this.includePageList = includePageList;
            this.lastRefresh = lastRefresh;
            this.includeAssets = includeAssets;
            this.includeEntities = includeEntities;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPageMetaData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPageMetaDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int pageID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string deviceID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.DateTime lastRefresh;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public bool includeControls;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public bool includeActions;
        
        public getPageMetaDataRequest()
        {
        }
        
        public getPageMetaDataRequest(string appID, int pageID, string deviceID, System.DateTime lastRefresh, bool includeControls, bool includeActions)
        {
            this.appID = appID;
            this.pageID = pageID;
            this.deviceID = deviceID;
            this.lastRefresh = lastRefresh;
            this.includeControls = includeControls;
            this.includeActions = includeActions;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPageReportMetadata", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPageReportMetadataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int pageID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginToken;
        
        public getPageReportMetadataRequest()
        {
        }
        
        public getPageReportMetadataRequest(int appID, int pageID, string loginToken)
        {
            this.appID = appID;
            this.pageID = pageID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppCodeMetaData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppCodeMetaDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string appCode;
        
        public getAppCodeMetaDataRequest()
        {
        }
        
        public getAppCodeMetaDataRequest(string appCode)
        {
            this.appCode = appCode;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendAction", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class sendActionRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        public sendActionRequest()
        {
        }
        
        public sendActionRequest(string loginToken, BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource)
        {
            this.loginToken = loginToken;
            this.datasource = datasource;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        public submitDataRequest()
        {
        }
        
        public submitDataRequest(BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource)
        {
            this.datasource = datasource;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int connectorID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int serviceID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public getDataRequest()
        {
        }
        
        public getDataRequest(int appID, int connectorID, int serviceID, string loginToken)
        {
            this.appID = appID;
            this.connectorID = connectorID;
            this.serviceID = serviceID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getEntityData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getEntityDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int entityID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.Dictionary<string, string> entityParams;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.Dictionary<int, int> dataHashes;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.Dictionary<string, string> entityFilters;
        
        public getEntityDataRequest()
        {
        }
        
        public getEntityDataRequest(int appID, int entityID, System.Collections.Generic.Dictionary<string, string> entityParams, string loginToken, System.Collections.Generic.Dictionary<int, int> dataHashes, System.Collections.Generic.Dictionary<string, string> entityFilters)
        {
            this.appID = appID;
            this.entityID = entityID;
            this.entityParams = entityParams;
            this.loginToken = loginToken;
            this.dataHashes = dataHashes;
            this.entityFilters = entityFilters;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="downloadAsset", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class downloadAssetRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int assetID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string variantName;
        
        public downloadAssetRequest()
        {
        }
        
        public downloadAssetRequest(int appID, int assetID, string variantName)
        {
            this.appID = appID;
            this.assetID = assetID;
            this.variantName = variantName;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginUser", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class loginUserRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        public loginUserRequest()
        {
        }
        
        public loginUserRequest(BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource)
        {
            this.datasource = datasource;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="logoutUser", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class logoutUserRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string loginToken;
        
        public logoutUserRequest()
        {
        }
        
        public logoutUserRequest(string loginToken)
        {
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createSupportTicket", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class createSupportTicketRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string subject;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.Dictionary<string, object> data;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public createSupportTicketRequest()
        {
        }
        
        public createSupportTicketRequest(string subject, int appID, System.Collections.Generic.Dictionary<string, object> data, string loginToken)
        {
            this.subject = subject;
            this.appID = appID;
            this.data = data;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateProfile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class updateProfileRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        public updateProfileRequest()
        {
        }
        
        public updateProfileRequest(string loginToken, BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource)
        {
            this.loginToken = loginToken;
            this.datasource = datasource;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="userChangePassword", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class userChangePasswordRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        public userChangePasswordRequest()
        {
        }
        
        public userChangePasswordRequest(BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource, string loginToken)
        {
            this.datasource = datasource;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="userForgotPassword", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class userForgotPasswordRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string appToken;
        
        public userForgotPasswordRequest()
        {
        }
        
        public userForgotPasswordRequest(BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource, string appToken)
        {
            this.datasource = datasource;
            this.appToken = appToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="registerUser", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class registerUserRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        public registerUserRequest()
        {
        }
        
        public registerUserRequest(BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource)
        {
            this.datasource = datasource;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendPDFEMail", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class sendPDFEMailRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAddress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.Dictionary<string, string> data;
        
        public sendPDFEMailRequest()
        {
        }
        
        public sendPDFEMailRequest(int appID, string emailAddress, System.Collections.Generic.Dictionary<string, string> data)
        {
            this.appID = appID;
            this.emailAddress = emailAddress;
            this.data = data;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="callService", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class callServiceRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int connectorID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int serviceID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public callServiceRequest()
        {
        }
        
        public callServiceRequest(int appID, int connectorID, int serviceID, string loginToken)
        {
            this.appID = appID;
            this.connectorID = connectorID;
            this.serviceID = serviceID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppNotifications", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppNotificationsRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime timestamp;
        
        public getAppNotificationsRequest()
        {
        }
        
        public getAppNotificationsRequest(int appID, string loginToken, System.DateTime timestamp)
        {
            this.appID = appID;
            this.loginToken = loginToken;
            this.timestamp = timestamp;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="purgeCache", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class purgeCacheRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        public purgeCacheRequest()
        {
        }
        
        public purgeCacheRequest(int appID)
        {
            this.appID = appID;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getApplications", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getApplicationsRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string tenantToken;
        
        public getApplicationsRequest()
        {
        }
        
        public getApplicationsRequest(string tenantToken)
        {
            this.tenantToken = tenantToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="serverWarmup", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class serverWarmupRequest
    {
        
        public serverWarmupRequest()
        {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="serverWarmupForAdmin", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class serverWarmupForAdminRequest
    {
        
        public serverWarmupForAdminRequest()
        {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkConnector", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class checkConnectorRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int connectorID;
        
        public checkConnectorRequest()
        {
        }
        
        public checkConnectorRequest(int appID, int connectorID)
        {
            this.appID = appID;
            this.connectorID = connectorID;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkConnectorEntityGeneration", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class checkConnectorEntityGenerationRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int connectorID;
        
        public checkConnectorEntityGenerationRequest()
        {
        }
        
        public checkConnectorEntityGenerationRequest(int appID, int connectorID)
        {
            this.appID = appID;
            this.connectorID = connectorID;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppsResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.TenantApps getAppsResult;
        
        public getAppsResponse()
        {
        }
        
        public getAppsResponse(BraraTor.MMPServiceClient.TenantApps getAppsResult)
        {
            this.getAppsResult = getAppsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppMetaDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppMetaDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.AppMetaData getAppMetaDataResult;
        
        public getAppMetaDataResponse()
        {
        }
        
        public getAppMetaDataResponse(BraraTor.MMPServiceClient.AppMetaData getAppMetaDataResult)
        {
            this.getAppMetaDataResult = getAppMetaDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPageMetaDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPageMetaDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.Page getPageMetaDataResult;
        
        public getPageMetaDataResponse()
        {
        }
        
        public getPageMetaDataResponse(BraraTor.MMPServiceClient.Page getPageMetaDataResult)
        {
            this.getPageMetaDataResult = getPageMetaDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPageReportMetadataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPageReportMetadataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.PageReportData getPageReportMetadataResult;
        
        public getPageReportMetadataResponse()
        {
        }
        
        public getPageReportMetadataResponse(BraraTor.MMPServiceClient.PageReportData getPageReportMetadataResult)
        {
            this.getPageReportMetadataResult = getPageReportMetadataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppCodeMetaDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppCodeMetaDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.App getAppCodeMetaDataResult;
        
        public getAppCodeMetaDataResponse()
        {
        }
        
        public getAppCodeMetaDataResponse(BraraTor.MMPServiceClient.App getAppCodeMetaDataResult)
        {
            this.getAppCodeMetaDataResult = getAppCodeMetaDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendActionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class sendActionResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.SubmitRequestResult sendActionResult;
        
        public sendActionResponse()
        {
        }
        
        public sendActionResponse(BraraTor.MMPServiceClient.SubmitRequestResult sendActionResult)
        {
            this.sendActionResult = sendActionResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.SubmitRequestResult submitDataResult;
        
        public submitDataResponse()
        {
        }
        
        public submitDataResponse(BraraTor.MMPServiceClient.SubmitRequestResult submitDataResult)
        {
            this.submitDataResult = submitDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.EntityData getDataResult;
        
        public getDataResponse()
        {
        }
        
        public getDataResponse(BraraTor.MMPServiceClient.EntityData getDataResult)
        {
            this.getDataResult = getDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getEntityDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getEntityDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.EntityData getEntityDataResult;
        
        public getEntityDataResponse()
        {
        }
        
        public getEntityDataResponse(BraraTor.MMPServiceClient.EntityData getEntityDataResult)
        {
            this.getEntityDataResult = getEntityDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="downloadAssetResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class downloadAssetResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.AssetFileInfo downloadAssetResult;
        
        public downloadAssetResponse()
        {
        }
        
        public downloadAssetResponse(BraraTor.MMPServiceClient.AssetFileInfo downloadAssetResult)
        {
            this.downloadAssetResult = downloadAssetResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginUserResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class loginUserResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.LoginUserInfo loginUserResult;
        
        public loginUserResponse()
        {
        }
        
        public loginUserResponse(BraraTor.MMPServiceClient.LoginUserInfo loginUserResult)
        {
            this.loginUserResult = loginUserResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="logoutUserResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class logoutUserResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool logoutUserResult;
        
        public logoutUserResponse()
        {
        }
        
        public logoutUserResponse(bool logoutUserResult)
        {
            this.logoutUserResult = logoutUserResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createSupportTicketResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class createSupportTicketResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool createSupportTicketResult;
        
        public createSupportTicketResponse()
        {
        }
        
        public createSupportTicketResponse(bool createSupportTicketResult)
        {
            this.createSupportTicketResult = createSupportTicketResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="updateProfileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class updateProfileResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.LoginUserInfo updateProfileResult;
        
        public updateProfileResponse()
        {
        }
        
        public updateProfileResponse(BraraTor.MMPServiceClient.LoginUserInfo updateProfileResult)
        {
            this.updateProfileResult = updateProfileResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="userChangePasswordResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class userChangePasswordResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool userChangePasswordResult;
        
        public userChangePasswordResponse()
        {
        }
        
        public userChangePasswordResponse(bool userChangePasswordResult)
        {
            this.userChangePasswordResult = userChangePasswordResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="userForgotPasswordResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class userForgotPasswordResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorForgotPasswordResult userForgotPasswordResult;
        
        public userForgotPasswordResponse()
        {
        }
        
        public userForgotPasswordResponse(BraraTor.MMPServiceClient.ConnectorForgotPasswordResult userForgotPasswordResult)
        {
            this.userForgotPasswordResult = userForgotPasswordResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="registerUserResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class registerUserResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.ConnectorRegistrationResult registerUserResult;
        
        public registerUserResponse()
        {
        }
        
        public registerUserResponse(BraraTor.MMPServiceClient.ConnectorRegistrationResult registerUserResult)
        {
            this.registerUserResult = registerUserResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendPDFEMailResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class sendPDFEMailResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool sendPDFEMailResult;
        
        public sendPDFEMailResponse()
        {
        }
        
        public sendPDFEMailResponse(bool sendPDFEMailResult)
        {
            this.sendPDFEMailResult = sendPDFEMailResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="callServiceResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class callServiceResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool callServiceResult;
        
        public callServiceResponse()
        {
        }
        
        public callServiceResponse(bool callServiceResult)
        {
            this.callServiceResult = callServiceResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAppNotificationsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAppNotificationsResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.Notification> getAppNotificationsResult;
        
        public getAppNotificationsResponse()
        {
        }
        
        public getAppNotificationsResponse(System.Collections.Generic.List<BraraTor.MMPServiceClient.Notification> getAppNotificationsResult)
        {
            this.getAppNotificationsResult = getAppNotificationsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="purgeCacheResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class purgeCacheResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool purgeCacheResult;
        
        public purgeCacheResponse()
        {
        }
        
        public purgeCacheResponse(bool purgeCacheResult)
        {
            this.purgeCacheResult = purgeCacheResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitTriggerRequestResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitTriggerRequestResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.SubmitRequestResult submitTriggerRequestResult;
        
        public submitTriggerRequestResponse()
        {
        }
        
        public submitTriggerRequestResponse(BraraTor.MMPServiceClient.SubmitRequestResult submitTriggerRequestResult)
        {
            this.submitTriggerRequestResult = submitTriggerRequestResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitProcessRequestResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitProcessRequestResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.SubmitRequestResult submitProcessRequestResult;
        
        public submitProcessRequestResponse()
        {
        }
        
        public submitProcessRequestResponse(BraraTor.MMPServiceClient.SubmitRequestResult submitProcessRequestResult)
        {
            this.submitProcessRequestResult = submitProcessRequestResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="reSubmitProcessRequestResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class reSubmitProcessRequestResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.SubmitRequestResult reSubmitProcessRequestResult;
        
        public reSubmitProcessRequestResponse()
        {
        }
        
        public reSubmitProcessRequestResponse(BraraTor.MMPServiceClient.SubmitRequestResult reSubmitProcessRequestResult)
        {
            this.reSubmitProcessRequestResult = reSubmitProcessRequestResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getApplicationsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getApplicationsResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.App> getApplicationsResult;
        
        public getApplicationsResponse()
        {
        }
        
        public getApplicationsResponse(System.Collections.Generic.List<BraraTor.MMPServiceClient.App> getApplicationsResult)
        {
            this.getApplicationsResult = getApplicationsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="serverWarmupResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class serverWarmupResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool serverWarmupResult;
        
        public serverWarmupResponse()
        {
        }
        
        public serverWarmupResponse(bool serverWarmupResult)
        {
            this.serverWarmupResult = serverWarmupResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="serverWarmupForAdminResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class serverWarmupForAdminResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool serverWarmupForAdminResult;
        
        public serverWarmupForAdminResponse()
        {
        }
        
        public serverWarmupForAdminResponse(bool serverWarmupForAdminResult)
        {
            this.serverWarmupForAdminResult = serverWarmupForAdminResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatedCategoriesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUpdatedCategoriesResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.CategoryUpdateResult GetUpdatedCategoriesResult;
        
        public GetUpdatedCategoriesResponse()
        {
        }
        
        public GetUpdatedCategoriesResponse(BraraTor.MMPServiceClient.CategoryUpdateResult GetUpdatedCategoriesResult)
        {
            this.GetUpdatedCategoriesResult = GetUpdatedCategoriesResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatedPagesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUpdatedPagesResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.PageUpdateResult GetUpdatedPagesResult;
        
        public GetUpdatedPagesResponse()
        {
        }
        
        public GetUpdatedPagesResponse(BraraTor.MMPServiceClient.PageUpdateResult GetUpdatedPagesResult)
        {
            this.GetUpdatedPagesResult = GetUpdatedPagesResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckAppUpdatesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckAppUpdatesResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.AppUpdateResult CheckAppUpdatesResult;
        
        public CheckAppUpdatesResponse()
        {
        }
        
        public CheckAppUpdatesResponse(BraraTor.MMPServiceClient.AppUpdateResult CheckAppUpdatesResult)
        {
            this.CheckAppUpdatesResult = CheckAppUpdatesResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAppTasksResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAppTasksResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.AppTasks GetAppTasksResult;
        
        public GetAppTasksResponse()
        {
        }
        
        public GetAppTasksResponse(BraraTor.MMPServiceClient.AppTasks GetAppTasksResult)
        {
            this.GetAppTasksResult = GetAppTasksResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateTasksResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateTasksResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.MMPTasksResult CreateTasksResult;
        
        public CreateTasksResponse()
        {
        }
        
        public CreateTasksResponse(BraraTor.MMPServiceClient.MMPTasksResult CreateTasksResult)
        {
            this.CreateTasksResult = CreateTasksResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CompleteTaskResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CompleteTaskResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.MMPTaskModifiedResult CompleteTaskResult;
        
        public CompleteTaskResponse()
        {
        }
        
        public CompleteTaskResponse(BraraTor.MMPServiceClient.MMPTaskModifiedResult CompleteTaskResult)
        {
            this.CompleteTaskResult = CompleteTaskResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ApproveTaskResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ApproveTaskResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.MMPTaskModifiedResult ApproveTaskResult;
        
        public ApproveTaskResponse()
        {
        }
        
        public ApproveTaskResponse(BraraTor.MMPServiceClient.MMPTaskModifiedResult ApproveTaskResult)
        {
            this.ApproveTaskResult = ApproveTaskResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RejectTaskResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RejectTaskResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.MMPTaskModifiedResult RejectTaskResult;
        
        public RejectTaskResponse()
        {
        }
        
        public RejectTaskResponse(BraraTor.MMPServiceClient.MMPTaskModifiedResult RejectTaskResult)
        {
            this.RejectTaskResult = RejectTaskResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getSearchUserResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getSearchUserResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<BraraTor.MMPServiceClient.SearchUser> getSearchUserResult;
        
        public getSearchUserResponse()
        {
        }
        
        public getSearchUserResponse(System.Collections.Generic.List<BraraTor.MMPServiceClient.SearchUser> getSearchUserResult)
        {
            this.getSearchUserResult = getSearchUserResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckForceUpdateStatusResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckForceUpdateStatusResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckForceUpdateStatusResult;
        
        public CheckForceUpdateStatusResponse()
        {
        }
        
        public CheckForceUpdateStatusResponse(bool CheckForceUpdateStatusResult)
        {
            this.CheckForceUpdateStatusResult = CheckForceUpdateStatusResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getControlMetaDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getControlMetaDataResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public BraraTor.MMPServiceClient.Control getControlMetaDataResult;
        
        public getControlMetaDataResponse()
        {
        }
        
        public getControlMetaDataResponse(BraraTor.MMPServiceClient.Control getControlMetaDataResult)
        {
            this.getControlMetaDataResult = getControlMetaDataResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkConnectorResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class checkConnectorResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool checkConnectorResult;
        
        public checkConnectorResponse()
        {
        }
        
        public checkConnectorResponse(bool checkConnectorResult)
        {
            this.checkConnectorResult = checkConnectorResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="checkConnectorEntityGenerationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class checkConnectorEntityGenerationResponse
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool checkConnectorEntityGenerationResult;
        
        public checkConnectorEntityGenerationResponse()
        {
        }
        
        public checkConnectorEntityGenerationResponse(bool checkConnectorEntityGenerationResult)
        {
            this.checkConnectorEntityGenerationResult = checkConnectorEntityGenerationResult;
        }
    }
}
