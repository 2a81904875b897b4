/*
 * Holds a master/detail container page built from the service's data. The gesture flag is a stored
 * column, while the master and detail pages are marked Ignore and live only in memory. Children is
 * rebuilt from those two properties on every get, so assigning either page changes it at once.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Master/detail container: its children are the master page, then the detail page.
    /// </summary>
    public class MasterDetailPageDO : AppPageDO
    {
        [Ignore]
        public PageDO MasterPage { get; set; }
        [Ignore]
        public PageDO DetailPage { get; set; }
        public bool IsGestureEnabled { get; set; }

        /// <summary>
        /// A missing page still takes its slot as null, so Children always has two entries.
        /// </summary>
        [Ignore]
        public override List<PageDO> Children { get { return new List<PageDO>() { MasterPage, DetailPage }; } }

        public MasterDetailPageDO()
        {
        }

        public MasterDetailPageDO(MMPServiceClient.MasterDetailPage masterDetailPage, bool isLogin) : base(masterDetailPage, isLogin)
        {
            IsGestureEnabled = masterDetailPage.isGestureEnabled;
            if (masterDetailPage.masterPage != null)
            {
                MasterPage = new PageDO(masterDetailPage.masterPage);
            }
            if (masterDetailPage.detailPage != null)
            {
                DetailPage = new PageDO(masterDetailPage.detailPage);
            }
        }
    }
}
