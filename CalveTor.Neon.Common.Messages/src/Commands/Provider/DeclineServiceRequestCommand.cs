/*
 * Provider command declining an offered service request, naming the declining person, the
 * DeclineMechanism used and a comment, on top of the request id, location and device id its base
 * stores.
 */
using System;

using CalveTor.Neon.Common.Enums;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class DeclineServiceRequestCommand : ServiceRequestCommand
	{
		public DeclineServiceRequestCommand(Guid providerPersonId, Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, DeclineMechanism mechanism, string comment, Guid correlationId = default(Guid))
		: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			ProviderPersonId = providerPersonId;
			Mechanism = mechanism;
			Comment = comment;
		}
		public Guid ProviderPersonId { get; set; }
		public DeclineMechanism Mechanism { get; set; }
		public string Comment { get; set; }
	}
}
