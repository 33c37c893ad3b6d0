/*
 * Sealed event that reports the person id found for a registration, alongside the correlation id.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public sealed class RegistrationIdentifiedEvent : Event
    {
        public RegistrationIdentifiedEvent(Guid personId, Guid correlationId)
            : base(correlationId)
        {
            PersonId = personId;
        }

        public Guid PersonId { get; set; }
    }
}
