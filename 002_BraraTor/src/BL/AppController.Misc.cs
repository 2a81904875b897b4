/*
 * Stores fulfilments and their progress, and keeps the in-memory task assignment list in step with
 * the database. Task assignments can be checked by ID, and the list can be reloaded from the
 * database or replaced with a given set.
 */
using Miracle.Expressions;
using Miracle.Extensions;
using BraraTor.Common;
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Data.Models.Capabilities;
using BraraTor.Error;
using BraraTor.Error.Crash;
using BraraTor.Localization;
using BraraTor.MMPServiceClient;
using BraraTor.UI;
using BraraTor.UI.Pages;
using BraraTor.UI.Utils;
using Newtonsoft.Json;
using Plugin.Geolocator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;

namespace BraraTor.BL
{
    public partial class AppController
    {
        /// <summary>
        /// Raised by Logout after the user data is cleared; listeners find loggedInUser already
        /// null.
        /// </summary>
        public event EventHandler UserLoggedIn;
        
        public async Task<bool> SaveFulfilment(AppEntityDataDO dataDO, FulfilmentDO fulfilment)
        {
            // The fulfilment is saved against a task built from the record, with Area cleared and
            // MyData taken from the task's reference data.
            var task = new TaskDO(dataDO);
            task.Area = null;
            task.MyData = task.Reference.Data;
            await db.SavePendingFulfilment(task, fulfilment);
            return true;
        }

        

        public Task UpdateFulfilmentRecord(FulfilmentDO fulfilment)
        {
            // Copies the last progress entry's value, as text, to both the fulfilment and its
            // record's Progress field. With no progress entries, nothing changes.
            FulfilmentProgressDO lastProgress = fulfilment.ProgressRecords.LastOrDefault();
            if (lastProgress != null) {
                fulfilment.Progress = lastProgress.Progress.ToString();
                fulfilment.DataRecordDO.FormDataIn[Constants.Progress] = lastProgress.Progress.ToString();
            }
            return Task.FromResult( Task.FromResult(true));
        }

        public Task CompleteFulfilment(FulfilmentDO fulfilment)
        {
            return Task.FromResult(true);
        }

        private async Task<bool?> AcceptOrRejectOrderAction(PendingSubmissionDO submissionDO, bool? accepted, ExpressionContext context)
        {
            var client = GetServiceClient();
            var activePage = context.GetPageContext();
            var view = context.GetGraphView();
            TaskDO task = null;
            var selectedTask = TaskAssignments.FirstOrDefault(t => t.ID == task.ID);
            task = selectedTask ?? task;
            if(task == null) {
                throw new Exception();
            }

            var orderResult = false;
            if (orderResult) {
                // Task assignments are reloaded only when the last shown page is a list page and
                // is the same context that raised the action.
                bool reloadTasks = UIPages.LastShownPageContext.UIPage is MiracleListPage && ReferenceEquals(UIPages.LastShownPageContext, activePage);
                if (reloadTasks) {
                    RefreshTaskAssignments();
                }
                // A null accepted value shows no notification.
                if (accepted == true) {
                    ShowNotification(Strings.task_accepted);
                } else if (accepted == false) {
                    ShowNotification(Strings.task_rejected);
                }
                return true;
            }
            throw new ServiceFaultException(System.Net.HttpStatusCode.OK,Strings.task_final_state_err,1001,Strings.task_final_state_err);
        }

        public bool IsTaskAssigned(string id) {
            // Matches by exact ID and returns false when the list is empty.
            return TaskAssignments.Any(t => t.ID == id);
        }
        public void RefreshTaskAssignments(IEnumerable<TaskDO> tasks = null) {
            // With no argument, the current user's assignments are read from the database, which
            // requires a logged-in user.
            if (tasks == null) {
                tasks = db.ListAssignments(loggedInUser.ID);
            }
            // The existing list is cleared and refilled in the given order, and each task gets
            // wasFetched set.
            TaskAssignments.Clear();
            foreach (var task in tasks) {
                task.wasFetched = true;
                TaskAssignments.Add(task);
            }
        }
    }
}
