/*
 * Provider device command linking a vehicle to a person from a scanned vehicle license disk DTO,
 * passing device id and correlation id to its base.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class LinkVehicleCommand : DeviceOriginatingCommand
	{
		public LinkVehicleCommand(Guid personId, ScannedVehicleLicenseDiskDto scannedVehicleLicenseDiskDto, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			PersonId = personId;
			ScannedVehicleLicenseDiskDto = scannedVehicleLicenseDiskDto;
		}

		public Guid PersonId { get; set; }

		public ScannedVehicleLicenseDiskDto ScannedVehicleLicenseDiskDto { get; set; }
	}
}
