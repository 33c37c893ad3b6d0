// Stand-in for Android.Content.PM of Mono.Android: permission answers, manifest values of an
// activity (configuration changes, orientation, launch mode), and the package manager (which
// knows this one package: the name and version the host gave when it attached the application).
using System;
using Android.App;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Application.PackageNameOf)
                throw new ArgumentException("Package not found: " + packageName);
            return new PackageInfo { PackageName = packageName, VersionName = Application.VersionNameOf };
        }
    }
}
