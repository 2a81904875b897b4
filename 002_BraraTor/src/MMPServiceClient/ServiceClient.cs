namespace BraraTor.MMPServiceClient {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ServiceClient : System.ServiceModel.ClientBase<IService>, IService {
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetAppsDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetAppsDelegate;
        
        private System.Threading.SendOrPostCallback ongetAppsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetAppMetaDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetAppMetaDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetAppMetaDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetPageMetaDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetPageMetaDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetPageMetaDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetPageReportMetadataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetPageReportMetadataDelegate;
        
        private System.Threading.SendOrPostCallback ongetPageReportMetadataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetAppCodeMetaDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetAppCodeMetaDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetAppCodeMetaDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginsendActionDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndsendActionDelegate;
        
        private System.Threading.SendOrPostCallback onsendActionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginsubmitDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndsubmitDataDelegate;
        
        private System.Threading.SendOrPostCallback onsubmitDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetEntityDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetEntityDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetEntityDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegindownloadAssetDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEnddownloadAssetDelegate;
        
        private System.Threading.SendOrPostCallback ondownloadAssetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginloginUserDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndloginUserDelegate;
        
        private System.Threading.SendOrPostCallback onloginUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginlogoutUserDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndlogoutUserDelegate;
        
        private System.Threading.SendOrPostCallback onlogoutUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegincreateSupportTicketDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndcreateSupportTicketDelegate;
        
        private System.Threading.SendOrPostCallback oncreateSupportTicketCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginupdateProfileDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndupdateProfileDelegate;
        
        private System.Threading.SendOrPostCallback onupdateProfileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginuserChangePasswordDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEnduserChangePasswordDelegate;
        
        private System.Threading.SendOrPostCallback onuserChangePasswordCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginuserForgotPasswordDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEnduserForgotPasswordDelegate;
        
        private System.Threading.SendOrPostCallback onuserForgotPasswordCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginregisterUserDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndregisterUserDelegate;
        
        private System.Threading.SendOrPostCallback onregisterUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginsendPDFEMailDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndsendPDFEMailDelegate;
        
        private System.Threading.SendOrPostCallback onsendPDFEMailCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegincallServiceDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndcallServiceDelegate;
        
        private System.Threading.SendOrPostCallback oncallServiceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetAppNotificationsDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetAppNotificationsDelegate;
        
        private System.Threading.SendOrPostCallback ongetAppNotificationsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginpurgeCacheDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndpurgeCacheDelegate;
        
        private System.Threading.SendOrPostCallback onpurgeCacheCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginsubmitTriggerRequestDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndsubmitTriggerRequestDelegate;
        
        private System.Threading.SendOrPostCallback onsubmitTriggerRequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginsubmitProcessRequestDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndsubmitProcessRequestDelegate;
        
        private System.Threading.SendOrPostCallback onsubmitProcessRequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginreSubmitProcessRequestDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndreSubmitProcessRequestDelegate;
        
        private System.Threading.SendOrPostCallback onreSubmitProcessRequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetApplicationsDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetApplicationsDelegate;
        
        private System.Threading.SendOrPostCallback ongetApplicationsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginserverWarmupDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndserverWarmupDelegate;
        
        private System.Threading.SendOrPostCallback onserverWarmupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginserverWarmupForAdminDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndserverWarmupForAdminDelegate;
        
        private System.Threading.SendOrPostCallback onserverWarmupForAdminCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginGetUpdatedCategoriesDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndGetUpdatedCategoriesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUpdatedCategoriesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginGetUpdatedPagesDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndGetUpdatedPagesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUpdatedPagesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginCheckAppUpdatesDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndCheckAppUpdatesDelegate;
        
        private System.Threading.SendOrPostCallback onCheckAppUpdatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginGetAppTasksDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndGetAppTasksDelegate;
        
        private System.Threading.SendOrPostCallback onGetAppTasksCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginCreateTasksDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndCreateTasksDelegate;
        
        private System.Threading.SendOrPostCallback onCreateTasksCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginCompleteTaskDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndCompleteTaskDelegate;
        
        private System.Threading.SendOrPostCallback onCompleteTaskCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginApproveTaskDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndApproveTaskDelegate;
        
        private System.Threading.SendOrPostCallback onApproveTaskCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginRejectTaskDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndRejectTaskDelegate;
        
        private System.Threading.SendOrPostCallback onRejectTaskCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetSearchUserDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetSearchUserDelegate;
        
        private System.Threading.SendOrPostCallback ongetSearchUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginCheckForceUpdateStatusDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndCheckForceUpdateStatusDelegate;
        
        private System.Threading.SendOrPostCallback onCheckForceUpdateStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegingetControlMetaDataDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndgetControlMetaDataDelegate;
        
        private System.Threading.SendOrPostCallback ongetControlMetaDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegincheckConnectorDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndcheckConnectorDelegate;
        
        private System.Threading.SendOrPostCallback oncheckConnectorCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBegincheckConnectorEntityGenerationDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndcheckConnectorEntityGenerationDelegate;
        
        private System.Threading.SendOrPostCallback oncheckConnectorEntityGenerationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<IService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public ServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(ServiceClient.GetBindingForEndpoint(endpointConfiguration), ServiceClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public ServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public ServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        public ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<getAppsCompletedEventArgs> getAppsCompleted;
        
        public event System.EventHandler<getAppMetaDataCompletedEventArgs> getAppMetaDataCompleted;
        
        public event System.EventHandler<getPageMetaDataCompletedEventArgs> getPageMetaDataCompleted;
        
        public event System.EventHandler<getPageReportMetadataCompletedEventArgs> getPageReportMetadataCompleted;
        
        public event System.EventHandler<getAppCodeMetaDataCompletedEventArgs> getAppCodeMetaDataCompleted;
        
        public event System.EventHandler<sendActionCompletedEventArgs> sendActionCompleted;
        
        public event System.EventHandler<submitDataCompletedEventArgs> submitDataCompleted;
        
        public event System.EventHandler<getDataCompletedEventArgs> getDataCompleted;
        
        public event System.EventHandler<getEntityDataCompletedEventArgs> getEntityDataCompleted;
        
        public event System.EventHandler<downloadAssetCompletedEventArgs> downloadAssetCompleted;
        
        public event System.EventHandler<loginUserCompletedEventArgs> loginUserCompleted;
        
        public event System.EventHandler<logoutUserCompletedEventArgs> logoutUserCompleted;
        
        public event System.EventHandler<createSupportTicketCompletedEventArgs> createSupportTicketCompleted;
        
        public event System.EventHandler<updateProfileCompletedEventArgs> updateProfileCompleted;
        
        public event System.EventHandler<userChangePasswordCompletedEventArgs> userChangePasswordCompleted;
        
        public event System.EventHandler<userForgotPasswordCompletedEventArgs> userForgotPasswordCompleted;
        
        public event System.EventHandler<registerUserCompletedEventArgs> registerUserCompleted;
        
        public event System.EventHandler<sendPDFEMailCompletedEventArgs> sendPDFEMailCompleted;
        
        public event System.EventHandler<callServiceCompletedEventArgs> callServiceCompleted;
        
        public event System.EventHandler<getAppNotificationsCompletedEventArgs> getAppNotificationsCompleted;
        
        public event System.EventHandler<purgeCacheCompletedEventArgs> purgeCacheCompleted;
        
        public event System.EventHandler<submitTriggerRequestCompletedEventArgs> submitTriggerRequestCompleted;
        
        public event System.EventHandler<submitProcessRequestCompletedEventArgs> submitProcessRequestCompleted;
        
        public event System.EventHandler<reSubmitProcessRequestCompletedEventArgs> reSubmitProcessRequestCompleted;
        
        public event System.EventHandler<getApplicationsCompletedEventArgs> getApplicationsCompleted;
        
        public event System.EventHandler<serverWarmupCompletedEventArgs> serverWarmupCompleted;
        
        public event System.EventHandler<serverWarmupForAdminCompletedEventArgs> serverWarmupForAdminCompleted;
        
        public event System.EventHandler<GetUpdatedCategoriesCompletedEventArgs> GetUpdatedCategoriesCompleted;
        
        public event System.EventHandler<GetUpdatedPagesCompletedEventArgs> GetUpdatedPagesCompleted;
        
        public event System.EventHandler<CheckAppUpdatesCompletedEventArgs> CheckAppUpdatesCompleted;
        
        public event System.EventHandler<GetAppTasksCompletedEventArgs> GetAppTasksCompleted;
        
        public event System.EventHandler<CreateTasksCompletedEventArgs> CreateTasksCompleted;
        
        public event System.EventHandler<CompleteTaskCompletedEventArgs> CompleteTaskCompleted;
        
        public event System.EventHandler<ApproveTaskCompletedEventArgs> ApproveTaskCompleted;
        
        public event System.EventHandler<RejectTaskCompletedEventArgs> RejectTaskCompleted;
        
        public event System.EventHandler<getSearchUserCompletedEventArgs> getSearchUserCompleted;
        
        public event System.EventHandler<CheckForceUpdateStatusCompletedEventArgs> CheckForceUpdateStatusCompleted;
        
        public event System.EventHandler<getControlMetaDataCompletedEventArgs> getControlMetaDataCompleted;
        
        public event System.EventHandler<checkConnectorCompletedEventArgs> checkConnectorCompleted;
        
        public event System.EventHandler<checkConnectorEntityGenerationCompletedEventArgs> checkConnectorEntityGenerationCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetApps(getAppsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetApps(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAppsResponse IService.EndgetApps(System.IAsyncResult result) {
            return base.Channel.EndgetApps(result);
        }
        
        private System.IAsyncResult OnBegingetApps(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getAppsRequest request = ((getAppsRequest)(inValues[0]));
            return ((IService)(this)).BegingetApps(request, callback, asyncState);
        }
        
        private object[] OnEndgetApps(System.IAsyncResult result) {
            getAppsResponse retVal = ((IService)(this)).EndgetApps(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetAppsCompleted(object state) {
            if ((this.getAppsCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getAppsCompleted(this, new getAppsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getAppsAsync(getAppsRequest request) {
            this.getAppsAsync(request, null);
        }
        
        public void getAppsAsync(getAppsRequest request, object userState) {
            if ((this.onBegingetAppsDelegate == null)) {
                this.onBegingetAppsDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetApps);
            }
            if ((this.onEndgetAppsDelegate == null)) {
                this.onEndgetAppsDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetApps);
            }
            if ((this.ongetAppsCompletedDelegate == null)) {
                this.ongetAppsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetAppsCompleted);
            }
            base.InvokeAsync(this.onBegingetAppsDelegate, new object[] {
                        request}, this.onEndgetAppsDelegate, this.ongetAppsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetAppMetaData(getAppMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetAppMetaData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAppMetaDataResponse IService.EndgetAppMetaData(System.IAsyncResult result) {
            return base.Channel.EndgetAppMetaData(result);
        }
        
        private System.IAsyncResult OnBegingetAppMetaData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getAppMetaDataRequest request = ((getAppMetaDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetAppMetaData(request, callback, asyncState);
        }
        
        private object[] OnEndgetAppMetaData(System.IAsyncResult result) {
            getAppMetaDataResponse retVal = ((IService)(this)).EndgetAppMetaData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetAppMetaDataCompleted(object state) {
            if ((this.getAppMetaDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getAppMetaDataCompleted(this, new getAppMetaDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getAppMetaDataAsync(getAppMetaDataRequest request) {
            this.getAppMetaDataAsync(request, null);
        }
        
        public void getAppMetaDataAsync(getAppMetaDataRequest request, object userState) {
            if ((this.onBegingetAppMetaDataDelegate == null)) {
                this.onBegingetAppMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetAppMetaData);
            }
            if ((this.onEndgetAppMetaDataDelegate == null)) {
                this.onEndgetAppMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetAppMetaData);
            }
            if ((this.ongetAppMetaDataCompletedDelegate == null)) {
                this.ongetAppMetaDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetAppMetaDataCompleted);
            }
            base.InvokeAsync(this.onBegingetAppMetaDataDelegate, new object[] {
                        request}, this.onEndgetAppMetaDataDelegate, this.ongetAppMetaDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetPageMetaData(getPageMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetPageMetaData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPageMetaDataResponse IService.EndgetPageMetaData(System.IAsyncResult result) {
            return base.Channel.EndgetPageMetaData(result);
        }
        
        private System.IAsyncResult OnBegingetPageMetaData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getPageMetaDataRequest request = ((getPageMetaDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetPageMetaData(request, callback, asyncState);
        }
        
        private object[] OnEndgetPageMetaData(System.IAsyncResult result) {
            getPageMetaDataResponse retVal = ((IService)(this)).EndgetPageMetaData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetPageMetaDataCompleted(object state) {
            if ((this.getPageMetaDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getPageMetaDataCompleted(this, new getPageMetaDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getPageMetaDataAsync(getPageMetaDataRequest request) {
            this.getPageMetaDataAsync(request, null);
        }
        
        public void getPageMetaDataAsync(getPageMetaDataRequest request, object userState) {
            if ((this.onBegingetPageMetaDataDelegate == null)) {
                this.onBegingetPageMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetPageMetaData);
            }
            if ((this.onEndgetPageMetaDataDelegate == null)) {
                this.onEndgetPageMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetPageMetaData);
            }
            if ((this.ongetPageMetaDataCompletedDelegate == null)) {
                this.ongetPageMetaDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetPageMetaDataCompleted);
            }
            base.InvokeAsync(this.onBegingetPageMetaDataDelegate, new object[] {
                        request}, this.onEndgetPageMetaDataDelegate, this.ongetPageMetaDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetPageReportMetadata(getPageReportMetadataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetPageReportMetadata(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getPageReportMetadataResponse IService.EndgetPageReportMetadata(System.IAsyncResult result) {
            return base.Channel.EndgetPageReportMetadata(result);
        }
        
        private System.IAsyncResult OnBegingetPageReportMetadata(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getPageReportMetadataRequest request = ((getPageReportMetadataRequest)(inValues[0]));
            return ((IService)(this)).BegingetPageReportMetadata(request, callback, asyncState);
        }
        
        private object[] OnEndgetPageReportMetadata(System.IAsyncResult result) {
            getPageReportMetadataResponse retVal = ((IService)(this)).EndgetPageReportMetadata(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetPageReportMetadataCompleted(object state) {
            if ((this.getPageReportMetadataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getPageReportMetadataCompleted(this, new getPageReportMetadataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getPageReportMetadataAsync(getPageReportMetadataRequest request) {
            this.getPageReportMetadataAsync(request, null);
        }
        
        public void getPageReportMetadataAsync(getPageReportMetadataRequest request, object userState) {
            if ((this.onBegingetPageReportMetadataDelegate == null)) {
                this.onBegingetPageReportMetadataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetPageReportMetadata);
            }
            if ((this.onEndgetPageReportMetadataDelegate == null)) {
                this.onEndgetPageReportMetadataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetPageReportMetadata);
            }
            if ((this.ongetPageReportMetadataCompletedDelegate == null)) {
                this.ongetPageReportMetadataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetPageReportMetadataCompleted);
            }
            base.InvokeAsync(this.onBegingetPageReportMetadataDelegate, new object[] {
                        request}, this.onEndgetPageReportMetadataDelegate, this.ongetPageReportMetadataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetAppCodeMetaData(getAppCodeMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetAppCodeMetaData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAppCodeMetaDataResponse IService.EndgetAppCodeMetaData(System.IAsyncResult result) {
            return base.Channel.EndgetAppCodeMetaData(result);
        }
        
        private System.IAsyncResult OnBegingetAppCodeMetaData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getAppCodeMetaDataRequest request = ((getAppCodeMetaDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetAppCodeMetaData(request, callback, asyncState);
        }
        
        private object[] OnEndgetAppCodeMetaData(System.IAsyncResult result) {
            getAppCodeMetaDataResponse retVal = ((IService)(this)).EndgetAppCodeMetaData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetAppCodeMetaDataCompleted(object state) {
            if ((this.getAppCodeMetaDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getAppCodeMetaDataCompleted(this, new getAppCodeMetaDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getAppCodeMetaDataAsync(getAppCodeMetaDataRequest request) {
            this.getAppCodeMetaDataAsync(request, null);
        }
        
        public void getAppCodeMetaDataAsync(getAppCodeMetaDataRequest request, object userState) {
            if ((this.onBegingetAppCodeMetaDataDelegate == null)) {
                this.onBegingetAppCodeMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetAppCodeMetaData);
            }
            if ((this.onEndgetAppCodeMetaDataDelegate == null)) {
                this.onEndgetAppCodeMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetAppCodeMetaData);
            }
            if ((this.ongetAppCodeMetaDataCompletedDelegate == null)) {
                this.ongetAppCodeMetaDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetAppCodeMetaDataCompleted);
            }
            base.InvokeAsync(this.onBegingetAppCodeMetaDataDelegate, new object[] {
                        request}, this.onEndgetAppCodeMetaDataDelegate, this.ongetAppCodeMetaDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginsendAction(sendActionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginsendAction(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sendActionResponse IService.EndsendAction(System.IAsyncResult result) {
            return base.Channel.EndsendAction(result);
        }
        
        private System.IAsyncResult OnBeginsendAction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            sendActionRequest request = ((sendActionRequest)(inValues[0]));
            return ((IService)(this)).BeginsendAction(request, callback, asyncState);
        }
        
        private object[] OnEndsendAction(System.IAsyncResult result) {
            sendActionResponse retVal = ((IService)(this)).EndsendAction(result);
            return new object[] {
                    retVal};
        }
        
        private void OnsendActionCompleted(object state) {
            if ((this.sendActionCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.sendActionCompleted(this, new sendActionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void sendActionAsync(sendActionRequest request) {
            this.sendActionAsync(request, null);
        }
        
        public void sendActionAsync(sendActionRequest request, object userState) {
            if ((this.onBeginsendActionDelegate == null)) {
                this.onBeginsendActionDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginsendAction);
            }
            if ((this.onEndsendActionDelegate == null)) {
                this.onEndsendActionDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndsendAction);
            }
            if ((this.onsendActionCompletedDelegate == null)) {
                this.onsendActionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnsendActionCompleted);
            }
            base.InvokeAsync(this.onBeginsendActionDelegate, new object[] {
                        request}, this.onEndsendActionDelegate, this.onsendActionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginsubmitData(submitDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginsubmitData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        submitDataResponse IService.EndsubmitData(System.IAsyncResult result) {
            return base.Channel.EndsubmitData(result);
        }
        
        private System.IAsyncResult OnBeginsubmitData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            submitDataRequest request = ((submitDataRequest)(inValues[0]));
            return ((IService)(this)).BeginsubmitData(request, callback, asyncState);
        }
        
        private object[] OnEndsubmitData(System.IAsyncResult result) {
            submitDataResponse retVal = ((IService)(this)).EndsubmitData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnsubmitDataCompleted(object state) {
            if ((this.submitDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.submitDataCompleted(this, new submitDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void submitDataAsync(submitDataRequest request) {
            this.submitDataAsync(request, null);
        }
        
        public void submitDataAsync(submitDataRequest request, object userState) {
            if ((this.onBeginsubmitDataDelegate == null)) {
                this.onBeginsubmitDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginsubmitData);
            }
            if ((this.onEndsubmitDataDelegate == null)) {
                this.onEndsubmitDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndsubmitData);
            }
            if ((this.onsubmitDataCompletedDelegate == null)) {
                this.onsubmitDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnsubmitDataCompleted);
            }
            base.InvokeAsync(this.onBeginsubmitDataDelegate, new object[] {
                        request}, this.onEndsubmitDataDelegate, this.onsubmitDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetData(getDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getDataResponse IService.EndgetData(System.IAsyncResult result) {
            return base.Channel.EndgetData(result);
        }
        
        private System.IAsyncResult OnBegingetData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getDataRequest request = ((getDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetData(request, callback, asyncState);
        }
        
        private object[] OnEndgetData(System.IAsyncResult result) {
            getDataResponse retVal = ((IService)(this)).EndgetData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetDataCompleted(object state) {
            if ((this.getDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getDataCompleted(this, new getDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getDataAsync(getDataRequest request) {
            this.getDataAsync(request, null);
        }
        
        public void getDataAsync(getDataRequest request, object userState) {
            if ((this.onBegingetDataDelegate == null)) {
                this.onBegingetDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetData);
            }
            if ((this.onEndgetDataDelegate == null)) {
                this.onEndgetDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetData);
            }
            if ((this.ongetDataCompletedDelegate == null)) {
                this.ongetDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetDataCompleted);
            }
            base.InvokeAsync(this.onBegingetDataDelegate, new object[] {
                        request}, this.onEndgetDataDelegate, this.ongetDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetEntityData(getEntityDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetEntityData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getEntityDataResponse IService.EndgetEntityData(System.IAsyncResult result) {
            return base.Channel.EndgetEntityData(result);
        }
        
        private System.IAsyncResult OnBegingetEntityData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getEntityDataRequest request = ((getEntityDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetEntityData(request, callback, asyncState);
        }
        
        private object[] OnEndgetEntityData(System.IAsyncResult result) {
            getEntityDataResponse retVal = ((IService)(this)).EndgetEntityData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetEntityDataCompleted(object state) {
            if ((this.getEntityDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getEntityDataCompleted(this, new getEntityDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getEntityDataAsync(getEntityDataRequest request) {
            this.getEntityDataAsync(request, null);
        }
        
        public void getEntityDataAsync(getEntityDataRequest request, object userState) {
            if ((this.onBegingetEntityDataDelegate == null)) {
                this.onBegingetEntityDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetEntityData);
            }
            if ((this.onEndgetEntityDataDelegate == null)) {
                this.onEndgetEntityDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetEntityData);
            }
            if ((this.ongetEntityDataCompletedDelegate == null)) {
                this.ongetEntityDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetEntityDataCompleted);
            }
            base.InvokeAsync(this.onBegingetEntityDataDelegate, new object[] {
                        request}, this.onEndgetEntityDataDelegate, this.ongetEntityDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegindownloadAsset(downloadAssetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegindownloadAsset(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadAssetResponse IService.EnddownloadAsset(System.IAsyncResult result) {
            return base.Channel.EnddownloadAsset(result);
        }
        
        private System.IAsyncResult OnBegindownloadAsset(object[] inValues, System.AsyncCallback callback, object asyncState) {
            downloadAssetRequest request = ((downloadAssetRequest)(inValues[0]));
            return ((IService)(this)).BegindownloadAsset(request, callback, asyncState);
        }
        
        private object[] OnEnddownloadAsset(System.IAsyncResult result) {
            downloadAssetResponse retVal = ((IService)(this)).EnddownloadAsset(result);
            return new object[] {
                    retVal};
        }
        
        private void OndownloadAssetCompleted(object state) {
            if ((this.downloadAssetCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.downloadAssetCompleted(this, new downloadAssetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void downloadAssetAsync(downloadAssetRequest request) {
            this.downloadAssetAsync(request, null);
        }
        
        public void downloadAssetAsync(downloadAssetRequest request, object userState) {
            if ((this.onBegindownloadAssetDelegate == null)) {
                this.onBegindownloadAssetDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegindownloadAsset);
            }
            if ((this.onEnddownloadAssetDelegate == null)) {
                this.onEnddownloadAssetDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEnddownloadAsset);
            }
            if ((this.ondownloadAssetCompletedDelegate == null)) {
                this.ondownloadAssetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OndownloadAssetCompleted);
            }
            base.InvokeAsync(this.onBegindownloadAssetDelegate, new object[] {
                        request}, this.onEnddownloadAssetDelegate, this.ondownloadAssetCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginloginUser(loginUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginloginUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        loginUserResponse IService.EndloginUser(System.IAsyncResult result) {
            return base.Channel.EndloginUser(result);
        }
        
        private System.IAsyncResult OnBeginloginUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            loginUserRequest request = ((loginUserRequest)(inValues[0]));
            return ((IService)(this)).BeginloginUser(request, callback, asyncState);
        }
        
        private object[] OnEndloginUser(System.IAsyncResult result) {
            loginUserResponse retVal = ((IService)(this)).EndloginUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnloginUserCompleted(object state) {
            if ((this.loginUserCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.loginUserCompleted(this, new loginUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void loginUserAsync(loginUserRequest request) {
            this.loginUserAsync(request, null);
        }
        
        public void loginUserAsync(loginUserRequest request, object userState) {
            if ((this.onBeginloginUserDelegate == null)) {
                this.onBeginloginUserDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginloginUser);
            }
            if ((this.onEndloginUserDelegate == null)) {
                this.onEndloginUserDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndloginUser);
            }
            if ((this.onloginUserCompletedDelegate == null)) {
                this.onloginUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnloginUserCompleted);
            }
            base.InvokeAsync(this.onBeginloginUserDelegate, new object[] {
                        request}, this.onEndloginUserDelegate, this.onloginUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginlogoutUser(logoutUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginlogoutUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        logoutUserResponse IService.EndlogoutUser(System.IAsyncResult result) {
            return base.Channel.EndlogoutUser(result);
        }
        
        private System.IAsyncResult OnBeginlogoutUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            logoutUserRequest request = ((logoutUserRequest)(inValues[0]));
            return ((IService)(this)).BeginlogoutUser(request, callback, asyncState);
        }
        
        private object[] OnEndlogoutUser(System.IAsyncResult result) {
            logoutUserResponse retVal = ((IService)(this)).EndlogoutUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnlogoutUserCompleted(object state) {
            if ((this.logoutUserCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.logoutUserCompleted(this, new logoutUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void logoutUserAsync(logoutUserRequest request) {
            this.logoutUserAsync(request, null);
        }
        
        public void logoutUserAsync(logoutUserRequest request, object userState) {
            if ((this.onBeginlogoutUserDelegate == null)) {
                this.onBeginlogoutUserDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginlogoutUser);
            }
            if ((this.onEndlogoutUserDelegate == null)) {
                this.onEndlogoutUserDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndlogoutUser);
            }
            if ((this.onlogoutUserCompletedDelegate == null)) {
                this.onlogoutUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnlogoutUserCompleted);
            }
            base.InvokeAsync(this.onBeginlogoutUserDelegate, new object[] {
                        request}, this.onEndlogoutUserDelegate, this.onlogoutUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegincreateSupportTicket(createSupportTicketRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincreateSupportTicket(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        createSupportTicketResponse IService.EndcreateSupportTicket(System.IAsyncResult result) {
            return base.Channel.EndcreateSupportTicket(result);
        }
        
        private System.IAsyncResult OnBegincreateSupportTicket(object[] inValues, System.AsyncCallback callback, object asyncState) {
            createSupportTicketRequest request = ((createSupportTicketRequest)(inValues[0]));
            return ((IService)(this)).BegincreateSupportTicket(request, callback, asyncState);
        }
        
        private object[] OnEndcreateSupportTicket(System.IAsyncResult result) {
            createSupportTicketResponse retVal = ((IService)(this)).EndcreateSupportTicket(result);
            return new object[] {
                    retVal};
        }
        
        private void OncreateSupportTicketCompleted(object state) {
            if ((this.createSupportTicketCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.createSupportTicketCompleted(this, new createSupportTicketCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void createSupportTicketAsync(createSupportTicketRequest request) {
            this.createSupportTicketAsync(request, null);
        }
        
        public void createSupportTicketAsync(createSupportTicketRequest request, object userState) {
            if ((this.onBegincreateSupportTicketDelegate == null)) {
                this.onBegincreateSupportTicketDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegincreateSupportTicket);
            }
            if ((this.onEndcreateSupportTicketDelegate == null)) {
                this.onEndcreateSupportTicketDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndcreateSupportTicket);
            }
            if ((this.oncreateSupportTicketCompletedDelegate == null)) {
                this.oncreateSupportTicketCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncreateSupportTicketCompleted);
            }
            base.InvokeAsync(this.onBegincreateSupportTicketDelegate, new object[] {
                        request}, this.onEndcreateSupportTicketDelegate, this.oncreateSupportTicketCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginupdateProfile(updateProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginupdateProfile(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        updateProfileResponse IService.EndupdateProfile(System.IAsyncResult result) {
            return base.Channel.EndupdateProfile(result);
        }
        
        private System.IAsyncResult OnBeginupdateProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            updateProfileRequest request = ((updateProfileRequest)(inValues[0]));
            return ((IService)(this)).BeginupdateProfile(request, callback, asyncState);
        }
        
        private object[] OnEndupdateProfile(System.IAsyncResult result) {
            updateProfileResponse retVal = ((IService)(this)).EndupdateProfile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnupdateProfileCompleted(object state) {
            if ((this.updateProfileCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.updateProfileCompleted(this, new updateProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void updateProfileAsync(updateProfileRequest request) {
            this.updateProfileAsync(request, null);
        }
        
        public void updateProfileAsync(updateProfileRequest request, object userState) {
            if ((this.onBeginupdateProfileDelegate == null)) {
                this.onBeginupdateProfileDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginupdateProfile);
            }
            if ((this.onEndupdateProfileDelegate == null)) {
                this.onEndupdateProfileDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndupdateProfile);
            }
            if ((this.onupdateProfileCompletedDelegate == null)) {
                this.onupdateProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnupdateProfileCompleted);
            }
            base.InvokeAsync(this.onBeginupdateProfileDelegate, new object[] {
                        request}, this.onEndupdateProfileDelegate, this.onupdateProfileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginuserChangePassword(userChangePasswordRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginuserChangePassword(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        userChangePasswordResponse IService.EnduserChangePassword(System.IAsyncResult result) {
            return base.Channel.EnduserChangePassword(result);
        }
        
        private System.IAsyncResult OnBeginuserChangePassword(object[] inValues, System.AsyncCallback callback, object asyncState) {
            userChangePasswordRequest request = ((userChangePasswordRequest)(inValues[0]));
            return ((IService)(this)).BeginuserChangePassword(request, callback, asyncState);
        }
        
        private object[] OnEnduserChangePassword(System.IAsyncResult result) {
            userChangePasswordResponse retVal = ((IService)(this)).EnduserChangePassword(result);
            return new object[] {
                    retVal};
        }
        
        private void OnuserChangePasswordCompleted(object state) {
            if ((this.userChangePasswordCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.userChangePasswordCompleted(this, new userChangePasswordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void userChangePasswordAsync(userChangePasswordRequest request) {
            this.userChangePasswordAsync(request, null);
        }
        
        public void userChangePasswordAsync(userChangePasswordRequest request, object userState) {
            if ((this.onBeginuserChangePasswordDelegate == null)) {
                this.onBeginuserChangePasswordDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginuserChangePassword);
            }
            if ((this.onEnduserChangePasswordDelegate == null)) {
                this.onEnduserChangePasswordDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEnduserChangePassword);
            }
            if ((this.onuserChangePasswordCompletedDelegate == null)) {
                this.onuserChangePasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnuserChangePasswordCompleted);
            }
            base.InvokeAsync(this.onBeginuserChangePasswordDelegate, new object[] {
                        request}, this.onEnduserChangePasswordDelegate, this.onuserChangePasswordCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginuserForgotPassword(userForgotPasswordRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginuserForgotPassword(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        userForgotPasswordResponse IService.EnduserForgotPassword(System.IAsyncResult result) {
            return base.Channel.EnduserForgotPassword(result);
        }
        
        private System.IAsyncResult OnBeginuserForgotPassword(object[] inValues, System.AsyncCallback callback, object asyncState) {
            userForgotPasswordRequest request = ((userForgotPasswordRequest)(inValues[0]));
            return ((IService)(this)).BeginuserForgotPassword(request, callback, asyncState);
        }
        
        private object[] OnEnduserForgotPassword(System.IAsyncResult result) {
            userForgotPasswordResponse retVal = ((IService)(this)).EnduserForgotPassword(result);
            return new object[] {
                    retVal};
        }
        
        private void OnuserForgotPasswordCompleted(object state) {
            if ((this.userForgotPasswordCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.userForgotPasswordCompleted(this, new userForgotPasswordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void userForgotPasswordAsync(userForgotPasswordRequest request) {
            this.userForgotPasswordAsync(request, null);
        }
        
        public void userForgotPasswordAsync(userForgotPasswordRequest request, object userState) {
            if ((this.onBeginuserForgotPasswordDelegate == null)) {
                this.onBeginuserForgotPasswordDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginuserForgotPassword);
            }
            if ((this.onEnduserForgotPasswordDelegate == null)) {
                this.onEnduserForgotPasswordDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEnduserForgotPassword);
            }
            if ((this.onuserForgotPasswordCompletedDelegate == null)) {
                this.onuserForgotPasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnuserForgotPasswordCompleted);
            }
            base.InvokeAsync(this.onBeginuserForgotPasswordDelegate, new object[] {
                        request}, this.onEnduserForgotPasswordDelegate, this.onuserForgotPasswordCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginregisterUser(registerUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginregisterUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        registerUserResponse IService.EndregisterUser(System.IAsyncResult result) {
            return base.Channel.EndregisterUser(result);
        }
        
        private System.IAsyncResult OnBeginregisterUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            registerUserRequest request = ((registerUserRequest)(inValues[0]));
            return ((IService)(this)).BeginregisterUser(request, callback, asyncState);
        }
        
        private object[] OnEndregisterUser(System.IAsyncResult result) {
            registerUserResponse retVal = ((IService)(this)).EndregisterUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnregisterUserCompleted(object state) {
            if ((this.registerUserCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.registerUserCompleted(this, new registerUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void registerUserAsync(registerUserRequest request) {
            this.registerUserAsync(request, null);
        }
        
        public void registerUserAsync(registerUserRequest request, object userState) {
            if ((this.onBeginregisterUserDelegate == null)) {
                this.onBeginregisterUserDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginregisterUser);
            }
            if ((this.onEndregisterUserDelegate == null)) {
                this.onEndregisterUserDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndregisterUser);
            }
            if ((this.onregisterUserCompletedDelegate == null)) {
                this.onregisterUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnregisterUserCompleted);
            }
            base.InvokeAsync(this.onBeginregisterUserDelegate, new object[] {
                        request}, this.onEndregisterUserDelegate, this.onregisterUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginsendPDFEMail(sendPDFEMailRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginsendPDFEMail(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        sendPDFEMailResponse IService.EndsendPDFEMail(System.IAsyncResult result) {
            return base.Channel.EndsendPDFEMail(result);
        }
        
        private System.IAsyncResult OnBeginsendPDFEMail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            sendPDFEMailRequest request = ((sendPDFEMailRequest)(inValues[0]));
            return ((IService)(this)).BeginsendPDFEMail(request, callback, asyncState);
        }
        
        private object[] OnEndsendPDFEMail(System.IAsyncResult result) {
            sendPDFEMailResponse retVal = ((IService)(this)).EndsendPDFEMail(result);
            return new object[] {
                    retVal};
        }
        
        private void OnsendPDFEMailCompleted(object state) {
            if ((this.sendPDFEMailCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.sendPDFEMailCompleted(this, new sendPDFEMailCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void sendPDFEMailAsync(sendPDFEMailRequest request) {
            this.sendPDFEMailAsync(request, null);
        }
        
        public void sendPDFEMailAsync(sendPDFEMailRequest request, object userState) {
            if ((this.onBeginsendPDFEMailDelegate == null)) {
                this.onBeginsendPDFEMailDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginsendPDFEMail);
            }
            if ((this.onEndsendPDFEMailDelegate == null)) {
                this.onEndsendPDFEMailDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndsendPDFEMail);
            }
            if ((this.onsendPDFEMailCompletedDelegate == null)) {
                this.onsendPDFEMailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnsendPDFEMailCompleted);
            }
            base.InvokeAsync(this.onBeginsendPDFEMailDelegate, new object[] {
                        request}, this.onEndsendPDFEMailDelegate, this.onsendPDFEMailCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegincallService(callServiceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincallService(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        callServiceResponse IService.EndcallService(System.IAsyncResult result) {
            return base.Channel.EndcallService(result);
        }
        
        private System.IAsyncResult OnBegincallService(object[] inValues, System.AsyncCallback callback, object asyncState) {
            callServiceRequest request = ((callServiceRequest)(inValues[0]));
            return ((IService)(this)).BegincallService(request, callback, asyncState);
        }
        
        private object[] OnEndcallService(System.IAsyncResult result) {
            callServiceResponse retVal = ((IService)(this)).EndcallService(result);
            return new object[] {
                    retVal};
        }
        
        private void OncallServiceCompleted(object state) {
            if ((this.callServiceCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.callServiceCompleted(this, new callServiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void callServiceAsync(callServiceRequest request) {
            this.callServiceAsync(request, null);
        }
        
        public void callServiceAsync(callServiceRequest request, object userState) {
            if ((this.onBegincallServiceDelegate == null)) {
                this.onBegincallServiceDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegincallService);
            }
            if ((this.onEndcallServiceDelegate == null)) {
                this.onEndcallServiceDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndcallService);
            }
            if ((this.oncallServiceCompletedDelegate == null)) {
                this.oncallServiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncallServiceCompleted);
            }
            base.InvokeAsync(this.onBegincallServiceDelegate, new object[] {
                        request}, this.onEndcallServiceDelegate, this.oncallServiceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetAppNotifications(getAppNotificationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetAppNotifications(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getAppNotificationsResponse IService.EndgetAppNotifications(System.IAsyncResult result) {
            return base.Channel.EndgetAppNotifications(result);
        }
        
        private System.IAsyncResult OnBegingetAppNotifications(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getAppNotificationsRequest request = ((getAppNotificationsRequest)(inValues[0]));
            return ((IService)(this)).BegingetAppNotifications(request, callback, asyncState);
        }
        
        private object[] OnEndgetAppNotifications(System.IAsyncResult result) {
            getAppNotificationsResponse retVal = ((IService)(this)).EndgetAppNotifications(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetAppNotificationsCompleted(object state) {
            if ((this.getAppNotificationsCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getAppNotificationsCompleted(this, new getAppNotificationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getAppNotificationsAsync(getAppNotificationsRequest request) {
            this.getAppNotificationsAsync(request, null);
        }
        
        public void getAppNotificationsAsync(getAppNotificationsRequest request, object userState) {
            if ((this.onBegingetAppNotificationsDelegate == null)) {
                this.onBegingetAppNotificationsDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetAppNotifications);
            }
            if ((this.onEndgetAppNotificationsDelegate == null)) {
                this.onEndgetAppNotificationsDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetAppNotifications);
            }
            if ((this.ongetAppNotificationsCompletedDelegate == null)) {
                this.ongetAppNotificationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetAppNotificationsCompleted);
            }
            base.InvokeAsync(this.onBegingetAppNotificationsDelegate, new object[] {
                        request}, this.onEndgetAppNotificationsDelegate, this.ongetAppNotificationsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginpurgeCache(purgeCacheRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginpurgeCache(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        purgeCacheResponse IService.EndpurgeCache(System.IAsyncResult result) {
            return base.Channel.EndpurgeCache(result);
        }
        
        private System.IAsyncResult OnBeginpurgeCache(object[] inValues, System.AsyncCallback callback, object asyncState) {
            purgeCacheRequest request = ((purgeCacheRequest)(inValues[0]));
            return ((IService)(this)).BeginpurgeCache(request, callback, asyncState);
        }
        
        private object[] OnEndpurgeCache(System.IAsyncResult result) {
            purgeCacheResponse retVal = ((IService)(this)).EndpurgeCache(result);
            return new object[] {
                    retVal};
        }
        
        private void OnpurgeCacheCompleted(object state) {
            if ((this.purgeCacheCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.purgeCacheCompleted(this, new purgeCacheCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void purgeCacheAsync(purgeCacheRequest request) {
            this.purgeCacheAsync(request, null);
        }
        
        public void purgeCacheAsync(purgeCacheRequest request, object userState) {
            if ((this.onBeginpurgeCacheDelegate == null)) {
                this.onBeginpurgeCacheDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginpurgeCache);
            }
            if ((this.onEndpurgeCacheDelegate == null)) {
                this.onEndpurgeCacheDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndpurgeCache);
            }
            if ((this.onpurgeCacheCompletedDelegate == null)) {
                this.onpurgeCacheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnpurgeCacheCompleted);
            }
            base.InvokeAsync(this.onBeginpurgeCacheDelegate, new object[] {
                        request}, this.onEndpurgeCacheDelegate, this.onpurgeCacheCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginsubmitTriggerRequest(submitTriggerRequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginsubmitTriggerRequest(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        submitTriggerRequestResponse IService.EndsubmitTriggerRequest(System.IAsyncResult result) {
            return base.Channel.EndsubmitTriggerRequest(result);
        }
        
        private System.IAsyncResult OnBeginsubmitTriggerRequest(object[] inValues, System.AsyncCallback callback, object asyncState) {
            submitTriggerRequestRequest request = ((submitTriggerRequestRequest)(inValues[0]));
            return ((IService)(this)).BeginsubmitTriggerRequest(request, callback, asyncState);
        }
        
        private object[] OnEndsubmitTriggerRequest(System.IAsyncResult result) {
            submitTriggerRequestResponse retVal = ((IService)(this)).EndsubmitTriggerRequest(result);
            return new object[] {
                    retVal};
        }
        
        private void OnsubmitTriggerRequestCompleted(object state) {
            if ((this.submitTriggerRequestCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.submitTriggerRequestCompleted(this, new submitTriggerRequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void submitTriggerRequestAsync(submitTriggerRequestRequest request) {
            this.submitTriggerRequestAsync(request, null);
        }
        
        public void submitTriggerRequestAsync(submitTriggerRequestRequest request, object userState) {
            if ((this.onBeginsubmitTriggerRequestDelegate == null)) {
                this.onBeginsubmitTriggerRequestDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginsubmitTriggerRequest);
            }
            if ((this.onEndsubmitTriggerRequestDelegate == null)) {
                this.onEndsubmitTriggerRequestDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndsubmitTriggerRequest);
            }
            if ((this.onsubmitTriggerRequestCompletedDelegate == null)) {
                this.onsubmitTriggerRequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnsubmitTriggerRequestCompleted);
            }
            base.InvokeAsync(this.onBeginsubmitTriggerRequestDelegate, new object[] {
                        request}, this.onEndsubmitTriggerRequestDelegate, this.onsubmitTriggerRequestCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginsubmitProcessRequest(submitProcessRequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginsubmitProcessRequest(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        submitProcessRequestResponse IService.EndsubmitProcessRequest(System.IAsyncResult result) {
            return base.Channel.EndsubmitProcessRequest(result);
        }
        
        private System.IAsyncResult OnBeginsubmitProcessRequest(object[] inValues, System.AsyncCallback callback, object asyncState) {
            submitProcessRequestRequest request = ((submitProcessRequestRequest)(inValues[0]));
            return ((IService)(this)).BeginsubmitProcessRequest(request, callback, asyncState);
        }
        
        private object[] OnEndsubmitProcessRequest(System.IAsyncResult result) {
            submitProcessRequestResponse retVal = ((IService)(this)).EndsubmitProcessRequest(result);
            return new object[] {
                    retVal};
        }
        
        private void OnsubmitProcessRequestCompleted(object state) {
            if ((this.submitProcessRequestCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.submitProcessRequestCompleted(this, new submitProcessRequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void submitProcessRequestAsync(submitProcessRequestRequest request) {
            this.submitProcessRequestAsync(request, null);
        }
        
        public void submitProcessRequestAsync(submitProcessRequestRequest request, object userState) {
            if ((this.onBeginsubmitProcessRequestDelegate == null)) {
                this.onBeginsubmitProcessRequestDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginsubmitProcessRequest);
            }
            if ((this.onEndsubmitProcessRequestDelegate == null)) {
                this.onEndsubmitProcessRequestDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndsubmitProcessRequest);
            }
            if ((this.onsubmitProcessRequestCompletedDelegate == null)) {
                this.onsubmitProcessRequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnsubmitProcessRequestCompleted);
            }
            base.InvokeAsync(this.onBeginsubmitProcessRequestDelegate, new object[] {
                        request}, this.onEndsubmitProcessRequestDelegate, this.onsubmitProcessRequestCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginreSubmitProcessRequest(reSubmitProcessRequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginreSubmitProcessRequest(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        reSubmitProcessRequestResponse IService.EndreSubmitProcessRequest(System.IAsyncResult result) {
            return base.Channel.EndreSubmitProcessRequest(result);
        }
        
        private System.IAsyncResult OnBeginreSubmitProcessRequest(object[] inValues, System.AsyncCallback callback, object asyncState) {
            reSubmitProcessRequestRequest request = ((reSubmitProcessRequestRequest)(inValues[0]));
            return ((IService)(this)).BeginreSubmitProcessRequest(request, callback, asyncState);
        }
        
        private object[] OnEndreSubmitProcessRequest(System.IAsyncResult result) {
            reSubmitProcessRequestResponse retVal = ((IService)(this)).EndreSubmitProcessRequest(result);
            return new object[] {
                    retVal};
        }
        
        private void OnreSubmitProcessRequestCompleted(object state) {
            if ((this.reSubmitProcessRequestCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.reSubmitProcessRequestCompleted(this, new reSubmitProcessRequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void reSubmitProcessRequestAsync(reSubmitProcessRequestRequest request) {
            this.reSubmitProcessRequestAsync(request, null);
        }
        
        public void reSubmitProcessRequestAsync(reSubmitProcessRequestRequest request, object userState) {
            if ((this.onBeginreSubmitProcessRequestDelegate == null)) {
                this.onBeginreSubmitProcessRequestDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginreSubmitProcessRequest);
            }
            if ((this.onEndreSubmitProcessRequestDelegate == null)) {
                this.onEndreSubmitProcessRequestDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndreSubmitProcessRequest);
            }
            if ((this.onreSubmitProcessRequestCompletedDelegate == null)) {
                this.onreSubmitProcessRequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnreSubmitProcessRequestCompleted);
            }
            base.InvokeAsync(this.onBeginreSubmitProcessRequestDelegate, new object[] {
                        request}, this.onEndreSubmitProcessRequestDelegate, this.onreSubmitProcessRequestCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetApplications(getApplicationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetApplications(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getApplicationsResponse IService.EndgetApplications(System.IAsyncResult result) {
            return base.Channel.EndgetApplications(result);
        }
        
        private System.IAsyncResult OnBegingetApplications(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getApplicationsRequest request = ((getApplicationsRequest)(inValues[0]));
            return ((IService)(this)).BegingetApplications(request, callback, asyncState);
        }
        
        private object[] OnEndgetApplications(System.IAsyncResult result) {
            getApplicationsResponse retVal = ((IService)(this)).EndgetApplications(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetApplicationsCompleted(object state) {
            if ((this.getApplicationsCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getApplicationsCompleted(this, new getApplicationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getApplicationsAsync(getApplicationsRequest request) {
            this.getApplicationsAsync(request, null);
        }
        
        public void getApplicationsAsync(getApplicationsRequest request, object userState) {
            if ((this.onBegingetApplicationsDelegate == null)) {
                this.onBegingetApplicationsDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetApplications);
            }
            if ((this.onEndgetApplicationsDelegate == null)) {
                this.onEndgetApplicationsDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetApplications);
            }
            if ((this.ongetApplicationsCompletedDelegate == null)) {
                this.ongetApplicationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetApplicationsCompleted);
            }
            base.InvokeAsync(this.onBegingetApplicationsDelegate, new object[] {
                        request}, this.onEndgetApplicationsDelegate, this.ongetApplicationsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginserverWarmup(serverWarmupRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginserverWarmup(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        serverWarmupResponse IService.EndserverWarmup(System.IAsyncResult result) {
            return base.Channel.EndserverWarmup(result);
        }
        
        private System.IAsyncResult OnBeginserverWarmup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            serverWarmupRequest request = ((serverWarmupRequest)(inValues[0]));
            return ((IService)(this)).BeginserverWarmup(request, callback, asyncState);
        }
        
        private object[] OnEndserverWarmup(System.IAsyncResult result) {
            serverWarmupResponse retVal = ((IService)(this)).EndserverWarmup(result);
            return new object[] {
                    retVal};
        }
        
        private void OnserverWarmupCompleted(object state) {
            if ((this.serverWarmupCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.serverWarmupCompleted(this, new serverWarmupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void serverWarmupAsync(serverWarmupRequest request) {
            this.serverWarmupAsync(request, null);
        }
        
        public void serverWarmupAsync(serverWarmupRequest request, object userState) {
            if ((this.onBeginserverWarmupDelegate == null)) {
                this.onBeginserverWarmupDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginserverWarmup);
            }
            if ((this.onEndserverWarmupDelegate == null)) {
                this.onEndserverWarmupDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndserverWarmup);
            }
            if ((this.onserverWarmupCompletedDelegate == null)) {
                this.onserverWarmupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnserverWarmupCompleted);
            }
            base.InvokeAsync(this.onBeginserverWarmupDelegate, new object[] {
                        request}, this.onEndserverWarmupDelegate, this.onserverWarmupCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginserverWarmupForAdmin(serverWarmupForAdminRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginserverWarmupForAdmin(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        serverWarmupForAdminResponse IService.EndserverWarmupForAdmin(System.IAsyncResult result) {
            return base.Channel.EndserverWarmupForAdmin(result);
        }
        
        private System.IAsyncResult OnBeginserverWarmupForAdmin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            serverWarmupForAdminRequest request = ((serverWarmupForAdminRequest)(inValues[0]));
            return ((IService)(this)).BeginserverWarmupForAdmin(request, callback, asyncState);
        }
        
        private object[] OnEndserverWarmupForAdmin(System.IAsyncResult result) {
            serverWarmupForAdminResponse retVal = ((IService)(this)).EndserverWarmupForAdmin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnserverWarmupForAdminCompleted(object state) {
            if ((this.serverWarmupForAdminCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.serverWarmupForAdminCompleted(this, new serverWarmupForAdminCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void serverWarmupForAdminAsync(serverWarmupForAdminRequest request) {
            this.serverWarmupForAdminAsync(request, null);
        }
        
        public void serverWarmupForAdminAsync(serverWarmupForAdminRequest request, object userState) {
            if ((this.onBeginserverWarmupForAdminDelegate == null)) {
                this.onBeginserverWarmupForAdminDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginserverWarmupForAdmin);
            }
            if ((this.onEndserverWarmupForAdminDelegate == null)) {
                this.onEndserverWarmupForAdminDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndserverWarmupForAdmin);
            }
            if ((this.onserverWarmupForAdminCompletedDelegate == null)) {
                this.onserverWarmupForAdminCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnserverWarmupForAdminCompleted);
            }
            base.InvokeAsync(this.onBeginserverWarmupForAdminDelegate, new object[] {
                        request}, this.onEndserverWarmupForAdminDelegate, this.onserverWarmupForAdminCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginGetUpdatedCategories(GetUpdatedCategoriesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUpdatedCategories(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUpdatedCategoriesResponse IService.EndGetUpdatedCategories(System.IAsyncResult result) {
            return base.Channel.EndGetUpdatedCategories(result);
        }
        
        private System.IAsyncResult OnBeginGetUpdatedCategories(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetUpdatedCategoriesRequest request = ((GetUpdatedCategoriesRequest)(inValues[0]));
            return ((IService)(this)).BeginGetUpdatedCategories(request, callback, asyncState);
        }
        
        private object[] OnEndGetUpdatedCategories(System.IAsyncResult result) {
            GetUpdatedCategoriesResponse retVal = ((IService)(this)).EndGetUpdatedCategories(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUpdatedCategoriesCompleted(object state) {
            if ((this.GetUpdatedCategoriesCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUpdatedCategoriesCompleted(this, new GetUpdatedCategoriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUpdatedCategoriesAsync(GetUpdatedCategoriesRequest request) {
            this.GetUpdatedCategoriesAsync(request, null);
        }
        
        public void GetUpdatedCategoriesAsync(GetUpdatedCategoriesRequest request, object userState) {
            if ((this.onBeginGetUpdatedCategoriesDelegate == null)) {
                this.onBeginGetUpdatedCategoriesDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginGetUpdatedCategories);
            }
            if ((this.onEndGetUpdatedCategoriesDelegate == null)) {
                this.onEndGetUpdatedCategoriesDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndGetUpdatedCategories);
            }
            if ((this.onGetUpdatedCategoriesCompletedDelegate == null)) {
                this.onGetUpdatedCategoriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUpdatedCategoriesCompleted);
            }
            base.InvokeAsync(this.onBeginGetUpdatedCategoriesDelegate, new object[] {
                        request}, this.onEndGetUpdatedCategoriesDelegate, this.onGetUpdatedCategoriesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginGetUpdatedPages(GetUpdatedPagesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUpdatedPages(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUpdatedPagesResponse IService.EndGetUpdatedPages(System.IAsyncResult result) {
            return base.Channel.EndGetUpdatedPages(result);
        }
        
        private System.IAsyncResult OnBeginGetUpdatedPages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetUpdatedPagesRequest request = ((GetUpdatedPagesRequest)(inValues[0]));
            return ((IService)(this)).BeginGetUpdatedPages(request, callback, asyncState);
        }
        
        private object[] OnEndGetUpdatedPages(System.IAsyncResult result) {
            GetUpdatedPagesResponse retVal = ((IService)(this)).EndGetUpdatedPages(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUpdatedPagesCompleted(object state) {
            if ((this.GetUpdatedPagesCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUpdatedPagesCompleted(this, new GetUpdatedPagesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUpdatedPagesAsync(GetUpdatedPagesRequest request) {
            this.GetUpdatedPagesAsync(request, null);
        }
        
        public void GetUpdatedPagesAsync(GetUpdatedPagesRequest request, object userState) {
            if ((this.onBeginGetUpdatedPagesDelegate == null)) {
                this.onBeginGetUpdatedPagesDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginGetUpdatedPages);
            }
            if ((this.onEndGetUpdatedPagesDelegate == null)) {
                this.onEndGetUpdatedPagesDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndGetUpdatedPages);
            }
            if ((this.onGetUpdatedPagesCompletedDelegate == null)) {
                this.onGetUpdatedPagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUpdatedPagesCompleted);
            }
            base.InvokeAsync(this.onBeginGetUpdatedPagesDelegate, new object[] {
                        request}, this.onEndGetUpdatedPagesDelegate, this.onGetUpdatedPagesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginCheckAppUpdates(CheckAppUpdatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckAppUpdates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckAppUpdatesResponse IService.EndCheckAppUpdates(System.IAsyncResult result) {
            return base.Channel.EndCheckAppUpdates(result);
        }
        
        private System.IAsyncResult OnBeginCheckAppUpdates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CheckAppUpdatesRequest request = ((CheckAppUpdatesRequest)(inValues[0]));
            return ((IService)(this)).BeginCheckAppUpdates(request, callback, asyncState);
        }
        
        private object[] OnEndCheckAppUpdates(System.IAsyncResult result) {
            CheckAppUpdatesResponse retVal = ((IService)(this)).EndCheckAppUpdates(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckAppUpdatesCompleted(object state) {
            if ((this.CheckAppUpdatesCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckAppUpdatesCompleted(this, new CheckAppUpdatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckAppUpdatesAsync(CheckAppUpdatesRequest request) {
            this.CheckAppUpdatesAsync(request, null);
        }
        
        public void CheckAppUpdatesAsync(CheckAppUpdatesRequest request, object userState) {
            if ((this.onBeginCheckAppUpdatesDelegate == null)) {
                this.onBeginCheckAppUpdatesDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginCheckAppUpdates);
            }
            if ((this.onEndCheckAppUpdatesDelegate == null)) {
                this.onEndCheckAppUpdatesDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndCheckAppUpdates);
            }
            if ((this.onCheckAppUpdatesCompletedDelegate == null)) {
                this.onCheckAppUpdatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckAppUpdatesCompleted);
            }
            base.InvokeAsync(this.onBeginCheckAppUpdatesDelegate, new object[] {
                        request}, this.onEndCheckAppUpdatesDelegate, this.onCheckAppUpdatesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginGetAppTasks(GetAppTasksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAppTasks(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAppTasksResponse IService.EndGetAppTasks(System.IAsyncResult result) {
            return base.Channel.EndGetAppTasks(result);
        }
        
        private System.IAsyncResult OnBeginGetAppTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAppTasksRequest request = ((GetAppTasksRequest)(inValues[0]));
            return ((IService)(this)).BeginGetAppTasks(request, callback, asyncState);
        }
        
        private object[] OnEndGetAppTasks(System.IAsyncResult result) {
            GetAppTasksResponse retVal = ((IService)(this)).EndGetAppTasks(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAppTasksCompleted(object state) {
            if ((this.GetAppTasksCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAppTasksCompleted(this, new GetAppTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAppTasksAsync(GetAppTasksRequest request) {
            this.GetAppTasksAsync(request, null);
        }
        
        public void GetAppTasksAsync(GetAppTasksRequest request, object userState) {
            if ((this.onBeginGetAppTasksDelegate == null)) {
                this.onBeginGetAppTasksDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginGetAppTasks);
            }
            if ((this.onEndGetAppTasksDelegate == null)) {
                this.onEndGetAppTasksDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndGetAppTasks);
            }
            if ((this.onGetAppTasksCompletedDelegate == null)) {
                this.onGetAppTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAppTasksCompleted);
            }
            base.InvokeAsync(this.onBeginGetAppTasksDelegate, new object[] {
                        request}, this.onEndGetAppTasksDelegate, this.onGetAppTasksCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginCreateTasks(CreateTasksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateTasks(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateTasksResponse IService.EndCreateTasks(System.IAsyncResult result) {
            return base.Channel.EndCreateTasks(result);
        }
        
        private System.IAsyncResult OnBeginCreateTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateTasksRequest request = ((CreateTasksRequest)(inValues[0]));
            return ((IService)(this)).BeginCreateTasks(request, callback, asyncState);
        }
        
        private object[] OnEndCreateTasks(System.IAsyncResult result) {
            CreateTasksResponse retVal = ((IService)(this)).EndCreateTasks(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateTasksCompleted(object state) {
            if ((this.CreateTasksCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateTasksCompleted(this, new CreateTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateTasksAsync(CreateTasksRequest request) {
            this.CreateTasksAsync(request, null);
        }
        
        public void CreateTasksAsync(CreateTasksRequest request, object userState) {
            if ((this.onBeginCreateTasksDelegate == null)) {
                this.onBeginCreateTasksDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginCreateTasks);
            }
            if ((this.onEndCreateTasksDelegate == null)) {
                this.onEndCreateTasksDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndCreateTasks);
            }
            if ((this.onCreateTasksCompletedDelegate == null)) {
                this.onCreateTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateTasksCompleted);
            }
            base.InvokeAsync(this.onBeginCreateTasksDelegate, new object[] {
                        request}, this.onEndCreateTasksDelegate, this.onCreateTasksCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginCompleteTask(CompleteTaskRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCompleteTask(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CompleteTaskResponse IService.EndCompleteTask(System.IAsyncResult result) {
            return base.Channel.EndCompleteTask(result);
        }
        
        private System.IAsyncResult OnBeginCompleteTask(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CompleteTaskRequest request = ((CompleteTaskRequest)(inValues[0]));
            return ((IService)(this)).BeginCompleteTask(request, callback, asyncState);
        }
        
        private object[] OnEndCompleteTask(System.IAsyncResult result) {
            CompleteTaskResponse retVal = ((IService)(this)).EndCompleteTask(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCompleteTaskCompleted(object state) {
            if ((this.CompleteTaskCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.CompleteTaskCompleted(this, new CompleteTaskCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CompleteTaskAsync(CompleteTaskRequest request) {
            this.CompleteTaskAsync(request, null);
        }
        
        public void CompleteTaskAsync(CompleteTaskRequest request, object userState) {
            if ((this.onBeginCompleteTaskDelegate == null)) {
                this.onBeginCompleteTaskDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginCompleteTask);
            }
            if ((this.onEndCompleteTaskDelegate == null)) {
                this.onEndCompleteTaskDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndCompleteTask);
            }
            if ((this.onCompleteTaskCompletedDelegate == null)) {
                this.onCompleteTaskCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCompleteTaskCompleted);
            }
            base.InvokeAsync(this.onBeginCompleteTaskDelegate, new object[] {
                        request}, this.onEndCompleteTaskDelegate, this.onCompleteTaskCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginApproveTask(ApproveTaskRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginApproveTask(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ApproveTaskResponse IService.EndApproveTask(System.IAsyncResult result) {
            return base.Channel.EndApproveTask(result);
        }
        
        private System.IAsyncResult OnBeginApproveTask(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ApproveTaskRequest request = ((ApproveTaskRequest)(inValues[0]));
            return ((IService)(this)).BeginApproveTask(request, callback, asyncState);
        }
        
        private object[] OnEndApproveTask(System.IAsyncResult result) {
            ApproveTaskResponse retVal = ((IService)(this)).EndApproveTask(result);
            return new object[] {
                    retVal};
        }
        
        private void OnApproveTaskCompleted(object state) {
            if ((this.ApproveTaskCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.ApproveTaskCompleted(this, new ApproveTaskCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ApproveTaskAsync(ApproveTaskRequest request) {
            this.ApproveTaskAsync(request, null);
        }
        
        public void ApproveTaskAsync(ApproveTaskRequest request, object userState) {
            if ((this.onBeginApproveTaskDelegate == null)) {
                this.onBeginApproveTaskDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginApproveTask);
            }
            if ((this.onEndApproveTaskDelegate == null)) {
                this.onEndApproveTaskDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndApproveTask);
            }
            if ((this.onApproveTaskCompletedDelegate == null)) {
                this.onApproveTaskCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnApproveTaskCompleted);
            }
            base.InvokeAsync(this.onBeginApproveTaskDelegate, new object[] {
                        request}, this.onEndApproveTaskDelegate, this.onApproveTaskCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginRejectTask(RejectTaskRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRejectTask(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RejectTaskResponse IService.EndRejectTask(System.IAsyncResult result) {
            return base.Channel.EndRejectTask(result);
        }
        
        private System.IAsyncResult OnBeginRejectTask(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RejectTaskRequest request = ((RejectTaskRequest)(inValues[0]));
            return ((IService)(this)).BeginRejectTask(request, callback, asyncState);
        }
        
        private object[] OnEndRejectTask(System.IAsyncResult result) {
            RejectTaskResponse retVal = ((IService)(this)).EndRejectTask(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRejectTaskCompleted(object state) {
            if ((this.RejectTaskCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.RejectTaskCompleted(this, new RejectTaskCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RejectTaskAsync(RejectTaskRequest request) {
            this.RejectTaskAsync(request, null);
        }
        
        public void RejectTaskAsync(RejectTaskRequest request, object userState) {
            if ((this.onBeginRejectTaskDelegate == null)) {
                this.onBeginRejectTaskDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginRejectTask);
            }
            if ((this.onEndRejectTaskDelegate == null)) {
                this.onEndRejectTaskDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndRejectTask);
            }
            if ((this.onRejectTaskCompletedDelegate == null)) {
                this.onRejectTaskCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRejectTaskCompleted);
            }
            base.InvokeAsync(this.onBeginRejectTaskDelegate, new object[] {
                        request}, this.onEndRejectTaskDelegate, this.onRejectTaskCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetSearchUser(getSearchUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetSearchUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getSearchUserResponse IService.EndgetSearchUser(System.IAsyncResult result) {
            return base.Channel.EndgetSearchUser(result);
        }
        
        private System.IAsyncResult OnBegingetSearchUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getSearchUserRequest request = ((getSearchUserRequest)(inValues[0]));
            return ((IService)(this)).BegingetSearchUser(request, callback, asyncState);
        }
        
        private object[] OnEndgetSearchUser(System.IAsyncResult result) {
            getSearchUserResponse retVal = ((IService)(this)).EndgetSearchUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetSearchUserCompleted(object state) {
            if ((this.getSearchUserCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getSearchUserCompleted(this, new getSearchUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getSearchUserAsync(getSearchUserRequest request) {
            this.getSearchUserAsync(request, null);
        }
        
        public void getSearchUserAsync(getSearchUserRequest request, object userState) {
            if ((this.onBegingetSearchUserDelegate == null)) {
                this.onBegingetSearchUserDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetSearchUser);
            }
            if ((this.onEndgetSearchUserDelegate == null)) {
                this.onEndgetSearchUserDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetSearchUser);
            }
            if ((this.ongetSearchUserCompletedDelegate == null)) {
                this.ongetSearchUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetSearchUserCompleted);
            }
            base.InvokeAsync(this.onBegingetSearchUserDelegate, new object[] {
                        request}, this.onEndgetSearchUserDelegate, this.ongetSearchUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BeginCheckForceUpdateStatus(CheckForceUpdateStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckForceUpdateStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckForceUpdateStatusResponse IService.EndCheckForceUpdateStatus(System.IAsyncResult result) {
            return base.Channel.EndCheckForceUpdateStatus(result);
        }
        
        private System.IAsyncResult OnBeginCheckForceUpdateStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CheckForceUpdateStatusRequest request = ((CheckForceUpdateStatusRequest)(inValues[0]));
            return ((IService)(this)).BeginCheckForceUpdateStatus(request, callback, asyncState);
        }
        
        private object[] OnEndCheckForceUpdateStatus(System.IAsyncResult result) {
            CheckForceUpdateStatusResponse retVal = ((IService)(this)).EndCheckForceUpdateStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckForceUpdateStatusCompleted(object state) {
            if ((this.CheckForceUpdateStatusCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.CheckForceUpdateStatusCompleted(this, new CheckForceUpdateStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckForceUpdateStatusAsync(CheckForceUpdateStatusRequest request) {
            this.CheckForceUpdateStatusAsync(request, null);
        }
        
        public void CheckForceUpdateStatusAsync(CheckForceUpdateStatusRequest request, object userState) {
            if ((this.onBeginCheckForceUpdateStatusDelegate == null)) {
                this.onBeginCheckForceUpdateStatusDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginCheckForceUpdateStatus);
            }
            if ((this.onEndCheckForceUpdateStatusDelegate == null)) {
                this.onEndCheckForceUpdateStatusDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndCheckForceUpdateStatus);
            }
            if ((this.onCheckForceUpdateStatusCompletedDelegate == null)) {
                this.onCheckForceUpdateStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckForceUpdateStatusCompleted);
            }
            base.InvokeAsync(this.onBeginCheckForceUpdateStatusDelegate, new object[] {
                        request}, this.onEndCheckForceUpdateStatusDelegate, this.onCheckForceUpdateStatusCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegingetControlMetaData(getControlMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegingetControlMetaData(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getControlMetaDataResponse IService.EndgetControlMetaData(System.IAsyncResult result) {
            return base.Channel.EndgetControlMetaData(result);
        }
        
        private System.IAsyncResult OnBegingetControlMetaData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            getControlMetaDataRequest request = ((getControlMetaDataRequest)(inValues[0]));
            return ((IService)(this)).BegingetControlMetaData(request, callback, asyncState);
        }
        
        private object[] OnEndgetControlMetaData(System.IAsyncResult result) {
            getControlMetaDataResponse retVal = ((IService)(this)).EndgetControlMetaData(result);
            return new object[] {
                    retVal};
        }
        
        private void OngetControlMetaDataCompleted(object state) {
            if ((this.getControlMetaDataCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.getControlMetaDataCompleted(this, new getControlMetaDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void getControlMetaDataAsync(getControlMetaDataRequest request) {
            this.getControlMetaDataAsync(request, null);
        }
        
        public void getControlMetaDataAsync(getControlMetaDataRequest request, object userState) {
            if ((this.onBegingetControlMetaDataDelegate == null)) {
                this.onBegingetControlMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegingetControlMetaData);
            }
            if ((this.onEndgetControlMetaDataDelegate == null)) {
                this.onEndgetControlMetaDataDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndgetControlMetaData);
            }
            if ((this.ongetControlMetaDataCompletedDelegate == null)) {
                this.ongetControlMetaDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OngetControlMetaDataCompleted);
            }
            base.InvokeAsync(this.onBegingetControlMetaDataDelegate, new object[] {
                        request}, this.onEndgetControlMetaDataDelegate, this.ongetControlMetaDataCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegincheckConnector(checkConnectorRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincheckConnector(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        checkConnectorResponse IService.EndcheckConnector(System.IAsyncResult result) {
            return base.Channel.EndcheckConnector(result);
        }
        
        private System.IAsyncResult OnBegincheckConnector(object[] inValues, System.AsyncCallback callback, object asyncState) {
            checkConnectorRequest request = ((checkConnectorRequest)(inValues[0]));
            return ((IService)(this)).BegincheckConnector(request, callback, asyncState);
        }
        
        private object[] OnEndcheckConnector(System.IAsyncResult result) {
            checkConnectorResponse retVal = ((IService)(this)).EndcheckConnector(result);
            return new object[] {
                    retVal};
        }
        
        private void OncheckConnectorCompleted(object state) {
            if ((this.checkConnectorCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.checkConnectorCompleted(this, new checkConnectorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void checkConnectorAsync(checkConnectorRequest request) {
            this.checkConnectorAsync(request, null);
        }
        
        public void checkConnectorAsync(checkConnectorRequest request, object userState) {
            if ((this.onBegincheckConnectorDelegate == null)) {
                this.onBegincheckConnectorDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegincheckConnector);
            }
            if ((this.onEndcheckConnectorDelegate == null)) {
                this.onEndcheckConnectorDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndcheckConnector);
            }
            if ((this.oncheckConnectorCompletedDelegate == null)) {
                this.oncheckConnectorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncheckConnectorCompleted);
            }
            base.InvokeAsync(this.onBegincheckConnectorDelegate, new object[] {
                        request}, this.onEndcheckConnectorDelegate, this.oncheckConnectorCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IService.BegincheckConnectorEntityGeneration(checkConnectorEntityGenerationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegincheckConnectorEntityGeneration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        checkConnectorEntityGenerationResponse IService.EndcheckConnectorEntityGeneration(System.IAsyncResult result) {
            return base.Channel.EndcheckConnectorEntityGeneration(result);
        }
        
        private System.IAsyncResult OnBegincheckConnectorEntityGeneration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            checkConnectorEntityGenerationRequest request = ((checkConnectorEntityGenerationRequest)(inValues[0]));
            return ((IService)(this)).BegincheckConnectorEntityGeneration(request, callback, asyncState);
        }
        
        private object[] OnEndcheckConnectorEntityGeneration(System.IAsyncResult result) {
            checkConnectorEntityGenerationResponse retVal = ((IService)(this)).EndcheckConnectorEntityGeneration(result);
            return new object[] {
                    retVal};
        }
        
        private void OncheckConnectorEntityGenerationCompleted(object state) {
            if ((this.checkConnectorEntityGenerationCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.checkConnectorEntityGenerationCompleted(this, new checkConnectorEntityGenerationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void checkConnectorEntityGenerationAsync(checkConnectorEntityGenerationRequest request) {
            this.checkConnectorEntityGenerationAsync(request, null);
        }
        
        public void checkConnectorEntityGenerationAsync(checkConnectorEntityGenerationRequest request, object userState) {
            if ((this.onBegincheckConnectorEntityGenerationDelegate == null)) {
                this.onBegincheckConnectorEntityGenerationDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBegincheckConnectorEntityGeneration);
            }
            if ((this.onEndcheckConnectorEntityGenerationDelegate == null)) {
                this.onEndcheckConnectorEntityGenerationDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndcheckConnectorEntityGeneration);
            }
            if ((this.oncheckConnectorEntityGenerationCompletedDelegate == null)) {
                this.oncheckConnectorEntityGenerationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncheckConnectorEntityGenerationCompleted);
            }
            base.InvokeAsync(this.onBegincheckConnectorEntityGenerationDelegate, new object[] {
                        request}, this.onEndcheckConnectorEntityGenerationDelegate, this.oncheckConnectorEntityGenerationCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IService CreateChannel() {
            return new ServiceClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.MetadataExchangeHttpBinding_IService)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = int.MaxValue;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.HttpService_IService)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.MetadataExchangeHttpBinding_IService)) {
                return new System.ServiceModel.EndpointAddress("http://192.168.100.4/MMPServices/Service.svc/mex");
            }
            if ((endpointConfiguration == EndpointConfiguration.HttpService_IService)) {
                return new System.ServiceModel.EndpointAddress("http://192.168.100.4/MMPServices/Service.svc/http");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private class ServiceClientChannel : System.ServiceModel.ClientBase<IService>.ChannelBase<IService>, IService {
            
            public ServiceClientChannel(System.ServiceModel.ClientBase<IService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BegingetApps(getAppsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getApps", _args, callback, asyncState);
                return _result;
            }
            
            public getAppsResponse EndgetApps(System.IAsyncResult result) {
                object[] _args = new object[0];
                getAppsResponse _result = ((getAppsResponse)(base.EndInvoke("getApps", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetAppMetaData(getAppMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getAppMetaData", _args, callback, asyncState);
                return _result;
            }
            
            public getAppMetaDataResponse EndgetAppMetaData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getAppMetaDataResponse _result = ((getAppMetaDataResponse)(base.EndInvoke("getAppMetaData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetPageMetaData(getPageMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getPageMetaData", _args, callback, asyncState);
                return _result;
            }
            
            public getPageMetaDataResponse EndgetPageMetaData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getPageMetaDataResponse _result = ((getPageMetaDataResponse)(base.EndInvoke("getPageMetaData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetPageReportMetadata(getPageReportMetadataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getPageReportMetadata", _args, callback, asyncState);
                return _result;
            }
            
            public getPageReportMetadataResponse EndgetPageReportMetadata(System.IAsyncResult result) {
                object[] _args = new object[0];
                getPageReportMetadataResponse _result = ((getPageReportMetadataResponse)(base.EndInvoke("getPageReportMetadata", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetAppCodeMetaData(getAppCodeMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getAppCodeMetaData", _args, callback, asyncState);
                return _result;
            }
            
            public getAppCodeMetaDataResponse EndgetAppCodeMetaData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getAppCodeMetaDataResponse _result = ((getAppCodeMetaDataResponse)(base.EndInvoke("getAppCodeMetaData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginsendAction(sendActionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("sendAction", _args, callback, asyncState);
                return _result;
            }
            
            public sendActionResponse EndsendAction(System.IAsyncResult result) {
                object[] _args = new object[0];
                sendActionResponse _result = ((sendActionResponse)(base.EndInvoke("sendAction", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginsubmitData(submitDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("submitData", _args, callback, asyncState);
                return _result;
            }
            
            public submitDataResponse EndsubmitData(System.IAsyncResult result) {
                object[] _args = new object[0];
                submitDataResponse _result = ((submitDataResponse)(base.EndInvoke("submitData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetData(getDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getData", _args, callback, asyncState);
                return _result;
            }
            
            public getDataResponse EndgetData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getDataResponse _result = ((getDataResponse)(base.EndInvoke("getData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetEntityData(getEntityDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getEntityData", _args, callback, asyncState);
                return _result;
            }
            
            public getEntityDataResponse EndgetEntityData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getEntityDataResponse _result = ((getEntityDataResponse)(base.EndInvoke("getEntityData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegindownloadAsset(downloadAssetRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("downloadAsset", _args, callback, asyncState);
                return _result;
            }
            
            public downloadAssetResponse EnddownloadAsset(System.IAsyncResult result) {
                object[] _args = new object[0];
                downloadAssetResponse _result = ((downloadAssetResponse)(base.EndInvoke("downloadAsset", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginloginUser(loginUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("loginUser", _args, callback, asyncState);
                return _result;
            }
            
            public loginUserResponse EndloginUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                loginUserResponse _result = ((loginUserResponse)(base.EndInvoke("loginUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginlogoutUser(logoutUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("logoutUser", _args, callback, asyncState);
                return _result;
            }
            
            public logoutUserResponse EndlogoutUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                logoutUserResponse _result = ((logoutUserResponse)(base.EndInvoke("logoutUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegincreateSupportTicket(createSupportTicketRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("createSupportTicket", _args, callback, asyncState);
                return _result;
            }
            
            public createSupportTicketResponse EndcreateSupportTicket(System.IAsyncResult result) {
                object[] _args = new object[0];
                createSupportTicketResponse _result = ((createSupportTicketResponse)(base.EndInvoke("createSupportTicket", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginupdateProfile(updateProfileRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("updateProfile", _args, callback, asyncState);
                return _result;
            }
            
            public updateProfileResponse EndupdateProfile(System.IAsyncResult result) {
                object[] _args = new object[0];
                updateProfileResponse _result = ((updateProfileResponse)(base.EndInvoke("updateProfile", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginuserChangePassword(userChangePasswordRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("userChangePassword", _args, callback, asyncState);
                return _result;
            }
            
            public userChangePasswordResponse EnduserChangePassword(System.IAsyncResult result) {
                object[] _args = new object[0];
                userChangePasswordResponse _result = ((userChangePasswordResponse)(base.EndInvoke("userChangePassword", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginuserForgotPassword(userForgotPasswordRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("userForgotPassword", _args, callback, asyncState);
                return _result;
            }
            
            public userForgotPasswordResponse EnduserForgotPassword(System.IAsyncResult result) {
                object[] _args = new object[0];
                userForgotPasswordResponse _result = ((userForgotPasswordResponse)(base.EndInvoke("userForgotPassword", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginregisterUser(registerUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("registerUser", _args, callback, asyncState);
                return _result;
            }
            
            public registerUserResponse EndregisterUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                registerUserResponse _result = ((registerUserResponse)(base.EndInvoke("registerUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginsendPDFEMail(sendPDFEMailRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("sendPDFEMail", _args, callback, asyncState);
                return _result;
            }
            
            public sendPDFEMailResponse EndsendPDFEMail(System.IAsyncResult result) {
                object[] _args = new object[0];
                sendPDFEMailResponse _result = ((sendPDFEMailResponse)(base.EndInvoke("sendPDFEMail", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegincallService(callServiceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("callService", _args, callback, asyncState);
                return _result;
            }
            
            public callServiceResponse EndcallService(System.IAsyncResult result) {
                object[] _args = new object[0];
                callServiceResponse _result = ((callServiceResponse)(base.EndInvoke("callService", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetAppNotifications(getAppNotificationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getAppNotifications", _args, callback, asyncState);
                return _result;
            }
            
            public getAppNotificationsResponse EndgetAppNotifications(System.IAsyncResult result) {
                object[] _args = new object[0];
                getAppNotificationsResponse _result = ((getAppNotificationsResponse)(base.EndInvoke("getAppNotifications", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginpurgeCache(purgeCacheRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("purgeCache", _args, callback, asyncState);
                return _result;
            }
            
            public purgeCacheResponse EndpurgeCache(System.IAsyncResult result) {
                object[] _args = new object[0];
                purgeCacheResponse _result = ((purgeCacheResponse)(base.EndInvoke("purgeCache", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginsubmitTriggerRequest(submitTriggerRequestRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("submitTriggerRequest", _args, callback, asyncState);
                return _result;
            }
            
            public submitTriggerRequestResponse EndsubmitTriggerRequest(System.IAsyncResult result) {
                object[] _args = new object[0];
                submitTriggerRequestResponse _result = ((submitTriggerRequestResponse)(base.EndInvoke("submitTriggerRequest", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginsubmitProcessRequest(submitProcessRequestRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("submitProcessRequest", _args, callback, asyncState);
                return _result;
            }
            
            public submitProcessRequestResponse EndsubmitProcessRequest(System.IAsyncResult result) {
                object[] _args = new object[0];
                submitProcessRequestResponse _result = ((submitProcessRequestResponse)(base.EndInvoke("submitProcessRequest", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginreSubmitProcessRequest(reSubmitProcessRequestRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("reSubmitProcessRequest", _args, callback, asyncState);
                return _result;
            }
            
            public reSubmitProcessRequestResponse EndreSubmitProcessRequest(System.IAsyncResult result) {
                object[] _args = new object[0];
                reSubmitProcessRequestResponse _result = ((reSubmitProcessRequestResponse)(base.EndInvoke("reSubmitProcessRequest", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetApplications(getApplicationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getApplications", _args, callback, asyncState);
                return _result;
            }
            
            public getApplicationsResponse EndgetApplications(System.IAsyncResult result) {
                object[] _args = new object[0];
                getApplicationsResponse _result = ((getApplicationsResponse)(base.EndInvoke("getApplications", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginserverWarmup(serverWarmupRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("serverWarmup", _args, callback, asyncState);
                return _result;
            }
            
            public serverWarmupResponse EndserverWarmup(System.IAsyncResult result) {
                object[] _args = new object[0];
                serverWarmupResponse _result = ((serverWarmupResponse)(base.EndInvoke("serverWarmup", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginserverWarmupForAdmin(serverWarmupForAdminRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("serverWarmupForAdmin", _args, callback, asyncState);
                return _result;
            }
            
            public serverWarmupForAdminResponse EndserverWarmupForAdmin(System.IAsyncResult result) {
                object[] _args = new object[0];
                serverWarmupForAdminResponse _result = ((serverWarmupForAdminResponse)(base.EndInvoke("serverWarmupForAdmin", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetUpdatedCategories(GetUpdatedCategoriesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUpdatedCategories", _args, callback, asyncState);
                return _result;
            }
            
            public GetUpdatedCategoriesResponse EndGetUpdatedCategories(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUpdatedCategoriesResponse _result = ((GetUpdatedCategoriesResponse)(base.EndInvoke("GetUpdatedCategories", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetUpdatedPages(GetUpdatedPagesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUpdatedPages", _args, callback, asyncState);
                return _result;
            }
            
            public GetUpdatedPagesResponse EndGetUpdatedPages(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUpdatedPagesResponse _result = ((GetUpdatedPagesResponse)(base.EndInvoke("GetUpdatedPages", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCheckAppUpdates(CheckAppUpdatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CheckAppUpdates", _args, callback, asyncState);
                return _result;
            }
            
            public CheckAppUpdatesResponse EndCheckAppUpdates(System.IAsyncResult result) {
                object[] _args = new object[0];
                CheckAppUpdatesResponse _result = ((CheckAppUpdatesResponse)(base.EndInvoke("CheckAppUpdates", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAppTasks(GetAppTasksRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAppTasks", _args, callback, asyncState);
                return _result;
            }
            
            public GetAppTasksResponse EndGetAppTasks(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetAppTasksResponse _result = ((GetAppTasksResponse)(base.EndInvoke("GetAppTasks", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateTasks(CreateTasksRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateTasks", _args, callback, asyncState);
                return _result;
            }
            
            public CreateTasksResponse EndCreateTasks(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateTasksResponse _result = ((CreateTasksResponse)(base.EndInvoke("CreateTasks", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCompleteTask(CompleteTaskRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CompleteTask", _args, callback, asyncState);
                return _result;
            }
            
            public CompleteTaskResponse EndCompleteTask(System.IAsyncResult result) {
                object[] _args = new object[0];
                CompleteTaskResponse _result = ((CompleteTaskResponse)(base.EndInvoke("CompleteTask", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginApproveTask(ApproveTaskRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ApproveTask", _args, callback, asyncState);
                return _result;
            }
            
            public ApproveTaskResponse EndApproveTask(System.IAsyncResult result) {
                object[] _args = new object[0];
                ApproveTaskResponse _result = ((ApproveTaskResponse)(base.EndInvoke("ApproveTask", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRejectTask(RejectTaskRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RejectTask", _args, callback, asyncState);
                return _result;
            }
            
            public RejectTaskResponse EndRejectTask(System.IAsyncResult result) {
                object[] _args = new object[0];
                RejectTaskResponse _result = ((RejectTaskResponse)(base.EndInvoke("RejectTask", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetSearchUser(getSearchUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getSearchUser", _args, callback, asyncState);
                return _result;
            }
            
            public getSearchUserResponse EndgetSearchUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                getSearchUserResponse _result = ((getSearchUserResponse)(base.EndInvoke("getSearchUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCheckForceUpdateStatus(CheckForceUpdateStatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CheckForceUpdateStatus", _args, callback, asyncState);
                return _result;
            }
            
            public CheckForceUpdateStatusResponse EndCheckForceUpdateStatus(System.IAsyncResult result) {
                object[] _args = new object[0];
                CheckForceUpdateStatusResponse _result = ((CheckForceUpdateStatusResponse)(base.EndInvoke("CheckForceUpdateStatus", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegingetControlMetaData(getControlMetaDataRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("getControlMetaData", _args, callback, asyncState);
                return _result;
            }
            
            public getControlMetaDataResponse EndgetControlMetaData(System.IAsyncResult result) {
                object[] _args = new object[0];
                getControlMetaDataResponse _result = ((getControlMetaDataResponse)(base.EndInvoke("getControlMetaData", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegincheckConnector(checkConnectorRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("checkConnector", _args, callback, asyncState);
                return _result;
            }
            
            public checkConnectorResponse EndcheckConnector(System.IAsyncResult result) {
                object[] _args = new object[0];
                checkConnectorResponse _result = ((checkConnectorResponse)(base.EndInvoke("checkConnector", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegincheckConnectorEntityGeneration(checkConnectorEntityGenerationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("checkConnectorEntityGeneration", _args, callback, asyncState);
                return _result;
            }
            
            public checkConnectorEntityGenerationResponse EndcheckConnectorEntityGeneration(System.IAsyncResult result) {
                object[] _args = new object[0];
                checkConnectorEntityGenerationResponse _result = ((checkConnectorEntityGenerationResponse)(base.EndInvoke("checkConnectorEntityGeneration", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            MetadataExchangeHttpBinding_IService,
            
            HttpService_IService,
        }
    }
}
