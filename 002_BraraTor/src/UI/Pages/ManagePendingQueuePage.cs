/*
 * Lists one entity's pending submissions as text cells with Send, Edit, ViewForm and Cancel
 * context actions. It relays every user choice outward through events rather than acting on it. On
 * each appearance it asks GetPendingSubmissionDO for a fresh collection when a handler is set,
 * filters it by Synced against SelectedPage, and wraps each entry in a PendingListItem whose
 * events are forwarded through Raise. A detail page pushed from a row gets the login token and
 * metadata, and its events feed the same outward events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.UI.Controls;
using BraraTor.UI.Pages.Base;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// The queued submissions of one entity: those still to send, or with SelectedPage 1 those
    /// already sent. A row's context actions send, edit, view or cancel it; a tap opens its details,
    /// whose submit, cancel and save go out through the same events.
    /// </summary>
    public class ManagePendingQueuePage : MiracleContentPage
    {
        /// <summary>
        /// Copied into each detail page when a row is tapped, so the value it holds at that moment
        /// is the one passed on.
        /// </summary>
        public string loginToken = "";
        public AppMetaDataDO metaData;

        public event Func<int, PageDO> GetPageDO;
        /// <summary>
        /// When set, its result replaces the collection given to the constructor on every
        /// appearance.
        /// </summary>
        public event Func<AppEntityDO, Task<ObservableCollection<PendingSubmissionDO>>> GetPendingSubmissionDO;
        public event Action<PendingSubmissionDO> OnSavePendingDO;
        public event Action<PendingSubmissionDO> OnSubmitPendingDO;
        public event Action<PendingSubmissionDO, int, int> OnEditPendingDO;
        public event Action<PendingSubmissionDO> OnViewForm;
        public event Action<PendingSubmissionDO> OnCancelPendingDO;

        public int SelectedPage { get; set; }

        private readonly AppEntityDO entityDO;
        private ObservableCollection<PendingSubmissionDO> pendingDOs;
        private readonly MiracleListView listView;

        public ManagePendingQueuePage(AppEntityDO entityDO, ObservableCollection<PendingSubmissionDO> pendingDOs, TaskScheduler uiTaskScheduler, AppController appController)
        {
            this.entityDO = entityDO;
            // Used as it is when no GetPendingSubmissionDO handler is attached.
            this.pendingDOs = pendingDOs;
            Title = entityDO.DisplayName;
            BackgroundColor = T.BackgroundColor;
            listView = new MiracleListView
            {
                EmptyMessage = "NO SUBMISSIONS FOUND",
                AutomationId = "pendingListViewId",
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell { TextColor = T.AccentColor, DetailColor = T.NormalTextColor };
                    // Binds to PageTitle and Status on each PendingListItem, the element type of
                    // ItemsSource.
                    cell.SetBinding(TextCell.TextProperty, "PageTitle");
                    cell.SetBinding(TextCell.DetailProperty, "Status");
                    foreach (var command in new[] { "Send", "Edit", "ViewForm", "Cancel" })
                    {
                        var menuItem = new MenuItem { Text = command };
                        // Each menu item binds its Command to the item property of the same name,
                        // so PendingListItem needs Send, Edit, ViewForm and Cancel commands.
                        menuItem.SetBinding(MenuItem.CommandProperty, command);
                        cell.ContextActions.Add(menuItem);
                    }
                    return cell;
                }),
            };
            listView.ItemTapped += (sender, e) =>
            {
                // Clearing the selection leaves no row highlighted after the tap.
                listView.SelectedItem = null;
                ((PendingListItem)e.Item).ShowQueueDetailPage.Execute(null);
            };
            Content = new MiracleStackLayout { Children = { listView.emptyView, listView } };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (GetPendingSubmissionDO != null)
                pendingDOs = await GetPendingSubmissionDO(entityDO);
            // SelectedPage 1 keeps the synced submissions; any other value keeps the unsynced
            // ones. Example: with SelectedPage 0 and three submissions, one of them synced, two
            // rows show. Each appearance rebuilds the list with new items and new subscriptions.
            listView.ItemsSource = pendingDOs.Where(p => p.Synced == (SelectedPage == 1)).Select(NewItem).ToList();
        }

        private PendingListItem NewItem(PendingSubmissionDO pendingDO)
        {
            var item = new PendingListItem(pendingDO);
            item.OnSubmitPendingSubmission += i => Raise(OnSubmitPendingDO, i.PendingDO);
            // The outward edit event always receives 0 and 0 for its two numbers.
            item.OnEditPendingSubmission += (i, asNew) => Raise(p => OnEditPendingDO?.Invoke(p, 0, 0), i.PendingDO);
            item.OnViewPendingSubmission += i => Raise(OnViewForm, i.PendingDO);
            item.OnCancelPendingSubmission += i => Raise(OnCancelPendingDO, i.PendingDO);
            item.OnShowQueueDetailPage += async i =>
            {
                // Reassigning loginToken or metaData later on this page does not reach a detail
                // page that is already open.
                var detailPage = new PendingQueueDetailPage(i.PendingDO) { loginToken = loginToken, metaData = metaData };
                detailPage.OnSubmitPendingDO += p => Raise(OnSubmitPendingDO, p);
                detailPage.OnCancelPendingDO += p => Raise(OnCancelPendingDO, p);
                detailPage.OnSavePendingDO += p => Raise(OnSavePendingDO, p);
                await Navigation.PushAsync(detailPage);
            };
            return item;
        }

        /// <summary>
        /// Turns a possibly null event into a Task-returning call for the item and detail-page
        /// handlers. The handler runs synchronously, and an already completed task is returned.
        /// </summary>
        private static Task Raise(Action<PendingSubmissionDO> handler, PendingSubmissionDO pendingDO)
        {
            handler?.Invoke(pendingDO);
            return Task.CompletedTask;
        }
    }
}
