/*
 * Wraps one PushNotificationDO as a bindable list row for MiraclePushNotificationCell. Title and
 * message are copied once from the record, and every row gets the same style: the active
 * background, accent title color and red reminder icon, whatever the record holds. Icon,
 * CellBackgroundColor and TitleColor raise PropertyChanged, and the Cancel command passes the row
 * to OnRemoveNotificationInstance, which PushNotificationPage subscribes for each wrapper it
 * builds.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using BraraTor.UI.Utils;
using BraraTor.UI.Controls;
using System.ComponentModel;
using BraraTor.UI.Theme;
using BraraTor.MMPServiceClient;
using BraraTor.Data.DO;
using BraraTor.UI.Controls.Base;

namespace BraraTor.UI.Pages
{
    /// <summary>
    ///  Define view attributes for Push Notification list
    /// </summary>
    public class PushNotificationView : INotifyPropertyChanged
    {
        /// <summary>
        /// The Cancel command awaits the Task the handler returns; the page's handler shows its
        /// dialog and rebuilds the list inside that task.
        /// </summary>
        public event Func<PushNotificationView, Task> OnRemoveNotificationInstance;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }

        public string Message { get; set; }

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
        /// Set only in the constructor; the page reads it back through Notification to pass the
        /// record on when a row is tapped or removed.
        /// </summary>
        private PushNotificationDO notification;

        public PushNotificationDO Notification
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

        public Command Cancel { get; set; }

        /// <summary>
        /// The suffix is fixed to red. Example: Reminder gives reminder_red, returned as
        /// Images/reminder_red.png on iOS and Windows Phone and reminder_red on Android; a type
        /// outside the four cases yields an empty name.
        /// </summary>
        public string GetIcon(NotificationTypes type)
        {
            string suffix = "red";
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
        /// Takes nothing from the record, so the result is the same for every row; the theme colors
        /// are read from AppTheme.Current at the time of the call.
        /// </summary>
        private void SetStyle()
        {
            CellBackgroundColor = AppTheme.Current.ActiveBackgroundColor;
            TitleColor = AppTheme.Current.AccentColor;
            Icon = ImageSource.FromFile(GetIcon(NotificationTypes.Reminder));
        }

        public PushNotificationView(PushNotificationDO notification, TaskScheduler uiTaskScheduler = null)
        {
            // A null record throws here, since its Title is read right away.
            this.notification = notification;
            this.Title = notification.Title;
            this.Message = notification.Message;
          
            // The icon is set here and again, to the same file, by SetStyle at the end.
            this.Icon = ImageSource.FromFile(GetIcon(NotificationTypes.Reminder));

            Cancel = new Command(async () =>
            {
                if (OnRemoveNotificationInstance != null)
                    await OnRemoveNotificationInstance(this);
            });

            SetStyle();

        }
    }
}
