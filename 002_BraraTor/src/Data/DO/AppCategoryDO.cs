using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    /// <summary>
    /// Local copy of a category of the app's home page. A category with a LandingPageID opens that
    /// page; otherwise it lists its pages.
    /// </summary>
    public class AppCategoryDO
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int AppID { get; set; }
        public string CategoryName { get; set; }
        public int CategoryOrder { get; set; }
        public bool Active { get; set; }
        public string IconUri { get; set; }
        public int LandingPageID { get; set; }

        /// <summary>
        /// Not stored with the category; the pages and permissions are rows of their own.
        /// </summary>
        [Ignore]
        public ObservableCollection<AppCategoryPageDO> Pages { get; set; }
        [Ignore]
        public List<PermissionDO> Permissions { get; set; }

        public AppCategoryDO()
        {
        }

        public AppCategoryDO(AppCategory category)
        {
            ID = category.ID;
            AppID = category.appID;
            CategoryName = category.categoryName;
            CategoryOrder = category.categoryOrder;
            Active = category.active;
            IconUri = category.iconUri;
            LandingPageID = category.landingPageID;

            Pages = new ObservableCollection<AppCategoryPageDO>();
            if (category.pages != null)
            {
                foreach (var page in category.pages)
                {
                    Pages.Add(new AppCategoryPageDO(page));
                }
            }
            Permissions = new List<PermissionDO>();
            if (category.permissions != null)
            {
                foreach (var permission in category.permissions)
                {
                    Permissions.Add(new PermissionDO(permission));
                }
            }
        }
    }
}
