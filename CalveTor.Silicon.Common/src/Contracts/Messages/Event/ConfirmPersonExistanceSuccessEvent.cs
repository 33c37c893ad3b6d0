using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when an OTP was sent to the cellphone number, naming the user it belongs to.
    /// </summary>
    public class ConfirmPersonExistanceSuccessEvent
    {
        public ConfirmPersonExistanceSuccessEvent(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; private set; }
    }
}
