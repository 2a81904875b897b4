/*
 * Handlers behind the task pages, working over the local task store and the server. Deleting
 * finished tasks, refreshing and opening a task each end by reading the logged-in user's task
 * instances for this app, or by pushing a detail page. The detail page's complete, approve and
 * reject events are wired back to handlers here, and each one calls the server first. Only on a
 * success reply does it update the local record and reload the task list from the server under the
 * "MyTasksPage" key.
 */
using Microsoft.AppCenter.Crashes;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Transport;
using BraraTor.UI;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace BraraTor.BL
{
    public partial class AppController
    {
        #region TASK LOGIC

        /// <summary>
        /// Delete all completed, approved and rejected tasks from the TaskInstances table
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<TaskDO>> TaskPage_OnDeleteCompletedTasks()
        {
            // Loaded for the current app and user only, so tasks of other users are never deleted.
            var tasks = await db.LoadTaskInstances(appID, loggedInUser.UserName);
            foreach (var task in tasks)
            {
                // Status match is exact and case-sensitive, so "complete" would be kept.
                if (task.Status == "Complete" || task.Status == "Approved" || task.Status == "Rejected")
                    await db.DeleteTaskInstance(task);
            }
            // Reloads after the deletes so the caller gets only the remaining tasks, not the list
            // read before deleting.
            return await db.LoadTaskInstances(appID, loggedInUser.UserName);
        }

        /// <summary>
        /// Load Tasks from server.
        /// </summary>
        /// <param name="key">The key determines the type of information that will be synced and displayed in MMP.</param>
        /// <returns>A collection of TaskDO that is the #tasks for this MMP app.</returns>
        public async Task<ObservableCollection<TaskDO>> TaskPage_OnTaskUpdate(string key)
        {
            // When offline the server sync is skipped and the locally stored tasks are returned as
            // they are.
            if (Reachability.IsConnected())
            {
                await LoadTasksFromServer(key);
            }
            return await db.LoadTaskInstances(appID, loggedInUser.UserName);
        }


        /// <summary>
        /// Opens the TaskDetails page for the selected task.
        /// </summary>
        /// <param name="task">The selected task.</param>
        /// <returns></returns>
        private async Task<bool> TaskPage_OnTaskSelected(TaskDO task)
        {
            // PageId is nullable; without it or without loaded metadata FormName stays unchanged.
            if (task.PageId != null && metaData != null)
            {
                var page = metaData.FindPage(task.PageId.GetValueOrDefault());
                if (page != null)
                {
                    // Single and double quotes are removed from the title, e.g. Bob's "Form"
                    // becomes Bobs Form.
                    task.FormName = page.PageTitle.Replace("'", "").Replace("\"", "");
                }
            }
            var taskDetailsPage = new TaskDetailPage(task);

            // The detail page's callbacks below are handlers on this controller, so its actions
            // run the server calls here.
            taskDetailsPage.PageContext = new PageContext(BraraTor.Data.Bindings.DataContext.GetInstance());
            taskDetailsPage.OnCompleteTask += TaskPage_OnCompleteTask;
            taskDetailsPage.OnApproveTask += TaskPage_OnApproveTask;
            taskDetailsPage.OnRejectTask += TaskPage_OnRejectTask;
            taskDetailsPage.OnOpenPage += TaskPage_OnOpenPage;
            await navigation.PushAsync(taskDetailsPage);
            return true;
        }

        public async Task<bool> TaskPage_OnOpenPage(int pageId, PageContext context)
        {
            return await this.PrepareAndShowPage(pageId, context);
        }

        private async Task<MMPTaskResult> TaskPage_OnCompleteTask(TaskDO task)
        {
            MMPTaskResult result = await CompleteTaskOnServer(task);
            // Compared in lower case, so "Success" or "SUCCESS" also count; any other status
            // leaves the local task untouched and the result goes back to the caller.
            if (result.statusResult.ToLower() == "success")
            {
                task.Status = "Complete";
                task.CompletedDate = DateTime.Now;
                await db.SaveTask(task);
                // Refreshes the task list from the server so it reflects the new state.
                await this.LoadTasksFromServer("MyTasksPage");
            }
            return result;
        }

        private async Task<MMPTaskResult> TaskPage_OnApproveTask(TaskDO task)
        {
            MMPTaskResult result = await ApproveTaskOnServer(task);
            if (result.statusResult.ToLower() == "success")
            {
                task.Status = "Approved";
                task.ModifiedOn = DateTime.Now;
                task.ModifiedBy = loggedInUser.LoginID;
                await db.SaveTask(task);
                // Approve records who changed the task and when, in place of a completion date.
                await this.LoadTasksFromServer("MyTasksPage");
            }
            return result;
        }

        private async Task<MMPTaskResult> TaskPage_OnRejectTask(TaskDO task)
        {
            MMPTaskResult result = await RejectTaskOnServer(task);
            if (result.statusResult.ToLower() == "success")
            {
                task.Status = "Rejected";
                task.ModifiedOn = DateTime.Now;
                task.ModifiedBy = loggedInUser.LoginID;

                await db.SaveTask(task);
                await this.LoadTasksFromServer("MyTasksPage");
            }
            return result;
        }
        #endregion

        public PageDO FindPage(int PageID)
        {
            PageDO page = null;
            // The break below only leaves the current app page's children; the outer loop
            // continues, so if several app pages hold the ID the last match is returned, and null
            // if none match.
            foreach (AppPageDO appPage in metaData.AppPages)
            {
                foreach (PageDO child in appPage.Children)
                {
                    if (child.PageID == PageID)
                    {
                        page = child;
                        break;
                    }
                }
            }

            return page;
        }
    }
}
