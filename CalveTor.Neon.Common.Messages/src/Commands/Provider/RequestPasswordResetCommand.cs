/*
 * Device command asking for a password reset for a username, with device id and correlation id
 * passed to its base.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public class RequestPasswordResetCommand : DeviceOriginatingCommand
	{
		public RequestPasswordResetCommand(string username, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			Username = username;
		}

		public string Username { get; set; }
	}
}
