using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using BraraTor.BL;
using BraraTor.Data.Bindings;
using BraraTor.Droid.Platform.FCMClient;
using BraraTor.UI.Pages;
using Firebase.Messaging;
using Xunit;

namespace BraraTor.Tests.App
{
    /// <summary>
    /// The app's notifications (getAppNotifications, TriggerAppNotificationsIfAny, raised through
    /// INotification), the notification page, and a push message tapped in the status bar.
    /// </summary>
    [Collection(AppFixture.Collection)]
    public class NotificationTests
    {
        readonly AppFixture app;

        public NotificationTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>The id of the notification with this title in the status bar, or null.</summary>
        static int? InStatusBar(string title) => Host.Notifications.Where(n => n.Value.Title == title).Select(n => (int?)n.Key).FirstOrDefault();

        static async Task ToolbarPage(string item, string page)
        {
            await Screen.Tap(item);
            await AppFixture.WaitForPage(page);
        }

        [Fact]
        public async Task AnAppNotificationWhoseConditionHoldsIsRaisedListedOpenedAndRemoved()
        {
            // "Urgent orders" holds while the app has orders: sync them, then the background service's ping
            // (what MiracleBackgroundService does at each tick) gets, triggers and raises it.
            await AppSteps.LoggedIn(app, "anna", "anna123");
            await ToolbarPage("Sync", "Sync");
            await SyncTests.TapInRow("listViewId", "Orders", "buttonSyncId");
            int? raised = await AppFixture.WaitFor(async () =>
            {
                await AppController.GetInstance().BackgroundServicePing();
                return InStatusBar("Urgent orders");
            }, "the notification in the status bar");

            await Screen.Open(raised.Value);
            await AppFixture.WaitForPage("Orders");
            await Screen.Back();
            await AppSteps.CategoryPage(app);

            await ToolbarPage("Notification", "Notifications");
            var orders = await Host.Invoke(() => DataContext.GetInstance().Entity["Orders"]);
            await Screen.Tap("Urgent orders");
            await AppFixture.WaitForPage("Orders");
            // Its "Orders" sync runs while the page opens: the open list shows the synced rows.
            await AppFixture.WaitFor(() => Host.Invoke(() => DataContext.GetInstance().Entity["Orders"] != orders), "the orders to sync");
            await AppFixture.WaitForView("orderList#0", 10);
            await Screen.Back();
            await AppFixture.WaitForPage("Notifications");

            await SyncTests.TapInRow("notificationListId", "Urgent orders", "buttonRemoveId");
            await Screen.Choose((await AppFixture.WaitForDialog("remove this notification")).Choices.ToList().IndexOf("Yes"));
            await AppFixture.WaitFor(async () => await Screen.Find("Urgent orders") == null, "the notification to go");

            await Screen.Tap("btnRemoveAllId");
            await Screen.Choose((await AppFixture.WaitForDialog("remove all the notifications")).Choices.ToList().IndexOf("Yes"));
            await AppFixture.WaitForView("NO NOTIFICATIONS IN THE LIST");
            Assert.Empty(await Host.Invoke(() => BraraTor.Data.Bindings.DataContext.GetInstance().Notifications.ToList()));
        }

        [Fact]
        public async Task ATappedPushMessageOpensItsTarget()
        {
            await AppSteps.LoggedIn(app, "anna", "anna123");
            var push = app.Server.Store.PushMessages[0];
            var data = new Dictionary<string, string>
            {
                { "Title", push.Title }, { "Message", push.Message }, { "NotificationID", push.NotificationID.ToString() },
                { "InstanceID", push.Id.ToString() }, { "AppID", push.AppID.ToString() }
            };
            // Firebase hands the message to the app's messaging service, which posts it to the status bar.
            await Host.Invoke(() => new MyFirebaseMessagingService().OnMessageReceived(new RemoteMessage("MMP", data)));
            int? posted = await AppFixture.WaitFor(() => Task.FromResult(InStatusBar(push.Title)), "the push in the status bar");

            await Screen.Open(posted.Value);
            // A push of a type with no page of its own opens the notification page (HandlePushNotificationClick).
            var page = await AppFixture.WaitForPage("Notifications");
            Assert.IsType<NotificationPage>(page);
            await AppFixture.WaitForView(push.Title);
            await Screen.Back();
        }
    }
}
