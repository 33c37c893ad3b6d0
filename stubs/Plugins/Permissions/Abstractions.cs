// Stand-in for Plugin.Permissions.Abstractions (IPermissions, Permission, PermissionStatus) of the
// Plugin.Permissions package.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }

    public enum Permission
    {
        Unknown,
        Camera,
        Location,
        Phone,
        Storage,
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown,
    }
}
