using System;

namespace CalveTor.Silicon.Common.Contracts.Messages.Event
{
    /// <summary>
    /// Sent when a user's details changed.
    /// </summary>
    public class UserUpdatedEvent
    {
        public UserUpdatedEvent(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; private set; }
    }
}
