/*
 * Platform source of a device id string and a DeviceInfo snapshot.
 */
using CalveTor.Nitrogen.Common.Contracts.Dtos;

namespace CalveTor.Nitrogen.Common.Contracts
{
	public interface IHardwarePlatformService
	{
		string DeviceId { get; }

		DeviceInfo GetDeviceInfo();
	}
}
