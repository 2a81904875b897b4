/*
 * Lists notifications as NotificationView rows built from a shared collection, and deletes them
 * through caller-supplied events after the user confirms in a dialog. Both remove paths await the
 * handler, then update or replace the collection and show a toast. Both then rebuild every row
 * with LoadNotificationsForPage, which also runs after a failure or when the user answers no. A
 * tap hands the row's underlying notification and the page to OnNotificationClicked. Errors from
 * the dialogs or handlers are logged and shown as a warning toast instead of being thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraraTor.UI.Controls;
using BraraTor.Data.DO;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using BraraTor.Logging;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Lists the app's notifications and removes them one at a time or all together. The caller
    /// does the removal through the two remove events; this page then rebuilds its rows from the
    /// shared collection.
    /// </summary>
    public class NotificationPage : MiracleContentPage
    {
        private static Logger log = Logger.GetInstance("NotificationPage");

        /// <summary>
        /// The collection the rows are built from. A single removal takes the item out of it, while
        /// removing all swaps in the collection the handler returns.
        /// </summary>
        private ObservableCollection<AppNotificationInstanceDO> notifications;
        /// <summary>
        /// Handed to every NotificationView the page builds; the page itself does nothing else with
        /// it.
        /// </summary>
        private TaskScheduler uiTaskScheduler;
        private MiracleListView listView;
        private MiracleButton btnRemoveAll;

        /// <summary>
        /// Triggered when a notification is tapped.
        /// </summary>
        public event Action<AppNotificationInstanceDO, Page> OnNotificationClicked;

        /// <summary>
        /// Triggered on the remove command of one notification.
        /// </summary>
        public event Func<AppNotificationInstanceDO, Page, Task> OnRemoveNotificationInstanceDO;

        /// <summary>
        /// Triggered on "Remove all"; returns the notifications left.
        /// </summary>
        public event Func<Task<ObservableCollection<AppNotificationInstanceDO>>> OnRemoveAllNotificationInstancesDO;

        public NotificationPage(ObservableCollection<AppNotificationInstanceDO> notifications, TaskScheduler uiTaskScheduler)
        {
            this.notifications = notifications;
            this.uiTaskScheduler = uiTaskScheduler;

            Title = "Notifications";

            btnRemoveAll = new MiracleButton()
            {
                Text = "Remove all notifications",
                TextColor = T.AccentTextColor,
                BackgroundColor = T.AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Font = FontManager.FontByDevice(12, T.DefaultFontName),
                StyleId = "btnRemoveAllId",
                AutomationId = "btnRemoveAllId",
            };
            btnRemoveAll.Clicked += btnRemoveAll_Clicked;

            // Rows are fixed at 100 units high, and the items are NotificationView objects, not
            // the notifications themselves.
            listView = new MiracleListView()
            {
                BackgroundColor = Color.Transparent,
                EmptyMessage = "NO NOTIFICATIONS IN THE LIST",
                ItemTemplate = new DataTemplate(typeof(MiracleNotificationCell)),
                RowHeight = 100,
                IsScrollable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "notificationListId",
            };
            listView.ItemTapped += (sender, e) =>
            {
                listView.SelectedItem = null;
                if (OnNotificationClicked != null)
                    OnNotificationClicked(((NotificationView)e.Item).Notification, this);
            };

            Content = new MiracleStackLayout()
            {
                Spacing = 0.0,
                Padding = new Thickness(5, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = T.DarkBackgroundColor,
                Children = { btnRemoveAll, listView.emptyView, listView }
            };

            // Runs last because it sets the remove button's visibility and the list's items, and
            // both are created above.
            LoadNotificationsForPage();
        }

        /// <summary>
        /// Builds one row per notification; the remove button shows only while there are rows.
        /// </summary>
        public void LoadNotificationsForPage()
        {
            // Each call makes new views and subscribes the page to each one, so a rebuild replaces
            // the old views instead of updating them. Example: three notifications give three rows
            // and a visible button. After removing all and getting an empty collection back, there
            // are no rows and the button is hidden.
            var views = notifications.Select(notification =>
            {
                var view = new NotificationView(notification, uiTaskScheduler);
                view.OnRemoveNotificationInstance += NotificationView_OnRemoveNotificationInstance;
                return view;
            }).ToList();
            btnRemoveAll.IsVisible = views.Count > 0;
            listView.ItemsSource = views;
        }

        /// <summary>
        /// Nothing is removed, not even asked, while nobody handles the removal.
        /// </summary>
        private async void btnRemoveAll_Clicked(object sender, EventArgs e)
        {
            if (OnRemoveAllNotificationInstancesDO == null)
                return;
            try
            {
                if (await Resolver.Resolve<IDialogs>().Confirm("Remove All Notifications", "Do you want to remove all the notifications?", "Yes", "No"))
                {
                    // The returned collection becomes the page's collection, so later single
                    // removals act on it.
                    notifications = await OnRemoveAllNotificationInstancesDO();
                    UIUtils.ShowToast("Cleared", "All notifications are removed", ToastNotificationType.Success, 1000);
                }
            }
            catch (Exception ex)
            {
                log.warn("Error removing notifications", ex);
                await UIUtils.ShowToastAsync("Failure", "Failed to remove notifications", ToastNotificationType.Warning, 3000);
            }
            // Runs after "No", a failure or a success alike, so the rows always match the
            // collection held at this point.
            LoadNotificationsForPage();
        }

        /// <summary>
        /// Runs when a row asks for its own removal, and returns at once while no handler is
        /// attached. The handler is awaited before the notification leaves the collection. If the
        /// handler throws, the notification stays listed and only the warning toast shows.
        /// </summary>
        private async Task NotificationView_OnRemoveNotificationInstance(NotificationView item)
        {
            if (OnRemoveNotificationInstanceDO == null)
                return;
            try
            {
                if (await Resolver.Resolve<IDialogs>().Confirm("Remove Notification", "Do you want to remove this notification?", "Yes", "No"))
                {
                    await OnRemoveNotificationInstanceDO(item.Notification, this);
                    notifications.Remove(item.Notification);
                    UIUtils.ShowToast("Removed", "Notification Removed", ToastNotificationType.Success, 1000);
                }
            }
            catch (Exception ex)
            {
                log.warn("Error removing notification", ex);
                await UIUtils.ShowToastAsync("Failure", "Failed to remove notification", ToastNotificationType.Warning, 3000);
            }
            LoadNotificationsForPage();
        }
    }
}
