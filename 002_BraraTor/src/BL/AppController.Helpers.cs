/*
 * Logs the user out, builds data proxies from record field values, filters referenced record IDs
 * with an expression, and maps file names to cached image paths. Logout clears the user's task and
 * stored assignments before returning to the authentication page.
 */
using BraraTor.Data;
using BraraTor.Data.Bindings;
using BraraTor.Data.DO;
using BraraTor.Data.Models;
using BraraTor.Error;
using BraraTor.Error.Crash;
using BraraTor.Localization;
using BraraTor.UI.Utils;
using BraraTor.UI;
using Miracle.Expressions;
using Newtonsoft.Json;
using Plugin.Geolocator;
using System;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using System.Threading.Tasks;
using System.Collections.Generic;
using Miracle.Extensions;
using BraraTor.MMPServiceClient;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace BraraTor.BL
{
    public partial class AppController
    {
        public async Task Logout(bool isCancelable = false)
        {
            // The flag is cleared first, even when there is no navigation object and nothing else
            // runs.
            isAuthenticated = false;
            if (navigation != null) {
                navigation.NavigationStack.Clear();
                try {
                    // ClearTask and the assignment delete both need the user's ID, so they run
                    // before loggedInUser is reset. UserLoggedIn is raised after the reset, so
                    // listeners see a null user.
                    if (loggedInUser != null) {
                        ClearTask(loggedInUser.ID);
                        await DataReadersManager.ExecuteDeleteCommandAsync(db, db.DeleteAllAssignments, loggedInUser.ID);
                        loggedInUser = null;
                        UserLoggedIn?.Invoke(this, EventArgs.Empty);
                    }
                } catch (Exception) {

                }
                // A failure while clearing user data is ignored above, and the authentication page
                // is still shown. The session logout receives that page's ID from UIPages.
                var frontPage = UIPages.FindPage(controllerProps.MetaData.AuthenticationPageID);
                userSession.Logout(true, frontPage.ID);
                // isCancelable becomes the openModal argument, and openMain and resetNavigation
                // are both set. A non-cancelable logout therefore leaves the authentication page
                // as the only entry on the stack, while a cancelable one pushes it modally with no
                // reset.
                await PrepareAndShowPage(controllerProps.MetaData.AuthenticationPageID, null, null, isCancelable, true, resetNavigation:true);
            }
        }

        #region Query utilities

        /// <summary>
        /// Copies values from FormDataIn into a new proxy for each entity column whose StringID, or
        /// non-blank Alias, is a key there. A column present under both names appears under both.
        /// With no columns the proxy is empty.
        /// </summary>
        public DataContextProxy CreateProxy(AppEntityDataDO dataDO)
        {
            var proxy = new DataContextProxy();
            if (dataDO.AppEntity.Columns != null) {
                foreach (var c in dataDO.AppEntity.Columns) {
                    if (dataDO.FormDataIn.ContainsKey(c.StringID)) {
                        proxy[c.StringID] = dataDO.FormDataIn[c.StringID];
                    }
                    if (!String.IsNullOrWhiteSpace(c.Alias) && dataDO.FormDataIn.ContainsKey(c.Alias)) {
                        proxy[c.Alias] = dataDO.FormDataIn[c.Alias];
                    }
                }
            }
            return proxy;
        }

        /// <summary>
        /// Throws when any of the three objects is null. Otherwise it returns the reference IDs
        /// from dataDO, narrowed by filter when the filter is non-blank and at least one ID exists.
        /// </summary>
        public List<string> ExtractResultIDsWithFilter(AppEntityDataDO dataDO, AppEntityDO targetEntity, AppEntityDO associationEntity, string filter, PageContext context)
        {
            if (dataDO == null) {
                throw new Exception("Unexpected... dataDO is null.");
            }
            if (targetEntity == null) {
                throw new Exception("Unexpected... targetEntity is null.");
            }
            if (associationEntity == null) {
                throw new Exception("Unexpected... associationEntity is null.");
            }
            var result = dataDO.GetReferenceIDs(targetEntity, associationEntity).ToList();

            if (result.Count > 0 && !String.IsNullOrWhiteSpace(filter)) {
                // The filter is evaluated in a page context derived from the caller's, with safe
                // mode switched off for that context.
                ExpressionContext localContext = new ExpressionContext(context, null);
                PageContext pContext = ExpressionEngine.Current.AsPageContext(localContext);
                pContext.SafeModeEnabled = false;
                pContext.IgnoreSafeMode = true;
                GeneratorProxy proxy = new GeneratorProxy(result, pContext);

                result = proxy.Filter(filter);
            }
            return result;
        }

        #endregion


        /// <summary>
        /// Adds a .jpg extension to the name and joins it with the cache directory; for example,
        /// "abc" becomes abc.jpg under that directory.
        /// </summary>
        public string GetLocalResourcePath(string filename) {
            string documentsPath = DataReadersManager.CacheDataPath();
            string fullPath = DataReadersManager.FileSystem().MakePath(documentsPath, filename + ".jpg");
            return fullPath;
        }
    }

}
