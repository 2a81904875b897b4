/*
 * Holds an app's metadata as a record for the SQLite.Net store, built from the service's
 * AppMetaData by the second constructor. Only the primary key, category view type, sync retention
 * span, download flags, button-visibility flags, nav-bar colour hex strings and timestamp are
 * table columns. Every [Ignore] member, meaning app info, categories, settings, entities, pages,
 * the login page, assets and the derived Color properties, is filled by that constructor and is
 * not stored in this table. FindPage searches the pages built there, so it relies on AppPages
 * having been set first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class AppMetaDataDO
    {
        [PrimaryKey]
        public int AppID { get; set; }
        public int CategoryViewType { get; set; }

        [Ignore]
        public AppInfoDO App { get; set; }

        [Ignore]
        public ObservableCollection<AppCategoryDO> AppCategories { get; set; }
        [Ignore]
        public ObservableCollection<AppSettingDO> AppSettings { get; set; }
        [Ignore]
        public ObservableCollection<AppEntityDO> AppEntities { get; set; }
        [Ignore]
        public List<AppPageDO> AppPages { get; set; }
        [Ignore]
        public ContentPageDO LoginPage { get; set; }
        [Ignore]
        public ObservableCollection<AssetDO> Assets { get; set; }

        /// <summary>
        /// The service constructor never assigns this, so objects built from the service keep the
        /// default span.
        /// </summary>
        public TimeSpan KeepSyncedSubmissionsFor { get; set; }

        /// <summary>
        /// These download flags are plain stored columns; the service constructor leaves them
        /// false.
        /// </summary>
        public bool EntitiesDownloaded { get; set; }
        public bool AssetsDownloaded { get; set; }
        public bool NotificationsDownloaded { get; set; }

        /// <summary>
        /// The backing fields give local sync and most visibility flags a true default for objects
        /// made with the parameterless constructor; ShowTasksButton alone defaults to false.
        /// </summary>
        private bool enableLocalEntitySync = true;
        public bool EnableLocalEntitySync { get { return enableLocalEntitySync; } set { enableLocalEntitySync = value; } }

        private bool showDraftsButton = true;
        public bool ShowDraftsButton { get { return showDraftsButton; } set { showDraftsButton = value; } }

        private bool showNotificationsButton = true;
        public bool ShowNotificationsButton { get { return showNotificationsButton; } set { showNotificationsButton = value; } }

        private bool showSyncButton = true;
        public bool ShowSyncButton { get { return showSyncButton; } set { showSyncButton = value; } }

        private bool showSettingsButton = true;
        public bool ShowSettingsButton { get { return showSettingsButton; } set { showSettingsButton = value; } }

        private bool showTasksButton;
        public bool ShowTasksButton { get { return showTasksButton; } set { showTasksButton = value; } }

        /// <summary>
        /// Default hex strings; the service constructor reassigns these same defaults explicitly
        /// before checking the server's values.
        /// </summary>
        private string navBarBackgroundColorHex = "#214198";
        public string NavBarBackgroundColorHex { get { return navBarBackgroundColorHex; } set { navBarBackgroundColorHex = value; } }

        /// <summary>
        /// Recomputed from the stored hex on each get, so only the string is kept as a column.
        /// </summary>
        [Ignore]
        public Color NavBarBackgroundColor { get {return Color.FromHex(navBarBackgroundColorHex);}}

        private string navBarForegroundColorHex = "#FFFFFF";
        public string NavBarForegroundColorHex { get { return navBarForegroundColorHex; } set { navBarForegroundColorHex = value; } }

        [Ignore]
        public Color NavBarForegroundColor { get {return Color.FromHex(navBarForegroundColorHex);}}

        public DateTime LastUpdated { get; set; }


        /// <summary>
        /// Leaves every [Ignore] collection null, so FindPage needs AppPages to be assigned before
        /// use.
        /// </summary>
        public AppMetaDataDO()
        {
        }

        /// <summary>
        /// Copies the service data into this object and into a new DO for each nested item.
        /// </summary>
        public AppMetaDataDO(MMPServiceClient.AppMetaData appMetaData)
        {
            this.AppID = appMetaData.app.appID;
            this.CategoryViewType = (int)appMetaData.categoryViewType;
            this.App = new AppInfoDO(appMetaData.app);

            // The login page is built before the page list with isLogin true, so the matching
            // entry in the page loop can reuse this instance.
            if (appMetaData.loginPage != null)
            {
                LoginPage = new ContentPageDO(appMetaData.loginPage, true);
            }

            AppCategories = new ObservableCollection<AppCategoryDO>();
            AppSettings = new ObservableCollection<AppSettingDO>();
            foreach (MMPServiceClient.AppCategory c in appMetaData.appCategories)
            {
                AppCategories.Add(new AppCategoryDO(c));
            }
            foreach (MMPServiceClient.AppSetting s in appMetaData.appSettings)
            {
                AppSettings.Add(new AppSettingDO(s));
            }

            AppEntities = new ObservableCollection<AppEntityDO>();
            foreach (MMPServiceClient.Entity e in appMetaData.appEntites)
            {
                AppEntities.Add(new AppEntityDO(e));
            }

            AppPages = new List<AppPageDO>();
            // Each service page is mapped to the DO for its runtime type, checking NavigationPage,
            // MasterDetailPage, CarouselPage and TabbedPage before ContentPage; a page of any
            // other type is skipped, and every new DO here gets isLogin false.
            foreach (MMPServiceClient.AppPage p in appMetaData.appPages)
            {
                if (p is MMPServiceClient.NavigationPage)
                {
                    AppPages.Add(new NavigationPageDO(p as MMPServiceClient.NavigationPage, false));
                }
                else if (p is MMPServiceClient.MasterDetailPage)
                {
                    AppPages.Add(new MasterDetailPageDO(p as MMPServiceClient.MasterDetailPage, false));
                }
                else if (p is MMPServiceClient.CarouselPage)
                {
                    AppPages.Add(new CarouselPageDO(p as MMPServiceClient.CarouselPage, false));
                }
                else if (p is MMPServiceClient.TabbedPage)
                {
                    AppPages.Add(new TabbedPageDO(p as MMPServiceClient.TabbedPage, false));
                }
                else if (p is MMPServiceClient.ContentPage)
                {
                    // When a content page has the login page's ID, the LoginPage object itself is
                    // added, so AppPages and LoginPage share one instance and that entry keeps
                    // IsLogin true.
                    if (LoginPage != null && p.appPageID == LoginPage.AppPageID)
                    {
                        AppPages.Add(LoginPage);
                    }
                    else
                    { 
                        AppPages.Add(new ContentPageDO(p as MMPServiceClient.ContentPage, false));
                    }
                }
            }
            Assets = new ObservableCollection<AssetDO>();
            foreach (MMPServiceClient.Asset asset in appMetaData.assets)
            {
                Assets.Add(new AssetDO(asset));
            }
            // The app record's button flags replace the field defaults, so ShowTasksButton can
            // become true here and the others false.
            this.ShowTasksButton = appMetaData.app.showTaskButton;
            this.ShowDraftsButton = appMetaData.app.showDraftButton;
            this.ShowNotificationsButton = appMetaData.app.showNotificationButton;
            this.ShowSettingsButton = appMetaData.app.showSettingsButton;
            this.ShowSyncButton = appMetaData.app.showSyncButton;
            // Reset to the defaults, then each colour is replaced only if the server string is
            // non-empty and Color.FromHex returns without throwing; any exception is swallowed and
            // the default stays. For example, an empty navigationBarBackgroundColor keeps the
            // default background hex.
            NavBarBackgroundColorHex = "#214198";
            NavBarForegroundColorHex = "#FFFFFF";
            if (!string.IsNullOrEmpty(appMetaData.app.navigationBarBackgroundColor))
            {
                try
                {
                    // The parsed Color is discarded; the call serves only to test the string
                    // before it is stored.
                    Xamarin.Forms.Color c = Xamarin.Forms.Color.FromHex(appMetaData.app.navigationBarBackgroundColor);
                    NavBarBackgroundColorHex = appMetaData.app.navigationBarBackgroundColor;
                }
                catch { }
            }
            if (!string.IsNullOrEmpty(appMetaData.app.navigationBarForegroundColor))
            {
                try
                {
                    Xamarin.Forms.Color c = Xamarin.Forms.Color.FromHex(appMetaData.app.navigationBarForegroundColor);
                    NavBarForegroundColorHex = appMetaData.app.navigationBarForegroundColor;
                }
                catch { }
            }
            this.EnableLocalEntitySync = appMetaData.app.enableLocalEntitySync;
            // LastUpdated takes the service's timestamp rather than a local clock value.
            this.LastUpdated = appMetaData.timeStamp;
        }

        /// <summary>
        /// Walks every container's Children in list order and returns the first PageDO whose PageID
        /// matches, or null when none does. Each ContentPageDO builds a fresh one-item list on each
        /// call.
        /// </summary>
        public PageDO FindPage (int pageID)
        {
            foreach (AppPageDO p in this.AppPages)
            {
                foreach (PageDO pg in p.Children)
                {
                    if (pg.PageID == pageID)
                    {
                        return pg;
                    }
                }
            }
            return null;
        }
    }
}
