/*
 * Drives the running app through its screens against an in-process server whose shared store the
 * tests write to and read from. NewTask puts a task straight into that store; each test then logs
 * in, goes to My Tasks, finds the task's row by scanning the list by index, acts on the task, and
 * waits for the list to show the new status before checking the store. Store reads and writes from
 * the test take the store's Sync lock. The tests share the AppFixture collection, so one app and
 * server serve every test in the class.
 */
extern alias mmpserver;

using System;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.Data.Bindings;
using Xamarin.Forms;
using Xunit;
using MMPTask = mmpserver::BraraTor.MMPServiceClient.MMPTask;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The user's tasks (GetAppTasks) on My Tasks, a task's page with complete, approve and reject
    /// (CompleteTask, ApproveTask, RejectTask) and "open form", and the "createtask" trigger (CreateTasks).
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class TaskTests
    {
        readonly AppFixture app;

        public TaskTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>A task of this type that ben gives anna now, on the server.</summary>
        MMPTask NewTask(string type)
        {
            var store = app.Server.Store;
            lock (store.Sync)
            {
                // The store must already hold a task, since Max of an empty sequence throws. The
                // new ID is one above the largest. Six characters of a new GUID after the type
                // keep the name unique, so a later run's row with the same type is not matched by
                // mistake.
                var task = new MMPTask
                {
                    ID = store.Tasks.Max(t => t.ID) + 1, AppID = 1, TaskName = type + " " + Guid.NewGuid().ToString("N").Substring(0, 6),
                    TaskDescription = "A task", TaskType = type, Status = "Open", AssignedTo = "anna", AssignedBy = "ben", PageID = 4,
                    AssignedDate = DateTime.Now, TargetDate = DateTime.Now.AddDays(7), CreatedOn = DateTime.Now, ModifiedOn = DateTime.Now, ModifiedBy = "ben"
                };
                // The ID is computed and the row added inside one lock, so no other holder of the
                // lock can take the same ID in between.
                store.Tasks.Add(task);
                return task;
            }
        }

        string ServerStatus(MMPTask task)
        {
            // Read under the same lock NewTask takes, so the status is not read while another
            // holder of the lock is changing the row.
            lock (app.Server.Store.Sync)
                return task.Status;
        }

        /// <summary>Opens the task's page from its row on My Tasks, once listed.</summary>
        static async Task OpenTask(string name)
        {
            // The scan tries rows tasksListViewId#0, #1, … and returns the index whose text equals
            // the name. A missing row ends the scan with null, meaning the task is not listed yet.
            // For example, if the task is the third row, rows 0 and 1 fail to match and 2 is
            // returned.
            int? row = await AppFixture.WaitFor(async () =>
            {
                for (int i = 0; ; i++)
                {
                    var cell = await Screen.Find("tasksListViewId#" + i) as TextCell;
                    // The cell's text is read through Host.Invoke because it is a Forms object
                    // owned by the UI host.
                    if (cell == null || await Host.Invoke(() => cell.Text) == name)
                        return cell == null ? null : (int?)i;
                }
            }, "the task " + name);
            await Screen.Tap("tasksListViewId#" + row);
            await AppFixture.WaitForPage("Task Detail");
        }

        /// <summary>Waits until My Tasks shows the task with this status.</summary>
        static Task Shows(string name, string status) => AppFixture.WaitFor(async () =>
        {
            await AppFixture.WaitForPage("My Tasks");
            // The rendered screen must contain the name and status together inside quotes, as one
            // row's text, e.g. the task name, a space, then Complete.
            return (await Screen.Render()).Contains($"\"{name} {status}\"");
        }, name + " " + status);

        static async Task MyTasks()
        {
            await Screen.Tap("My Tasks");
            await AppFixture.WaitForPage("My Tasks");
        }

        [Fact]
        public async Task ATaskOpensItsFormWithItsIdAndIsCompleted()
        {
            var task = NewTask("Normal");
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await MyTasks();
            await OpenTask(task.TaskName);

            await Screen.Tap("New order");
            var form = await AppFixture.WaitForPage("New order");
            // The form's binding context carries the task's ID under "TaskID" in its In values,
            // which shows that opening the form from a task passes the ID along.
            Assert.Equal(task.ID, await Host.Invoke(() => ((PageContext)form.BindingContext).In["TaskID"]));
            // Back returns to Task Detail so that Complete Task can be tapped on the same task.
            await Screen.Back();
            await AppFixture.WaitForPage("Task Detail");

            await Screen.Tap("Complete Task");
            await Shows(task.TaskName, "Complete");
            Assert.Equal("Complete", ServerStatus(task));
        }

        [Fact]
        public async Task AnApprovalTaskIsApprovedOrRejected()
        {
            var approved = NewTask("Approval");
            // Two separate approval tasks let one session try both outcomes.
            var rejected = NewTask("Approval");
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await MyTasks();
            await OpenTask(approved.TaskName);
            await Screen.Tap("Approve");
            await Shows(approved.TaskName, "Approved");
            // Shows has already waited for My Tasks, so the second task's row can be opened
            // without tapping My Tasks again.
            await OpenTask(rejected.TaskName);
            await Screen.Tap("Reject");
            await Shows(rejected.TaskName, "Rejected");
            Assert.Equal("Approved", ServerStatus(approved));
            Assert.Equal("Rejected", ServerStatus(rejected));
        }

        [Fact]
        public async Task ACreatedTaskShowsInTheAssigneesList()
        {
            // A fresh suffix keeps this title from matching a task made by an earlier run.
            string title = "Count pears " + Guid.NewGuid().ToString("N").Substring(0, 6);
            await SubmitTests.OnPage(app, "Account", "NEW TASK");
            await Screen.Type("taskTitle", title);
            await Screen.Type("taskDescription", "In the store room");
            // The assignee: a name typed in the user field, searched (getSearchUser) and picked from the suggestions.
            var field = await Screen.Find("taskAssigneeName");
            await Host.Invoke(() =>
            {
                // The text is set and Completed raised on the UI host, as a user finishing their
                // typing would.
                var entry = field.Descendants().OfType<Entry>().First();
                entry.Text = "Ben";
                entry.SendCompleted();
            });
            await Screen.Tap("taskAssigneeSearch");
            await AppFixture.WaitForView("#0");
            // "#0" is the first suggestion returned by the user search.
            await Screen.Tap("#0");
            await SubmitTests.TapForToast("createTaskButton", "Task Created Successfully");

            // Logging in as the assignee checks that the new task reaches their list with status
            // Open.
            await AppSteps.LoggedIn(app, "ben", "ben123");
            await MyTasks();
            await Shows(title, "Open");
        }
    }
}
