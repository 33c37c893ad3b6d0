/*
 * Abstract base for request messages. It forwards the correlation id to Message, names the hub
 * method from the runtime type, and carries an access token property.
 */
using System;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Shared;

namespace CalveTor.Neon.Common.Messages.Requests
{
    public abstract class Request : Message
    {
        public Request()
        {
        }

        public Request(Guid correlationId) : base(correlationId)
        {
        }

        public override string InvokeName
        {
            get { return InvokeNameHelper.GetHubMethodName(GetType()); }
        }

        public string NeonAccessToken { get; set; }
    }
}
