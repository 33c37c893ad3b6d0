using CalveTor.Neon.Common.Messages.Dtos;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	/// <summary>
	/// Adds nothing to the base; the type alone identifies the arrival.
	/// </summary>
	public class ArriveAtServiceRequestLocationCommand : ServiceRequestCommand
	{
		public ArriveAtServiceRequestLocationCommand(Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
		}
	}
}
