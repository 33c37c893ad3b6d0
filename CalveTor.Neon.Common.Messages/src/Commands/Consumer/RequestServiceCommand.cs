/*
 * Consumer command asking for a service: it adds the customer account, service type, assistance
 * location and destination location to the request id, current location and device id the base
 * constructor receives. The class is obsolete as an error, so no code can reference it.
 */
using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public sealed class RequestServiceCommand : ServiceRequestCommand
	{
		public RequestServiceCommand(Guid customerAccountId, Guid serviceTypeId, LocationDto assistanceLocation,
			LocationDto destinationLocation, Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, Guid correlationId = default(Guid))
		: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			CustomerAccountId = customerAccountId;
			ServiceTypeId = serviceTypeId;
			AssistanceLocation = assistanceLocation;
			DestinationLocation = destinationLocation;
		}

		public Guid CustomerAccountId { get; set; }

		public Guid ServiceTypeId { get; set; }

		public LocationDto AssistanceLocation { get; set; }

		public LocationDto DestinationLocation { get; set; }
	}
}
