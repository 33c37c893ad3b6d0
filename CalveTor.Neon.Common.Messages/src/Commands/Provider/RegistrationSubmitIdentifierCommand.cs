/*
 * Registration command carrying only a mobile number besides the device id and correlation id its
 * base receives.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class RegistrationSubmitIdentifierCommand : DeviceOriginatingCommand
	{
		public RegistrationSubmitIdentifierCommand(string mobileNumber, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			MobileNumber = mobileNumber;
		}

		public string MobileNumber { get; set; }
	}
}
