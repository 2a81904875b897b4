/*
 * Maps apps, pages and pending submissions to file names built from their IDs. Loading, saving,
 * existence checks and deletion are handed to the FileDatabase base through LoadObject,
 * SaveObject, RecordExists and DeleteRecord. Callers share one instance obtained from GetInstance.
 */
using System.Threading.Tasks;
using BraraTor.Data.DO;

namespace BraraTor.Data
{
    /// <summary>
    /// The app's metadata, its pages and the data of pending submissions, one JSON file each in
    /// the app's private folder.
    /// </summary>
    public class MiracleFileDatabase : FileDatabase
    {
        private static MiracleFileDatabase instance;

        /// <summary>
        /// The instance is created on the first call and returned unchanged on every later call.
        /// </summary>
        public static MiracleFileDatabase GetInstance()
        {
            if (instance == null)
            {
                instance = new MiracleFileDatabase();
            }
            return instance;
        }

        /// <summary>
        /// Example: app 5 gives "App_5.json".
        /// </summary>
        private static string AppFileName(int appID)
        {
            return string.Format("App_{0}.json", appID);
        }

        /// <summary>
        /// Example: app 5, page 12 gives "App_5_Page_12.json"; a page's file name starts with its
        /// app's ID.
        /// </summary>
        private static string PageFileName(int appID, int pageID)
        {
            return string.Format("App_{0}_Page_{1}.json", appID, pageID);
        }

        /// <summary>
        /// Example: app 5, submission 900 gives "App_5_Pending_900.json".
        /// </summary>
        private static string PendingSubmissionFileName(int appID, long id)
        {
            return string.Format("App_{0}_Pending_{1}.json", appID, id);
        }

        /// <summary>
        /// The stored metadata of the app; null when none is stored.
        /// </summary>
        public Task<AppMetaDataDO> LoadApp(int appID, bool isBackground = false, LoginUserDO loggedInUser = null)
        {
            return LoadObject<AppMetaDataDO>(AppFileName(appID));
        }

        public Task SaveApp(AppMetaDataDO metaData)
        {
            // The name comes from metaData.AppID, so saving replaces whatever LoadApp reads for
            // that ID.
            return SaveObject(metaData, AppFileName(metaData.AppID));
        }

        public bool DeleteApp(AppMetaDataDO metaData)
        {
            // Returns the base DeleteRecord result for the app's file.
            return DeleteRecord(AppFileName(metaData.AppID));
        }

        public Task<PageDO> LoadPage(int appID, int pageID)
        {
            return LoadObject<PageDO>(PageFileName(appID, pageID));
        }

        public Task SavePage(PageDO page)
        {
            return SaveObject(page, PageFileName(page.AppID, page.PageID));
        }

        /// <summary>
        /// Only the page's AppID and PageID are used, so the answer concerns the file for that
        /// pair, not its contents.
        /// </summary>
        public bool PageExists(PageDO page)
        {
            return RecordExists(PageFileName(page.AppID, page.PageID));
        }

        public bool DeletePage(PageDO page)
        {
            return DeleteRecord(PageFileName(page.AppID, page.PageID));
        }

        public Task<PendingSubmissionDataDO> LoadPendingSubmissionDataDO(int appID, long id)
        {
            return LoadObject<PendingSubmissionDataDO>(PendingSubmissionFileName(appID, id));
        }

        public Task SavePendingSubmissionDataDO(PendingSubmissionDataDO data)
        {
            // Saving a second record with the same AppID and ID writes to the same file name.
            return SaveObject(data, PendingSubmissionFileName(data.AppID, data.ID));
        }
    }
}
