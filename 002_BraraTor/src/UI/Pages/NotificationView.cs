/*
 * Wraps one AppNotificationInstanceDO as a bindable list row. Title, message and description are
 * copied once from the record, while icon, background and title color follow the read state and
 * raise PropertyChanged so a bound cell redraws. Setting IsRead re-runs SetStyle, which takes
 * colors from AppTheme.Current and picks an icon by notification type and read state. The Cancel
 * command hands the row to whoever subscribed to OnRemoveNotificationInstance.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.ComponentModel;
using BraraTor.UI.Controls.Base;
using BraraTor.UI.Controls;
using BraraTor.Data.DO;
using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages.Base;
using BraraTor.UI.Utils;
using BraraTor.Logging;
using BraraTor.Data.Bindings;
using BraraTor.UI.Theme;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Define view attributes for Notification list
    /// </summary>
    public class NotificationView : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers return a Task that the Cancel command awaits; with several subscribers only the
        /// last one's task is awaited, as with any multicast Func.
        /// </summary>
        public event Func<NotificationView, Task> OnRemoveNotificationInstance;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Title, Message and Description are plain auto-properties that raise no PropertyChanged,
        /// so changing them after construction does not update a bound cell.
        /// </summary>
        public string Title { get; set; }

        public string Message { get; set; }

        public string Description { get; set; }

        private ImageSource icon;
        public ImageSource Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Icon"));
            }
        }

        /// <summary>
        /// Set only by the constructor and read by SetStyle for the notification type, so it must
        /// not be null.
        /// </summary>
        private AppNotificationInstanceDO notification;

        public AppNotificationInstanceDO Notification
        {
            get
            {
                return notification;
            }
        }
        private Color cellBackgroundColor;
        public Color CellBackgroundColor
        {
            get
            {
                return cellBackgroundColor;
            }
            set
            {
                cellBackgroundColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CellBackgroundColor"));
            }
        }

        private Color titleColor;

        public Color TitleColor
        {
            get
            {
                return titleColor;
            }
            set
            {
                titleColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TitleColor"));
            }
        }

        private bool isRead;
        public bool IsRead
        {
            get
            {
                return isRead;
            }
            // SetStyle runs before IsRead is announced, so the color and icon notifications are
            // raised first.
            set
            {
                isRead = value;
                SetStyle();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsRead"));
            }
        }

        public Command Cancel { get; set; }

        /// <summary>
        /// Example: Warning and unread give suffix red and name alert_red, returned as
        /// Images/alert_red.png on iOS and Windows Phone and alert_red on Android. A type outside
        /// the four cases leaves the name empty, giving Images/.png or an empty string.
        /// </summary>
        public string GetIcon(NotificationTypes type, bool isRead)
        {
            string suffix = isRead ? "grey" : "red";
            string icon_name = "";
            switch (type)
            {
                case NotificationTypes.Announcement:
                    icon_name = "greeting_" + suffix;
                    break;
                case NotificationTypes.Information:
                    icon_name = "info_" + suffix;
                    break;
                case NotificationTypes.Reminder:
                    icon_name = "reminder_" + suffix;
                    break;
                case NotificationTypes.Warning:
                    icon_name = "alert_" + suffix;
                    break;
            }
            return Device.OnPlatform("Images/" + icon_name + ".png", icon_name, "Images/" + icon_name + ".png");
        }

        /// <summary>
        /// Read rows get a transparent background and dark title; unread rows get the active
        /// background and accent title. It reads the isRead field, not the property.
        /// </summary>
        private void SetStyle()
        {
            if (isRead)
            {
                CellBackgroundColor = Color.Transparent;
                TitleColor = AppTheme.Current.DarkTextColor;
            }
            else
            {
                CellBackgroundColor = AppTheme.Current.ActiveBackgroundColor;
                TitleColor = AppTheme.Current.AccentColor;
            }
            Icon = ImageSource.FromFile(GetIcon((NotificationTypes)notification.NotificationType, isRead));
        }

        public NotificationView(AppNotificationInstanceDO notification, TaskScheduler uiTaskScheduler = null)
        {
            // The isRead field is assigned directly, bypassing the IsRead setter; the explicit
            // SetStyle call at the end then applies the colors and sets the icon again.
            this.notification = notification;
            this.Title = notification.Title;
            this.Message = notification.Message;
            this.Description = notification.Description;
            this.isRead = notification.IsRead;
            this.Icon = ImageSource.FromFile(GetIcon((NotificationTypes)notification.NotificationType, notification.IsRead));

            // The command checks for a subscriber first, so tapping remove on a row nobody listens
            // to does nothing.
            Cancel = new Command(async () =>
            {
                if (OnRemoveNotificationInstance != null)
                    await OnRemoveNotificationInstance(this);
            });
            
            SetStyle();

        }
    }
}
