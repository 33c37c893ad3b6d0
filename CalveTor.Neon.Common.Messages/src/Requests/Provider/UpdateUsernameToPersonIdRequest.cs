/*
 * Sealed request linking a username to a person id. It derives from Request directly, so it
 * carries no device id, and its constructor takes the correlation id first.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public sealed class UpdateUsernameToPersonIdRequest : Request
    {
        public UpdateUsernameToPersonIdRequest()
        {
        }

        public UpdateUsernameToPersonIdRequest(Guid correlationId, Guid personId, string username)
            : base(correlationId)
        {
            PersonId = personId;
            Username = username;
        }

        public Guid PersonId { get; set; }

        public string Username { get; set; }
    }
}
