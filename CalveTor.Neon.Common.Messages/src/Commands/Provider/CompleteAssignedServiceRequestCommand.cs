/*
 * Provider command completing an assigned service request with only the base request fields;
 * obsolete as an error, so any reference to the class fails to compile.
 */
using System;

using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	[Obsolete(
		"2016 - This command will be replaced by CompleteServiceRequestCommand and ArriveAtServiceRequestCommand.",
		true)]
	public sealed class CompleteAssignedServiceRequestCommand : ServiceRequestCommand
	{
		public CompleteAssignedServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
		}
	}
}
