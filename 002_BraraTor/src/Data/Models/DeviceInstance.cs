/*
 * Plain data holder for one device: its IDs, type, service type, token, OS version and optional
 * creation and modification times.
 */
using System;

namespace BraraTor.Data.Models
{
    public class DeviceInstance
    {
        public int ID { get; set; }
        public int? AppID { get; set; }
        public string DeviceID { get; set; }
        public string Type { get; set; }
        public string ServiceType { get; set; }
        public string Token { get; set; }
        public string OSVersion { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? ModifiedOn { get; set; }
    }
}
