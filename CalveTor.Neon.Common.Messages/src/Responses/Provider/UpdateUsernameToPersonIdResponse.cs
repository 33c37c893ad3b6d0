/*
 * Sealed response to the username-to-person-id update. It echoes the username back with the
 * correlation id, which its constructor takes first.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Responses.Provider
{
    public sealed class UpdateUsernameToPersonIdResponse : Response
    {
        public UpdateUsernameToPersonIdResponse()
        {
        }

        public UpdateUsernameToPersonIdResponse(Guid correlationId, string username) : base(correlationId)
        {
            Username = username;
        }

        public string Username { get; set; }
    }
}
