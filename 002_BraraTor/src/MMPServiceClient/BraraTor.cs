namespace BraraTor.MMPServiceClient
{
    using System;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitTriggerRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitTriggerRequestRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.List<string> attachmentList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int pageControlID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public int actionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public int triggerID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public bool ignoreForceUpdateError;
        
        public submitTriggerRequestRequest()
        {
        }
        
        public submitTriggerRequestRequest(string loginToken, BraraTor.MMPServiceClient.ConnectorSubmitDataSource datasource, System.Collections.Generic.List<string> attachmentList, int pageControlID, int actionID, int triggerID, bool ignoreForceUpdateError)
        {
            this.loginToken = loginToken;
            this.datasource = datasource;
            this.attachmentList = attachmentList;
            this.pageControlID = pageControlID;
            this.actionID = actionID;
            this.triggerID = triggerID;
            this.ignoreForceUpdateError = ignoreForceUpdateError;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="submitProcessRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class submitProcessRequestRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string requestToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        public submitProcessRequestRequest()
        {
        }
        
        public submitProcessRequestRequest(string requestToken, string loginToken)
        {
            this.requestToken = requestToken;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="reSubmitProcessRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class reSubmitProcessRequestRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string requestToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        public reSubmitProcessRequestRequest()
        {
        }
        
        public reSubmitProcessRequestRequest(string requestToken, string loginToken)
        {
            this.requestToken = requestToken;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatedCategories", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUpdatedCategoriesRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime timestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public bool added;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public bool updated;
        
        public GetUpdatedCategoriesRequest()
        {
        }
        
        public GetUpdatedCategoriesRequest(int appID, string loginToken, System.DateTime timestamp, bool added, bool updated)
        {
            this.appID = appID;
            this.loginToken = loginToken;
            this.timestamp = timestamp;
            this.added = added;
            this.updated = updated;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatedPages", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUpdatedPagesRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime timestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int categoryID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public bool added;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public bool updated;
        
        public GetUpdatedPagesRequest()
        {
        }
        
        public GetUpdatedPagesRequest(int appID, string loginToken, System.DateTime timestamp, int categoryID, bool added, bool updated)
        {
            this.appID = appID;
            this.loginToken = loginToken;
            this.timestamp = timestamp;
            this.categoryID = categoryID;
            this.added = added;
            this.updated = updated;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckAppUpdates", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckAppUpdatesRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime metaDateTimestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.DateTime connectorsTimestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.DateTime pagesTimestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.DateTime assetsTimestamp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public System.DateTime notificationsTimestamp;
        
        public CheckAppUpdatesRequest()
        {
        }
        
        public CheckAppUpdatesRequest(int appID, string loginToken, System.DateTime metaDateTimestamp, System.DateTime connectorsTimestamp, System.DateTime pagesTimestamp, System.DateTime assetsTimestamp, System.DateTime notificationsTimestamp)
        {
            this.appID = appID;
            this.loginToken = loginToken;
            this.metaDateTimestamp = metaDateTimestamp;
            this.connectorsTimestamp = connectorsTimestamp;
            this.pagesTimestamp = pagesTimestamp;
            this.assetsTimestamp = assetsTimestamp;
            this.notificationsTimestamp = notificationsTimestamp;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAppTasks", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAppTasksRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.DateTime timestamp;
        
        public GetAppTasksRequest()
        {
        }
        
        public GetAppTasksRequest(int appID, string loginID, string loginToken, System.DateTime timestamp)
        {
            this.appID = appID;
            this.loginID = loginID;
            this.loginToken = loginToken;
            this.timestamp = timestamp;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateTasks", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreateTasksRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string title;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string description;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.DateTime dueDate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string assignedTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public bool approvalTask;
        
        public CreateTasksRequest()
        {
        }
        
        public CreateTasksRequest(int appID, string loginID, string loginToken, string title, string description, System.DateTime dueDate, string assignedTo, bool approvalTask)
        {
            this.appID = appID;
            this.loginID = loginID;
            this.loginToken = loginToken;
            this.title = title;
            this.description = description;
            this.dueDate = dueDate;
            this.assignedTo = assignedTo;
            this.approvalTask = approvalTask;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CompleteTask", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CompleteTaskRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int taskID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public CompleteTaskRequest()
        {
        }
        
        public CompleteTaskRequest(int appID, int taskID, string loginID, string loginToken)
        {
            this.appID = appID;
            this.taskID = taskID;
            this.loginID = loginID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ApproveTask", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ApproveTaskRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int taskID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public ApproveTaskRequest()
        {
        }
        
        public ApproveTaskRequest(int appID, int taskID, string loginID, string loginToken)
        {
            this.appID = appID;
            this.taskID = taskID;
            this.loginID = loginID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RejectTask", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RejectTaskRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int taskID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string loginID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string loginToken;
        
        public RejectTaskRequest()
        {
        }
        
        public RejectTaskRequest(int appID, int taskID, string loginID, string loginToken)
        {
            this.appID = appID;
            this.taskID = taskID;
            this.loginID = loginID;
            this.loginToken = loginToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getSearchUser", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getSearchUserRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string loginToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string searchKeyword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string fieldName;
        
        public getSearchUserRequest()
        {
        }
        
        public getSearchUserRequest(int appID, string loginToken, string searchKeyword, string fieldName)
        {
            this.appID = appID;
            this.loginToken = loginToken;
            this.searchKeyword = searchKeyword;
            this.fieldName = fieldName;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckForceUpdateStatus", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckForceUpdateStatusRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string userID;
        
        public CheckForceUpdateStatusRequest()
        {
        }
        
        public CheckForceUpdateStatusRequest(int appID, string userID)
        {
            this.appID = appID;
            this.userID = userID;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getControlMetaData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getControlMetaDataRequest
    {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int appID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int pagecontrolID;
        
        public getControlMetaDataRequest()
        {
        }
        
        public getControlMetaDataRequest(int appID, int pagecontrolID)
        {
            this.appID = appID;
            this.pagecontrolID = pagecontrolID;
        }
    }
}
