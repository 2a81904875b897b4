using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Navigation container: RootPage is shown first, Pages are its pages in server order.
    /// </summary>
    public class NavigationPageDO : AppPageDO
    {
        [Ignore]
        public List<PageDO> Pages { get; set; }
        [Ignore]
        public PageDO RootPage { get; set; }
        public bool HasNavigationBar { get; set; }
        public string BackButtonTitle { get; set; }

        [Ignore]
        public override List<PageDO> Children { get { return Pages; } }

        public NavigationPageDO()
        {
        }

        public NavigationPageDO(MMPServiceClient.NavigationPage navigationPage, bool isLogin) : base(navigationPage, isLogin)
        {
            HasNavigationBar = navigationPage.hasNavigationBar;
            BackButtonTitle = navigationPage.backButtonTitle;
            Pages = new List<PageDO>();
            if (navigationPage.pages != null)
            {
                foreach (MMPServiceClient.Page p in navigationPage.pages)
                {
                    Pages.Add(new PageDO(p));
                }
            }
            // The root page is one of Pages when the server lists it there, so both share one
            // instance.
            if (navigationPage.rootPage != null)
            {
                RootPage = Pages.Find(p => p.PageID == navigationPage.rootPage.pageID);
                if (RootPage == null)
                {
                    RootPage = new PageDO(navigationPage.rootPage);
                    Pages.Insert(0, RootPage);
                }
            }
        }
    }
}
