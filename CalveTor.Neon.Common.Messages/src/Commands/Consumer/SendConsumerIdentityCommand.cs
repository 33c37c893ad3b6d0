/*
 * Consumer command carrying a service customer account id along with the base device id and
 * correlation id; obsolete as an error, so references fail to compile.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Consumer
{
	[Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
	public class SendConsumerIdentityCommand : DeviceOriginatingCommand
	{
		public SendConsumerIdentityCommand(Guid serviceCustomerAccountId, string deviceId, Guid correlationId = default(Guid))
		: base(deviceId, correlationId)
		{
			ServiceCustomerAccountId = serviceCustomerAccountId;
		}

		public Guid ServiceCustomerAccountId { get; set; }
	}
}
