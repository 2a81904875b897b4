// Stands in for Plugin.Permissions: a permission is granted when this machine has what it guards. There is storage,
// and a contacts store (the Android stand-in's content provider); there is no camera and no phone, so those
// permissions are disabled. Answers come at once, as no person is asked.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(permission == Permission.Storage || permission == Permission.Contacts ? PermissionStatus.Granted : PermissionStatus.Disabled);
        }

        // no permission has been denied before, so no rationale is due
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(false);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions.Distinct())
            {
                result[permission] = await CheckPermissionStatusAsync(permission);
            }
            return result;
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Contacts,
        Phone,
        Storage
    }

    public enum PermissionStatus
    {
        Disabled,
        Granted,
        Unknown
    }
}
