// Stand-in for Plugin.Permissions (CrossPermissions, PermissionsImplementation and the permission
// classes) of the Plugin.Permissions package. There is no one to ask on this machine: every
// permission is granted, and no request waits for an answer from the activity.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return CheckPermissionStatusAsync(new T().Permission);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (Permission permission in permissions ?? new Permission[0])
                results[permission] = PermissionStatus.Granted;
            return Task.FromResult(results);
        }

        /// <summary>The activity hands on Android's answer; no request of this stand-in waits for one.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }

    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }

    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base(Permission.Camera)
        {
        }
    }

    public class PhotosPermission : BasePermission
    {
        public PhotosPermission() : base(Permission.Photos)
        {
        }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage)
        {
        }
    }
}
