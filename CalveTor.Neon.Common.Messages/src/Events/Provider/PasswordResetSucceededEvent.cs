/*
 * Success event for a password reset that carries nothing beyond its correlation id.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public class PasswordResetSucceededEvent : Event
    {
        public PasswordResetSucceededEvent(Guid correlationId)
            : base(correlationId)
        {
        }

    }
}
