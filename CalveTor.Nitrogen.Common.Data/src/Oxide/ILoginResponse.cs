/*
 * Reports a login outcome: a success flag, a user-facing failure message, and any exception.
 */
namespace CalveTor.Nitrogen.Common.Data.Oxide
{
    using System;

    public interface ILoginResponse
    {
        bool LoggedInSuccessfully { get; set; }

        string FailedUiMessage { get; set; }

        Exception Exception { get; set; }
    }
}
