/*
 * Holds a notification's title, message and numeric IDs, either set directly or read from a string
 * dictionary.
 */
using System.Collections.Generic;
using Plugin.Permissions;

namespace BraraTor.Data.Models
{
    public class PushData
    {
        public string Title { set; get; }
        public string Message { set; get; }
        public int NotificationID { set; get; }
        public int InstanceID { set; get; }
        public int AppID { set; get; }
        public PushData() { }
        /// <summary>
        /// All five keys must be present; a missing key throws KeyNotFoundException, and a
        /// non-integer ID value throws FormatException from int.Parse.
        /// </summary>
        public PushData(IDictionary<string, string> dictionary)
        {
            Title   = dictionary["Title"];
            Message = dictionary["Message"];
            NotificationID = int.Parse(dictionary["NotificationID"]);
            InstanceID = int.Parse(dictionary["InstanceID"]);
            AppID = int.Parse(dictionary["AppID"]);
        }
    }
}
