/*
 * Abstract base for event messages: it passes the correlation id on to Message and reports a hub
 * method name computed from the runtime type, so subclasses need not override it.
 */
using System;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Events
{
    public abstract class Event : Message
    {
        protected Event()
        {
        }

        protected Event(Guid correlationId) : base(correlationId)
        {
        }

        public override string InvokeName
        {
            get { return InvokeNameHelper.GetHubMethodName(GetType()); }
        }
    }
}
