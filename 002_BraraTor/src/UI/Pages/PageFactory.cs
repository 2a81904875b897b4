/*
 * Creates a new page on each call and caches none. Only GetCategoryPage attaches handlers: it adds
 * the caller's category handlers to the page's events and sends each toolbar click to one of five
 * handlers, chosen by the item's text. The other methods return a fresh page with nothing
 * attached.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraraTor.Data;
using BraraTor.Data.DO;
using Xamarin.Forms;

namespace BraraTor.UI.Pages
{
    /// <summary>
    /// Builds the app's own screens with their events handed to the given handlers.
    /// </summary>
    public static class PageFactory
    {
        /// <summary>
        /// The home screen after login; its toolbar items go to the handler of the same name.
        /// </summary>
        public static Page GetCategoryPage(AppMetaDataDO metaData, ObservableCollection<AppCategoryDO> categories,
            Func<AppCategoryDO, Page, Task> onCategoryClicked, Func<string, Task<bool>> onCategoryUpdate,
            Func<Page, Task> onNotifications, Func<Page, Task> onDrafts, Func<Page, Task> onSync,
            Func<Page, Task> onSettings, Func<Page, Task> onTasks, TaskScheduler uiTaskScheduler)
        {
            var page = new CategoryPage(metaData, categories, uiTaskScheduler);
            // Handlers are added with +=, and each call builds its own page, so repeated calls
            // never stack handlers on one page.
            page.OnCategoryClicked += onCategoryClicked;
            page.OnCategoryUpdate += onCategoryUpdate;
            page.OnToolbarItemClicked += async (sender, item) =>
            {
                // Matching is exact and case-sensitive. An item text not listed here, such as
                // "Notifications", runs no handler.
                switch (item)
                {
                    case "Tasks":
                        // The page that raised the click is passed on, so a handler can navigate
                        // from it.
                        await onTasks(sender);
                        break;
                    case "Notification":
                        await onNotifications(sender);
                        break;
                    case "Drafts":
                        await onDrafts(sender);
                        break;
                    case "Sync":
                        await onSync(sender);
                        break;
                    case "Settings":
                        await onSettings(sender);
                        break;
                }
            };
            return page;
        }

        public static LoadingPage GetAppLoadingPage()
        {
            return new LoadingPage();
        }

        public static IntroPage GetAppIntroPage()
        {
            return new IntroPage();
        }

        public static GetAppIDPage GetAppIDInputPage()
        {
            return new GetAppIDPage();
        }

        /// <summary>
        /// The screen shown once nobody is logged in.
        /// </summary>
        public static Page GetLogoutPage()
        {
            // Signing out shows a new login page.
            return new LoginPage();
        }
    }
}
