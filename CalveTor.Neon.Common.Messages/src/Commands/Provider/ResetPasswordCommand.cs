/*
 * Device command setting a new password for a username, carrying a mobile number and an Otp value;
 * device id and correlation id go to the base constructor.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public class ResetPasswordCommand : DeviceOriginatingCommand
	{
		public ResetPasswordCommand(string mobileNumber, string username, string newPassword, string otp, string deviceId, Guid correlationId = default(Guid))
			: base(deviceId, correlationId)
		{
			MobileNumber = mobileNumber;
			Username = username;
			NewPassword = newPassword;
			Otp = otp;
		}

		public string MobileNumber { get; set; }
		public string Username { get; set; }
		public string NewPassword { get; set; }
		public string Otp { get; set; }
	}
}
