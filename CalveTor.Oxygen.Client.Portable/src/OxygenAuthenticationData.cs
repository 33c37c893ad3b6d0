/*
 * Holds the inputs for one login: credentials, authorization and token endpoints, client identity,
 * redirect address and scope; a null AccessTokenUri selects the implicit flow.
 */
using System;

namespace CalveTor.Oxygen.Client.Portable
{
    public sealed class OxygenAuthenticationData
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public Uri AuthenticationUri { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public Uri AccessTokenUri { get; set; }

        public Uri RedirectUri { get; set; }

        public string Scope { get; set; }
    }
}
