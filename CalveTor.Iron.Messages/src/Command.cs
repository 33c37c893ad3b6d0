/*
 * Marks messages that are commands; adds nothing to the base message fields.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public abstract class Command : Message
    {
        protected Command(Guid correlationId) : base(correlationId) { }
    }
}
