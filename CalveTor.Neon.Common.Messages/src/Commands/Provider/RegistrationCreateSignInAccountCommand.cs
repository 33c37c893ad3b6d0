/*
 * Registration command creating a sign-in account for a person from a password, mobile number and
 * Otp value, with device id and correlation id passed to its base.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class RegistrationCreateSignInAccountCommand : DeviceOriginatingCommand
	{
		public RegistrationCreateSignInAccountCommand(Guid personId, string password, string mobileNumber, string otp, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			PersonId = personId;
			Password = password;
			MobileNumber = mobileNumber;
			Otp = otp;
		}

		public Guid PersonId { get; set; }

		public string Password { get; set; }

		public string MobileNumber { get; set; }
		public string Otp { get; set; }
	}
}
