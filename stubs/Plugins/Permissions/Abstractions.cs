// Stand-in for Plugin.Permissions.Abstractions (IPermissions, Permission, PermissionStatus) of the
// Plugin.Permissions package.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }

    public enum Permission
    {
        Unknown,
        Camera,
        Location,
        Phone,
        Photos,
        Storage,
    }

    /// <summary>
    /// The package also has Disabled and Restricted statuses, which this stub lacks.
    /// </summary>
    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown,
    }
}
