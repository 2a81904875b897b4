/*
 * Stores push message data in SQLite with ID as the primary key, copying the title, notification,
 * instance and app IDs from the PushData model.
 */
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class PushDataDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Title { get; set; }
        public int NotificationID { get; set; }
        public int InstanceID { get; set; }
        public int AppID { get; set; }

        public PushDataDO()
        {
        }

        public PushDataDO(BraraTor.Data.Models.PushData data)
        {
            Title = data.Title;
            NotificationID = data.NotificationID;
            AppID = data.AppID;
            InstanceID = data.InstanceID;
        }
    }
}
