// Stand-in for Plugin.DeviceInfo.Abstractions (IDeviceInfo, Platform) of the Xam.Plugin.DeviceInfo
// package: what the apps read about the device.
namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        /// <summary>A stable identifier of this device.</summary>
        string Id { get; }

        string Model { get; }

        Platform Platform { get; }

        /// <summary>The operating system's version.</summary>
        string Version { get; }
    }

    public enum Platform
    {
        Unknown,
        Android,
    }
}
