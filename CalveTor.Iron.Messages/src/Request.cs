/*
 * Marks messages that are requests; adds no fields to the base message.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public abstract class Request : Message
    {
        protected Request(Guid correlationId) : base(correlationId) { }
    }
}
