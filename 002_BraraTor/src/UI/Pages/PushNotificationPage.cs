/*
 * Shows the push notifications held in an ObservableCollection shared with the caller, each
 * wrapped in a PushNotificationView and drawn with MiraclePushNotificationCell. Removing one row
 * or all rows asks for confirmation, awaits OnRemoveNotificationInstanceDO for each record,
 * removes it from the shared collection and then calls UpdateData. The list view's source is a
 * separate List of wrappers, so collection changes reach the screen only when UpdateData rebuilds
 * that list and swaps it in on the main thread. Tapping a row raises OnNotificationClicked with
 * the record and this page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Controls;
using BraraTor.Data.DO;
using System.Collections.ObjectModel;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using BraraTor.Logging;
using BraraTor.Data.Bindings;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;

namespace BraraTor.UI.Pages
{
    internal class PushNotificationPage : MiracleContentPage
    {

        private static Logger log = Logger.GetInstance("NotificationPage");

        /// <summary>
        /// The very collection the caller passed in, so removals here are seen by the caller;
        /// UpdateData also uses it as its lock object.
        /// </summary>
        private ObservableCollection<PushNotificationDO> notificationInstanceDOs;

        MiracleListView listView;
        MiracleButton btnRemoveAll;
        /// <summary>
        /// Triggered when on click the notification
        /// </summary>
        public event Action<PushNotificationDO, Xamarin.Forms.Page> OnNotificationClicked;
        /// <summary>
        /// Delegate to handle an option chosen on a notification
        /// </summary>
        /// <param name="notificationInstanceDO"></param>
        /// <returns></returns>
        public delegate Task NotificationOptionHandler(PushNotificationDO notificationInstanceDO);
        /// <summary>
        /// Triggered on the remove command of the notification instance
        /// </summary>
        public event NotificationOptionHandler OnRemoveNotificationInstanceDO;

        public PushNotificationPage(ObservableCollection<PushNotificationDO> notificationInstance, TaskScheduler uiTaskScheduler)
        {
            PageContext pageContext = new PageContext(DataContext.GetInstance());
            this.notificationInstanceDOs = notificationInstance;

            Title = "Notifications";

            // Device.OnPlatform returns 0 for all three platforms here, so every side of the
            // padding is 0.
            Padding = new Thickness
            (
                0,
                Device.OnPlatform(0, 0, 0),
                0,
                0
            );


            // Height per platform: 25 on iOS, 35 on Android, 55 on Windows Phone.
            btnRemoveAll = new MiracleButton()
            {
                Text = "Remove all notifications",
                TextColor = T.AccentTextColor,
                BackgroundColor = T.AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Font = FontManager.FontByDevice(12, T.DefaultFontName),
                HeightRequest = Device.OnPlatform<int>(25, 35, 55),
                StyleId = "btnRemoveAllId",
                AutomationId = "btnRemoveAllId",

            };

            MiracleStackLayout innerStackLayout = new MiracleStackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = T.DarkBackgroundColor,
                Padding = new Thickness(0,4,0,10),
                BindingContext = DataContext.GetInstance(),
           };
            innerStackLayout.Children.Add(btnRemoveAll);

            btnRemoveAll.Clicked += btnRemoveAll_Clicked;
           
          
            MiracleStackLayout layout = new MiracleStackLayout()
            {
                Spacing = 0.0,
                Padding = new Thickness(5, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = T.DarkBackgroundColor,
                BindingContext = pageContext   
            };
            // The remove-all button is placed only when the collection holds records at
            // construction; UpdateData hides it once the list is empty.
            if (notificationInstance.Count > 0)
                layout.Children.Add(btnRemoveAll);
            layout.Children.Add(GetList(notificationInstance, uiTaskScheduler));
            this.Content = layout;
        }

        /// <summary>
        /// As an event handler this is async void; exceptions from the dialog or the remove handler
        /// are caught below. Without a subscriber to OnRemoveNotificationInstanceDO a click does
        /// nothing, not even the dialog.
        /// </summary>
        private async void btnRemoveAll_Clicked(object sender, EventArgs e)
        {
            bool isError = false;
            if (OnRemoveNotificationInstanceDO != null)
            {
                try
                {
                    bool result = await Resolver.Resolve<IDialogs>().Confirm("Remove All Notifications", "Do you want to remove all the notifications?", "Yes", "No");
                    if (result)
                    {
                        // ToList takes a snapshot so records can be removed from the collection
                        // while looping. Each record is removed only after its handler completes,
                        // so if one throws, earlier records stay removed and the rest stay in the
                        // collection.
                        foreach (var instance in notificationInstanceDOs.ToList())
                        {
                            await OnRemoveNotificationInstanceDO(instance);
                            notificationInstanceDOs.Remove(instance);
                        }
                        UIUtils.ShowToast("Cleared", "All notifications are removed", ToastNotificationType.Success, 1000);
                    }
                }
                catch (System.Exception ex)
                {
                    log.warn("Error removing notifications", ex);
                    isError = true;
                }
                // UpdateData runs only when nothing threw; after a failure the list view keeps its
                // previous rows.
                if (isError)
                {
                    await UIUtils.ShowToastAsync("Failure", "Failed to remove notifications", ToastNotificationType.Warning, 3000);
                }
                else
                {
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Update status information in notifications
        /// </summary>
        private void UpdateData()
        {
            // Rebuilds every wrapper from the collection, because ItemsSource is a plain List that
            // raises no change notifications. The refresh indicator is switched on first; the new
            // list is swapped in and the indicator switched off afterwards, both through
            // BeginInvokeOnMainThread.
            try
            {
                lock (notificationInstanceDOs)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lock (notificationInstanceDOs)
                        {
                            try
                            {
                                listView.IsRefreshing = true;
                            }
                            catch (Exception e)
                            {
                                log.warn("Error occured while updating data on Pending Queue page", e);
                            }
                        }
                    });
                    // Each new wrapper gets the page's remove handler; the old wrappers go away
                    // with the old ItemsSource.
                    var PushNotificationViews = new List<PushNotificationView>();
                    foreach (var notification in notificationInstanceDOs)
                    {
                        var item = new PushNotificationView(notification);
                        item.OnRemoveNotificationInstance += PushNotificationView_OnRemoveNotificationInstance;
                        PushNotificationViews.Add(item);
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lock (notificationInstanceDOs)
                        {
                            try
                            {
                                if (PushNotificationViews.Count <= 0)
                                    btnRemoveAll.IsVisible = false;

                                // ItemsSource is set to null and then to the new list, the same
                                // reset the tap handler uses to reload the rows.
                                listView.ItemsSource = null;
                                listView.ItemsSource = PushNotificationViews;
                                listView.IsRefreshing = false;
                                // Only on iOS, and only when there is at least one row, the list
                                // scrolls back to its first row without animation.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    if (PushNotificationViews.Count > 0)
                                        listView.ScrollTo(PushNotificationViews[0], ScrollToPosition.Start, false);
                                }
                            }
                            catch (Exception e)
                            {
                                log.warn("Error occured while updating data on notification page", e);
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                log.warn("Error occured while updating data on Pending Queue page", e);
            }
        }

        /// <summary>
        /// Builds the first wrappers the same way UpdateData does, creates the list view with
        /// RowHeight 100 and the cell template, and returns it in a stack with the list's empty
        /// view placed above it.
        /// </summary>
        public MiracleStackLayout GetList(ObservableCollection<PushNotificationDO> notifications, TaskScheduler uiTaskScheduler)
        {

            #region DataGrid of Notifications
            var itemSource = new List<PushNotificationView>();
            foreach (var notification in notifications)
            {
                var item = new PushNotificationView(notification);
                item.OnRemoveNotificationInstance += PushNotificationView_OnRemoveNotificationInstance;
                itemSource.Add(item);
            }


            listView = new MiracleListView()
            {
                BackgroundColor = Color.Transparent,
                EmptyMessage = "NO NOTIFICATIONS IN THE LIST",
                ItemTemplate = new DataTemplate(typeof(MiraclePushNotificationCell)),
                ItemsSource = itemSource,
                RowHeight = 100,
                IsScrollable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            listView.ItemTapped += (sender, e) =>
            {          
                // e.Item is cast with as; item.Notification is read only when
                // OnNotificationClicked has a subscriber.
                var item = e.Item as PushNotificationView;
                if (OnNotificationClicked != null)
                    OnNotificationClicked(item.Notification, this);

                ((MiracleListView) sender).SelectedItem = null;
                // After the tap is reported, the selection is cleared and the same source is set
                // again through null, reloading the rows.
                var tempItemSource = listView.ItemsSource;
                listView.ItemsSource = null;
                listView.ItemsSource = tempItemSource;
            };

            var innerListViewStackLayout = new MiracleStackLayout()
            {
                Padding = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // The empty view is added before the list, so it sits above it in this stack.
            innerListViewStackLayout.Children.Add(listView.emptyView);
            innerListViewStackLayout.Children.Add(listView);


            return innerListViewStackLayout;

            #endregion
        }


        /// <summary>
        /// Function to trigger remove button event
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        async Task PushNotificationView_OnRemoveNotificationInstance(PushNotificationView item)
        {
            // Handles one row's remove command: asks for confirmation, awaits the page's remove
            // event with the row's record, then drops that record from the shared collection.
            bool isError = false;
            try
            {
                bool result = await Resolver.Resolve<IDialogs>().Confirm("Remove Notification", "Do you want to remove this notification?", "Yes", "No");                
                if (result)
                {
                    // With no subscriber nothing is removed from the collection, yet the Removed
                    // toast below is still shown and the list is rebuilt.
                    if (OnRemoveNotificationInstanceDO != null)
                    {
                        await OnRemoveNotificationInstanceDO(item.Notification);
                        notificationInstanceDOs.Remove(item.Notification);                        
                    }
                    UIUtils.ShowToast("Removed", "Notification Removed", ToastNotificationType.Success, 1000);
                }               
              }
            catch (System.Exception)
            {
                // The exception is not logged here; the warning toast is its only trace.
                isError = true;
            }

            // UpdateData runs whenever nothing threw, including when the user answered No.
            if (isError)
            {
                await UIUtils.ShowToastAsync("Failure", "Failed to remove notification", ToastNotificationType.Warning, 3000);
            }
            else
            {
                UpdateData();
            }
        }

        
    }

   
}
