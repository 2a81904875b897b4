using Plugin.Permissions.Abstractions;
using System;
using Plugin.Permissions;
using System.Threading.Tasks;
using static BraraTor.UI.Utils.UIUtils;
using BraraTor.Platform;
using BraraTor.UI.Utils;

namespace BraraTor.Platform
{
    /// <summary>
    /// One shared instance; the private constructor stops other code creating more, so callers go
    /// through getInstance.
    /// </summary>
    public class DevicePermissionManager
    {
        static readonly DevicePermissionManager permissionManager;

        static DevicePermissionManager()
        {
            // The static constructor runs once before first use, so getInstance never returns
            // null.
            permissionManager = new DevicePermissionManager();
        }

        private DevicePermissionManager() {

        }

        public static DevicePermissionManager getInstance() {

            return permissionManager;

        }

        /// <summary>
        /// Used to check for Runtime Permission on Android devices.
        /// </summary>
        /// <param name="permission">Permission which needs to be requested/checked.
        /// Values - Plugin.Permissions.Abstractions.Permission
        /// </param>
        ///  <param name="errorTitle">Toast popup header display test.</param>
        ///  <param name="errorMessage">Toast popup display test.</param>
        /// <returns>true if permission is already granted or if permisison was granted without any error.
        ///         false if permission is denied or any error occured.
        /// </returns>
        public async Task<bool> GetPermissionAsync(Permission permission,string errorTitle,string errorMessage)
        {
            //Default Return value
            bool returnValue = false;

            // Any exception from the permission plugin is swallowed and yields false, with no
            // toast shown.
            try {
                //Check if permission is already Granted.
                PermissionStatus permissionGranted = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);

                // Prompts only when not already granted; a granted status skips the request
                // entirely.
                if (permissionGranted != PermissionStatus.Granted)
                {
                    // Do we Need to show that permission was rejected at-least once.
                    //On Android this method will return true if the user has previously denied this permission, 
                    //but not permanently.This can be used to warn the user before prompting with RequestPermissionsAsync.
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(permission);

                    //Apps ask user for permissions based on there  Usage Flow that they are planning.
                    //Could be during LogIn / Use of the application.
                    var permissionResult = await CrossPermissions.Current.RequestPermissionsAsync(permission);

                    // Best practice to always check that the key exists. Can't Ignore as it is user action.
                    if (permissionResult.ContainsKey(permission))
                        permissionGranted = permissionResult[permission];
                }

                //Permission Granted -> true
                if (permissionGranted == PermissionStatus.Granted)
                    return true;

                // Unknown gets no toast and falls through to false; every other refused status
                // shows a 4000 ms warning toast first.
                if (permissionGranted != PermissionStatus.Unknown)
                {
                    //User rejected Permission

                    UIUtils.ShowToast(errorTitle, errorMessage, Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, 4000);
                    return false;
                }
            }
            catch (Exception ex) {
                //Just return the default value.
            }
            // Reached only for Unknown status or after an exception, so the result here is always
            // false.
            return returnValue;
        }

    }
}
