/*
 * Device command carrying a free-text message alongside the device id and correlation id its base
 * receives.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Device
{
	public class PingCommand : DeviceOriginatingCommand
	{
		public PingCommand(string message, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			Message = message;
		}
		public string Message { get; set; }
	}
}
