/*
 * Holds an application's configuration as plain auto-properties: service and content URLs,
 * per-platform keys, version numbers, ping and sync intervals, attachment size limits,
 * anonymous-user names and store links. Nothing here validates or derives values.
 */
namespace BraraTor.Data.Models
{
    public class Application
    {
        /// <summary>
        /// Every property is a bare auto-property, so strings start null and numbers start 0 until
        /// a caller assigns them.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        public string Code
        {
            get;
            set;
        }

        public string InstanceUrl
        {
            get;
            set;
        }
        public string DataInstanceUrl
        {
            get;
            set;
        }

        public string FileUploadUrl
        {
            get;
            set;
        }

        public string AssetCDNUrl
        {
            get;
            set;
        }
        public string MMPNotificationsAPIUrl
        {
            get;
            set;
        }
        public string MiracleStudioUrl
        {
            get;
            set;
        }

        public string AppCenterIOSKey
        {
            get;
            set;
        }
        public string AppCenterAndroidKey
        {
            get;
            set;
        }
        public string AppCenterWindowsKey
        {
            get;
            set;
        }
        public bool MetaDataBundled
        {
            get;
            set;
        }
        public string VersionName
        {
            get;
            set;
        }

        public int VersionCode
        {
            get;
            set;
        }

        public string ServiceVersion
        {
            get;
            set;
        }
        public string NotificationServiceVersion
        {
            get;
            set;
        }

        public int SchemaVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Both ping frequencies are plain ints, with no unit or range enforced here.
        /// </summary>
        public int ServicePingFrequency { get; set; }
        public int ServerPingFrequency { get; set; }

        public string AnonymousUserDisplayName { get; set; }
        public string AnonymousUserFirstName { get; set; }
        public string AnonymousUserLastName { get; set; }

        /// <summary>
        /// The size limits and the sync interval are plain ints; nothing in this class checks them
        /// against each other or against any file size.
        /// </summary>
        public int FileSizeLimitInMB { get; set; }
        public int TotalAttachmentSizeLimitInMB { get; set; }
        public int SyncStatusCheckInterval { get; set; }

        public string StoreiOSURL { get; set; }
        public string StoreAndroidURL { get; set; }
        public string StoreUwpURL { get; set; }
    }
}
