/*
 * Wraps an app category record for display, copying its name and resolving its icon once at
 * construction; Dispose releases both held references.
 */
using BraraTor.BL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    public class CategoryView : IDisposable
    {
        private Data.DO.AppCategoryDO categoryDO;
        private ImageSource icon;

        public string Name { get; set; }

        public ImageSource Icon
        {
            get
            {
                return icon;
            }

            set
            {
                icon = value;
            }
        }

        public Data.DO.AppCategoryDO CategoryDO
        {
            get
            {
                return categoryDO;
            }
        }

        public CategoryView(Data.DO.AppCategoryDO categoryDO, TaskScheduler uiTaskScheduler)
        {
            this.categoryDO = categoryDO;
            Name = categoryDO.CategoryName;
            // The icon is looked up by the category's app ID and icon URI, so later changes to the
            // record do not update it.
            Icon = AssetManager.ResolveFile(categoryDO.AppID, categoryDO.IconUri);
        }

        public void Dispose()
        {
            // After Dispose, CategoryDO and Icon return null, while Name keeps its value.
            categoryDO = null;
            icon = null;
        }
    }
}
