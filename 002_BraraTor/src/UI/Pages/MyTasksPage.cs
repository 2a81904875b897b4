/*
 * Shows a list of tasks that the page never loads itself. Each appearance and each pull-down call
 * OnTaskUpdate and put the returned collection in the list. The delete item puts in whatever
 * OnDeleteCompletedTasks returns. With no handler attached, the list keeps the collection given to
 * the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraraTor.Data.DO;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// The user's tasks (the category page's Tasks item). Pulling down asks OnTaskUpdate for the
    /// list again, a tap hands the task to OnTaskSelected, and the toolbar item removes the finished
    /// tasks through OnDeleteCompletedTasks.
    /// </summary>
    public class MyTasksPage : MiracleContentPage
    {
        /// <summary>
        /// Reload always passes "MyTasksPage" as the string argument.
        /// </summary>
        public event Func<string, Task<ObservableCollection<TaskDO>>> OnTaskUpdate;
        public event Func<TaskDO, Task<bool>> OnTaskSelected;
        public event Func<Task<ObservableCollection<TaskDO>>> OnDeleteCompletedTasks;

        private readonly MiracleListView listView;

        public MyTasksPage(ObservableCollection<TaskDO> tasks)
        {
            Title = "My Tasks";
            BackgroundColor = T.BackgroundColor;
            listView = new MiracleListView
            {
                EmptyMessage = "NO TASKS FOUND",
                IsPullToRefreshEnabled = true,
                ItemsSource = tasks,
                AutomationId = "tasksListViewId",
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell { TextColor = T.AccentColor, DetailColor = T.NormalTextColor };
                    // Rows bind to TaskName and Status by name, so the listed items must expose
                    // those properties for the two lines to show text.
                    cell.SetBinding(TextCell.TextProperty, "TaskName");
                    cell.SetBinding(TextCell.DetailProperty, "Status");
                    return cell;
                }),
            };
            listView.RefreshCommand = new Command(async () =>
            {
                await Reload();
                // The refresh indicator started by the pull stays on until this line clears it,
                // after the reload has finished.
                listView.IsRefreshing = false;
            });
            listView.ItemTapped += async (sender, e) =>
            {
                // Clearing the selection removes the highlight the tap left, before the handler
                // runs.
                listView.SelectedItem = null;
                if (OnTaskSelected != null)
                    await OnTaskSelected((TaskDO)e.Item);
            };
            ToolbarItems.Add(new ToolbarItem("Delete Completed", null, async () =>
            {
                if (OnDeleteCompletedTasks != null)
                    listView.ItemsSource = await OnDeleteCompletedTasks();
            }) { AutomationId = "deleteCompletedTasksId" });
            // The list's empty view is placed just above the list in the same stack.
            Content = new MiracleStackLayout { Children = { listView.emptyView, listView } };
        }

        /// <summary>
        /// This is async void because OnAppearing can't return a Task. The list is asked for again
        /// every time the page comes back into view, not only the first time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Reload();
        }

        private async Task Reload()
        {
            if (OnTaskUpdate != null)
                listView.ItemsSource = await OnTaskUpdate("MyTasksPage");
        }
    }
}
