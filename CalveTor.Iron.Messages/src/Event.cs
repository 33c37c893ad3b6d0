/*
 * Marks messages that are events; adds nothing beyond the base message fields.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public abstract class Event : Message
    {
        protected Event(Guid correlationId) : base(correlationId) { }
    }
}
