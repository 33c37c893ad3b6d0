using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the OTP that a user typed to be checked.
    /// </summary>
    public class ValidateOtpCommand
    {
        public ValidateOtpCommand(Guid userId, string otp)
        {
            UserId = userId;
            Otp = otp;
        }

        public Guid UserId { get; private set; }

        public string Otp { get; private set; }
    }
}
