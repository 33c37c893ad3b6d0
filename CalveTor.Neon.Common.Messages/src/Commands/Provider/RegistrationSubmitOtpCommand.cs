/*
 * Registration command submitting an Otp value for a person and mobile number, also naming the
 * logical device; device id and correlation id go to the base constructor.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class RegistrationSubmitOtpCommand : DeviceOriginatingCommand
	{
		public RegistrationSubmitOtpCommand(Guid personId, string mobileNumber, string otp, Guid logicalDeviceId, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			PersonId = personId;
			MobileNumber = mobileNumber;
			Otp = otp;
			LogicalDeviceId = logicalDeviceId;
		}

		public Guid PersonId { get; set; }

		public string MobileNumber { get; set; }

		public string Otp { get; set; }

		public Guid LogicalDeviceId { get; set; }
	}
}
