/*
 * Command base that also records the sending device's id, set by the protected constructor or the
 * setter.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands
{
	public abstract class DeviceOriginatingCommand : Command
	{
		public DeviceOriginatingCommand() { }

		protected DeviceOriginatingCommand(string deviceId, Guid correlationId) : base(correlationId)
		{
			DeviceId = deviceId;
		}

		public string DeviceId { get; set; }
	}
}
