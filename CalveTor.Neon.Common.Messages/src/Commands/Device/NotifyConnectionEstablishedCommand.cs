/*
 * Sealed device command with no fields of its own, passing only device id and correlation id to
 * its base.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Device
{
	public sealed class NotifyConnectionEstablishedCommand : DeviceOriginatingCommand
	{
		public NotifyConnectionEstablishedCommand(string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{

		}
	}
}
