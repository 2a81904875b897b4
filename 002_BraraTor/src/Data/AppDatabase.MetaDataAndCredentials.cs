/*
 * Stores and reads app metadata, notification data, entity data and web view credentials in the
 * local database held by the AppDatabase partial class. Every public method runs its synchronous
 * database calls inside Task.Run, so callers can await them. A metadata save always writes the
 * root record; when deep is requested it goes on to pages, categories, settings, entities and
 * assets, then clears forceResync. Credentials are AES-encrypted on save and decrypted on read,
 * using two internal keys from AppController.
 */
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net;
using Miracle.Collections;
using Miracle.Expressions;
using BraraTor.BL;
using BraraTor.Data.DO;
using BraraTor.Security;
using System.Collections.ObjectModel;

namespace BraraTor.Data
{
    /// <summary>
    /// Represents a container for application information.
    /// </summary>
    public partial class AppDatabase : LocalDatabase
    {

        #region LocalDatabase Overrride

        /// <summary>
        /// Saves the application meta data.
        /// </summary>
        /// <returns>The application meta data.</returns>
        /// <param name="metaData">Meta data.</param>
        public async Task SaveAppMetaData(AppMetaDataDO metaData,bool deep=false)
        {
            // This overload of Task.Run takes an async lambda and unwraps the inner task, so the
            // returned task finishes only after the awaited setting and entity saves inside it.
            await Task.Run(async ()=>{
                database.InsertOrReplace(metaData);

                // When deep is false, only the root metadata row is replaced and the child
                // collections are left untouched.
                if (deep)
                {
                    database.InsertOrReplace(metaData.App);

                    if (metaData.LoginPage != null)
                    {
                        SaveAppPage(metaData.LoginPage);
                    }

                    // Pages flagged IsLogin are skipped in this loop, so the only login page this
                    // method writes is metaData.LoginPage.
                    foreach (AppPageDO page in metaData.AppPages)
                    {
                        if (!page.IsLogin)
                        {
                            SaveAppPage(page);
                        }
                    }

                    foreach (var category in metaData.AppCategories)
                    {
                        SaveCategories(category);
                    }

                    // Settings and then entities are awaited one at a time, so each save finishes
                    // before the next one starts.
                    foreach (var setting in metaData.AppSettings)
                    {
                        await SaveAppSetting(setting);
                    }


                    foreach (var entity in metaData.AppEntities)
                    {
                       await SaveEntity(entity);
                    }


                    foreach (var asset in metaData.Assets)
                    {
                        SaveAssets(asset);
                    }


                    // Reached only when every deep step completes; if any step throws, forceResync
                    // keeps its previous value.
                    forceResync = false;
                }
            });
        }


        public async Task<ObservableCollection<AppNotificationDataDO>> GetAppNotificationData(int appID) 
        {
            return await Task.Run(() => 
            {
                // Loads every notification row for the given app, then attaches each row's actions
                // before returning the collection.
                ObservableCollection<AppNotificationDataDO> data = new ObservableCollection<AppNotificationDataDO>(this.database.Table<AppNotificationDataDO>().Where(p=>p.AppID == appID).ToList());
                foreach (AppNotificationDataDO d in data)
                {
                    this.LoadNotificationActions(d);
                }

                return data;
            });
        }

        #endregion


        /// <summary>
        /// Gets the entity data.
        /// </summary>
        /// <returns>The entity data.</returns>
        /// <param name="loggedInUser">Logged in user.</param>
        /// <param name="entity">Entity.</param>
        public async Task<ObservableCollection<AppEntityDataDO>> LoadEntityData(LoginUserDO loggedInUser,AppEntityDO entity)
        {
            return await Task.Run(()=>{
                // Passing null as the primary key returns all of this entity's records for the
                // user, not a single row.
                return new ObservableCollection<AppEntityDataDO>(GetEntityDataRecords(loggedInUser,entity,null));
            });
        }

      
        public async Task<AppEntityDataDO> GetEntityDataByPrimaryKey(LoginUserDO loggedInUser, AppEntityDO entity,string primaryKey)
        {
            return await Task.Run(() => {
                // Yields null when no record matches the key.
                return GetEntityDataRecords(loggedInUser, entity, primaryKey).FirstOrDefault();
            });
        }

        /// <summary>
        /// Saves the web view credentials.
        /// </summary>
        /// <returns>The web view credentials.</returns>
        /// <param name="password">The password.</param>
        public async Task SaveWebViewCredentials(LoginUserDO loggedInUser,string URL,string userName, string password)
        {
            await Task.Run(()=>{
                // The ID is built from app, login and URL, so app 5, login "jo" and URL "u" give
                // "5-jo-u". Saving again for the same triple produces the same ID. The user name
                // is lowercased so that the name lookup below can match it.
                var creds = new WebViewCredentialsDO
                {
                    ID = loggedInUser.AppID + "-" + loggedInUser.LoginID + "-" + URL,
                    UserID = loggedInUser.LoginID,
                    UserName = userName.ToLower(),
                    Password = Cryptography.EncryptAES(password, AppController.GetInstance().GetInternalKey(false), AppController.GetInstance().GetInternalKey(true)),
                    URL = URL
                };

                // The same two GetInternalKey values, passed in the same order, must be used in
                // both DecryptAES calls, or the stored password cannot be read back.
                database.InsertOrReplace(creds);
            });
        }

        /// <summary>
        /// Deletes the web view credentials.
        /// </summary>
        /// <returns>The web view credentials.</returns>
        /// <param name="cred">Cred.</param>
        public async Task DeleteWebViewCredentials(WebViewCredentialsDO cred)
        {
            await Task.Run(() => {
                database.Delete(cred);
            });
        }

        /// <summary>
        /// Gets the web view credentials.
        /// </summary>
        /// <returns>The web view credentials.</returns>
        /// <param name="loggedInUser">Logged in user.</param>
        public async Task<WebViewCredentialsDO?> GetWebViewCredentials(LoginUserDO loggedInUser,string? URL)
        {
            return await Task.Run(()=>{
                 
                var select = from p in this.database.Table<WebViewCredentialsDO>()
                             where
                                p.UserID == loggedInUser.LoginID
                                select p;

                // A null or empty URL matches only credentials stored with a null URL; a row saved
                // with an empty URL string is not found this way.
                if (string.IsNullOrEmpty(URL))
                {
                    select = select.Where(t => t.URL == null);
                }
                else 
                { 
                    select = select.Where(t => t.URL == URL);
                }

                // If several rows match, only the first is returned.
                WebViewCredentialsDO? credentials = select.FirstOrDefault();

                if (credentials != null)
                {
                    // The password on the returned object is overwritten with the plain text, so
                    // it no longer holds the stored ciphertext.
                    credentials.Password = Cryptography.DecryptAES(credentials.Password, AppController.GetInstance().GetInternalKey(false), AppController.GetInstance().GetInternalKey(true));
                }

                return credentials;
            });
        }


        public async Task<WebViewCredentialsDO?> GetWebViewCredentials(string userName)
        {
            return await Task.Run(() => {

                // The argument is lowercased to match how names are saved. The search spans every
                // user and URL and returns the first match.
                var select = from p in this.database.Table<WebViewCredentialsDO>()
                             where
                                p.UserName == userName.ToLower()
                             select p;

                WebViewCredentialsDO? credentials = select.FirstOrDefault();

                if (credentials != null)
                {
                    credentials.Password = Cryptography.DecryptAES(credentials.Password, AppController.GetInstance().GetInternalKey(false), AppController.GetInstance().GetInternalKey(true));
                }

                return credentials;
            });
        }


    }
}
