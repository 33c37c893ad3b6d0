/*
 * Mutable result of a login attempt: a success flag, a message for the user on failure, and any
 * exception.
 */
using System;
using CalveTor.Nitrogen.Common.Data.Oxide;

namespace CalveTor.Nitrogen.Oxide.Contracts.Dtos
{
    public class LoginResponse : ILoginResponse
    {
        public bool LoggedInSuccessfully { get; set; }
        public string FailedUiMessage { get; set; }
        public Exception Exception { get; set; }
    }
}
