using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of a form page. The metadata lists pages with their properties only; the layouts
    /// come with the page's own download, which also sets LocallyAvailable. Version is the version
    /// held here, ServerVersion the newest one the server announced.
    /// </summary>
    public class PageDO
    {
        [PrimaryKey]
        public int PageID { get; set; }
        public int AppID { get; set; }
        public int AppPageID { get; set; }
        public string PageName { get; set; }
        public string PageTitle { get; set; }
        public string PageType { get; set; }
        public int PageOrder { get; set; }
        public bool IsActive { get; set; }
        public bool AllowClone { get; set; }
        public string BackgroundColor { get; set; }
        public string BackgroundImage { get; set; }
        public int Opacity { get; set; }
        public bool ConfirmOnClose { get; set; }
        public bool PreLoad { get; set; }
        public bool ShowLoader { get; set; }
        public bool AutoSaveInDraft { get; set; }
        public bool ShowSaveDraftButton { get; set; }
        public int Version { get; set; }
        public int ServerVersion { get; set; }
        public DateTime LastUpdated { get; set; }
        public bool LocallyAvailable { get; set; }

        [Ignore]
        public List<PageLayoutDO> PageLayouts { get; set; }
        [Ignore]
        public List<PageConnectorDO> Connectors { get; set; }
        [Ignore]
        public List<ActionDO> Actions { get; set; }
        [Ignore]
        public List<PermissionDO> Permissions { get; set; }

        public PageDO()
        {
        }

        public PageDO(MMPServiceClient.Page page)
        {
            PageID = page.pageID;
            AppID = page.appID;
            AppPageID = page.appPageID;
            PageName = page.pageName;
            PageTitle = page.pageTitle;
            PageType = page.pageType;
            PageOrder = page.pageOrder;
            IsActive = page.active;
            AllowClone = page.allowClone;
            BackgroundColor = page.backgroundColor;
            BackgroundImage = page.backgroundImage;
            Opacity = page.opacity;
            ConfirmOnClose = page.confirmOnClose;
            PreLoad = page.preLoad;
            ShowLoader = page.showLoader;
            AutoSaveInDraft = page.autoSaveInDraft;
            ShowSaveDraftButton = page.showSaveDraftButton;
            Version = page.version;
            ServerVersion = page.version;
            LastUpdated = page.timeStamp;

            // Layouts are the page's top controls, so they are parented to the page.
            PageLayouts = (page.pageLayouts ?? new List<MMPServiceClient.PageLayout>()).Select(l => (PageLayoutDO)ControlDO.ToControlDO(l, page.pageID)).ToList();
            Connectors = (page.connectors ?? new List<MMPServiceClient.PageConnector>()).Select(c => new PageConnectorDO(c)).ToList();
            Actions = (page.actions ?? new List<MMPServiceClient.Action>()).Select(a => new ActionDO(a)).ToList();
            Permissions = (page.permissions ?? new List<MMPServiceClient.Permission>()).Select(p => new PermissionDO(p)).ToList();
        }

        /// <summary>
        /// Takes over another copy of the same page, for example a newer download, keeping this
        /// instance so that the metadata holding it sees the change. With deep the layouts,
        /// connectors, actions and permissions are taken as well.
        /// </summary>
        public void UpdatePropertiesFrom(PageDO page, bool deep)
        {
            AppID = page.AppID;
            AppPageID = page.AppPageID;
            PageName = page.PageName;
            PageTitle = page.PageTitle;
            PageType = page.PageType;
            PageOrder = page.PageOrder;
            IsActive = page.IsActive;
            AllowClone = page.AllowClone;
            BackgroundColor = page.BackgroundColor;
            BackgroundImage = page.BackgroundImage;
            Opacity = page.Opacity;
            ConfirmOnClose = page.ConfirmOnClose;
            PreLoad = page.PreLoad;
            ShowLoader = page.ShowLoader;
            AutoSaveInDraft = page.AutoSaveInDraft;
            ShowSaveDraftButton = page.ShowSaveDraftButton;
            Version = page.Version;
            ServerVersion = page.ServerVersion;
            LastUpdated = page.LastUpdated;
            if (deep)
            {
                PageLayouts = page.PageLayouts;
                Connectors = page.Connectors;
                Actions = page.Actions;
                Permissions = page.Permissions;
            }
        }
    }
}
