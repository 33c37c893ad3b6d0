using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for the user's PIN to be reset with the OTP.
    /// </summary>
    public class ResetUserPinCommand
    {
        public ResetUserPinCommand(Guid userId, string otp, string pin)
        {
            UserId = userId;
            Otp = otp;
            Pin = pin;
        }

        public Guid UserId { get; private set; }

        public string Otp { get; private set; }

        public string Pin { get; private set; }
    }
}
