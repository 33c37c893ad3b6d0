/*
 * Abstract base for device commands about one service request, holding the request id and the
 * device's current location. Subclasses pass these with device id and correlation id through the
 * four-argument constructor, where correlationId is required; the parameterless one sets nothing.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands
{
	public abstract class ServiceRequestCommand : DeviceOriginatingCommand
	{
		public ServiceRequestCommand() { }

		public ServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId) : base(deviceId, correlationId)
		{
			this.ServiceRequestId = serviceRequestId;
			this.CurrentLocation = currentLocation;
		}

		public Guid ServiceRequestId { get; set; }

		public LocationDto CurrentLocation { get; set; }
	}
}
