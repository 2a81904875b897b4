/*
 * Turns a service CategoryPage into a row that SQLite.Net can store. Its scalar fields are copied
 * one to one, and each service permission is wrapped in a PermissionDO.
 */
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
    using System.Collections.Generic;

    public class AppCategoryPageDO
    {
        public AppCategoryPageDO()
        {
        }

        /// <summary>
        /// After this constructor Permissions is never null, because a null service permission list
        /// leaves it as an empty list.
        /// </summary>
        public AppCategoryPageDO(CategoryPage categoryPage)
        {
            this.PageID = categoryPage.pageID;
            this.IsVisible = categoryPage.categoryVisible;
            this.ID = categoryPage.ID;
            this.CategoryID = categoryPage.categoryID;
            this.PageTitle = categoryPage.pageTitle;
            this.PageOrder = categoryPage.pageOrder;

            this.Permissions = new List<PermissionDO>();
            if (categoryPage.permissions != null)
            {
                foreach (var permission in categoryPage.permissions)
                {
                    this.Permissions.Add(new PermissionDO(permission));
                }
            }
        }

        [PrimaryKey]
        public int ID { get; set; }

        public bool IsVisible { get; set; }

        public int PageID { get; set; }

        public int CategoryID { get; set; }

        public int PageOrder { get; set; }

        public string PageTitle { get; set; }

        /// <summary>
        /// SQLite.Net skips this property, so a row read back from the database through the
        /// parameterless constructor has Permissions null.
        /// </summary>
        [Ignore]
        public List<PermissionDO> Permissions { get; set; }
    }
}
