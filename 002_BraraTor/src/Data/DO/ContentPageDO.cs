/*
 * Single-page container: Children wraps Page in a fresh one-item list on every read, and Page
 * stays null when the service content page has none, in which case that list holds null.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    public class ContentPageDO : AppPageDO
    {
        [Ignore]
        public PageDO Page { get; set; }
        [Ignore]
        public override List<PageDO> Children { get { return new List<PageDO>() { Page}; } }
        public ContentPageDO()
        {  
        }

        public ContentPageDO(MMPServiceClient.ContentPage contentPage, bool isLogin) : base(contentPage, isLogin)
        {
            if (contentPage.page != null)
            {
                Page = new PageDO(contentPage.page);
            }
        }
    }
 }
