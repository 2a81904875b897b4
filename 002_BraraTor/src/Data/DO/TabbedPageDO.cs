/*
 * Carries a tabbed page's current page and tab list, each wrapped as a PageDO from the service
 * TabbedPage, and exposes the tabs as the page's children.
 */
using System.Collections.Generic;

using BraraTor.MMPServiceClient;
using BraraTor.UI.Pages.Dynamic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace BraraTor.Data.DO
{
    public class TabbedPageDO : AppPageDO
    {
        public TabbedPageDO()
        { }

        public TabbedPageDO(MMPServiceClient.TabbedPage tabbedPage, bool isLogin) : base(tabbedPage, isLogin)
        {
            // CurrentPage stays null when the service sends none; tabPages must not be null, or
            // the loop below throws.
            if (tabbedPage.currentPage != null)
            {
                CurrentPage = new PageDO(tabbedPage.currentPage);
            }

            TabPages = new List<PageDO>();
            foreach (var tab in tabbedPage.tabPages)
            {
                TabPages.Add(new PageDO(tab));
            }
        }

        [Ignore]
        public PageDO CurrentPage { get; set; }

        [Ignore]
        public List<PageDO> TabPages { get; set; }

        [Ignore]
        public override List<PageDO> Children
        {
            get { return TabPages; }
        }


    }
}
