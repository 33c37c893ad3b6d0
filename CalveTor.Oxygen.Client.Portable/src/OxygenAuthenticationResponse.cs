/*
 * Carries the outcome of one login attempt: a success flag, the token data, a user-facing error
 * text and any caught exception.
 */
using System;

namespace CalveTor.Oxygen.Client.Portable
{
    public sealed class OxygenAuthenticationResponse
    {
        public bool Authenticated { get; set; }

        public string AuthenticationData { get; set; }

        public string ErrorMessage { get; set; }

        public Exception Exception { get; set; }
    }
}
