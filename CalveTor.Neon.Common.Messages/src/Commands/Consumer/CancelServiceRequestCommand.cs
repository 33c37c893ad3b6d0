/*
 * Consumer command cancelling a service request with only the base request fields; its Obsolete
 * error flag makes any reference to the class fail to compile.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public sealed class CancelServiceRequestCommand : ServiceRequestCommand
	{
		public CancelServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
		}
	}
}
