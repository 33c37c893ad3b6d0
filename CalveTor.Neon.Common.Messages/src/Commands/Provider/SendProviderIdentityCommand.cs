/*
 * Provider device command sending the provider person's id and current TowOperatorStatus; the
 * towOperatorStatus argument is stored in OperationalStatus, and TowLoaded cannot be named there.
 */
using CalveTor.Neon.Common.Enums;
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public class SendProviderIdentityCommand : DeviceOriginatingCommand
	{
		public SendProviderIdentityCommand(Guid providerPersonId, TowOperatorStatus towOperatorStatus, string deviceId, Guid correlationId = default(Guid))
		: base(deviceId, correlationId)
		{
			ProviderPersonId = providerPersonId;
			OperationalStatus = towOperatorStatus;
		}

		public Guid ProviderPersonId { get; set; }

		public TowOperatorStatus OperationalStatus { get; set; }
	}
}
