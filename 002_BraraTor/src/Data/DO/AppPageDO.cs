/*
 * Abstract base for the app's top-level page containers, storing the app page ID, owning app ID
 * and login flag. Each subclass exposes its PageDO list through Children, which
 * AppMetaDataDO.FindPage walks.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public abstract class AppPageDO
    {
        [PrimaryKey]
        public int AppPageID { get; set; }
        public int AppID { get; set; }
        public bool IsLogin { get; set; }
        [Ignore]
        public abstract List<PageDO> Children { get; }
        public AppPageDO()
        {
        }

        public AppPageDO(MMPServiceClient.AppPage appPage, bool isLogin)
        {
            AppID = appPage.appID;
            AppPageID = appPage.appPageID;
            IsLogin = isLogin;
        }

    }
}
