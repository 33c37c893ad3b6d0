/*
 * Marks messages that are responses; adds no fields to the base message.
 */
using System;

namespace CalveTor.Iron.Messages
{
    public abstract class Response : Message
    {
        protected Response(Guid correlationId) : base(correlationId) { }
    }
}
