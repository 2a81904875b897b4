using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of the app's own record. A LandingPageID above 0 is shown after login instead
    /// of the categories.
    /// </summary>
    public class AppInfoDO
    {
        [PrimaryKey]
        public int AppID { get; set; }
        public string AppCode { get; set; }
        public string AppName { get; set; }
        public string AppIcon { get; set; }
        public int LandingPageID { get; set; }
        public int SuiteID { get; set; }
        public bool AllowAutoUpdates { get; set; }

        public AppInfoDO()
        {
        }

        public AppInfoDO(App app)
        {
            AppID = app.appID;
            AppCode = app.appCode;
            AppName = app.appName;
            AppIcon = app.appIconUri;
            LandingPageID = app.landingPageID;
            SuiteID = app.suiteID;
            AllowAutoUpdates = app.allowAutoUpdates;
        }
    }
}
