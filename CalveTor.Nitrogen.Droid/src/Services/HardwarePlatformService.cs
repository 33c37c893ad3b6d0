using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Plugin.DeviceInfo;

namespace CalveTor.Nitrogen.Droid.Services
{
    /// <summary>
    /// The device's id and description, as the device-info plugin gives them.
    /// </summary>
    public class HardwarePlatformService : IHardwareService
    {
        public string DeviceId => CrossDeviceInfo.Current.Id;

        public DeviceInfo GetDeviceInfo()
        {
            var info = CrossDeviceInfo.Current;
            return new DeviceInfo(info.Version, null, info.Model);
        }
    }
}
