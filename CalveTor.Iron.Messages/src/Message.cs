/*
 * Base for every message kind; each new instance gets a fresh Id, a correlation id and its local
 * creation time.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public abstract class Message
    {
        public Guid Id { get; set; }
        public Guid CorrelationId { get; set; }
        public DateTimeOffset DateTimeOffset { get; set; }

        protected Message(Guid correlationId)
        {
            Id = Guid.NewGuid();

            // Guid.Empty is swapped for a new id, which starts a fresh correlation chain.
            if (correlationId == Guid.Empty)
            {
                correlationId = Guid.NewGuid();
            }

            CorrelationId = correlationId;
            DateTimeOffset = DateTimeOffset.Now;
        }
    }
}
