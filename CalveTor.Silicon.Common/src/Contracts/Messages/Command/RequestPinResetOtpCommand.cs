using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Command
{
    /// <summary>
    /// Asks for an OTP to be sent for a PIN reset.
    /// </summary>
    public class RequestPinResetOtpCommand
    {
        public RequestPinResetOtpCommand(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; private set; }
    }
}
