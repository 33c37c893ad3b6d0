/*
 * Device command with no payload beyond the device id and correlation id its base receives.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Device
{
	public class KeepAliveCommand : DeviceOriginatingCommand 
	{
		public KeepAliveCommand(string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{

		}
	}
}
