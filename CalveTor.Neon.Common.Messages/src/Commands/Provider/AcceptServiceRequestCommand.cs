/*
 * Provider command accepting a service request: it adds the accepting provider person's id to the
 * request id, current location and device id that ServiceRequestCommand stores.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class AcceptServiceRequestCommand : ServiceRequestCommand
	{
		public AcceptServiceRequestCommand(Guid providerPersonId, Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, Guid correlationId = default(Guid))
		: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			ProviderPersonId = providerPersonId;
		}

		public Guid ProviderPersonId { get; set; }
	}
}
