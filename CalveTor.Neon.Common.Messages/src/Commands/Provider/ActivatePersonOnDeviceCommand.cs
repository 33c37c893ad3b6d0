/*
 * Provider command binding a person to a logical device, with device details and an optional
 * vehicle id; its argument constructors pass device id and correlation id to
 * DeviceOriginatingCommand.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class ActivatePersonOnDeviceCommand : DeviceOriginatingCommand
	{
		/// <summary>
		/// Sets nothing, so every property keeps its default until assigned.
		/// </summary>
		public ActivatePersonOnDeviceCommand()
		{
		}

		/// <summary>
		/// Obsolete as an error: calls to this overload fail to compile, leaving the overload with
		/// vehicleId as the only usable argument constructor.
		/// </summary>
		[Obsolete("25 Jan 2018 - Replaced with ctor that has VehicleId", true)]
		public ActivatePersonOnDeviceCommand(Guid logicalDeviceId, Guid personId, DeviceInfoDto deviceInfo, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			LogicalDeviceId = logicalDeviceId;
			PersonId = personId;
			DeviceInfo = deviceInfo;
		}

		public ActivatePersonOnDeviceCommand(Guid logicalDeviceId, Guid personId, DeviceInfoDto deviceInfo, Guid? vehicleId, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			LogicalDeviceId = logicalDeviceId;
			PersonId = personId;
			DeviceInfo = deviceInfo;
			VehicleId = vehicleId;
		}

		public Guid LogicalDeviceId { get; set; }
		public Guid PersonId { get; set; }
		public DeviceInfoDto DeviceInfo { get; set; }
		/// <summary>
		/// Nullable, so null is a valid value here and in the constructor.
		/// </summary>
		public Guid? VehicleId { get; set; }
	}
}
