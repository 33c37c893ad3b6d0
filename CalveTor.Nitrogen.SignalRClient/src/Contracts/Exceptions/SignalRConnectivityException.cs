/*
 * A SignalRException subtype for connectivity failures, which SignalRCommunicator logs as
 * suspected bad-connection warnings instead of plain exceptions; both constructors pass straight
 * to the base.
 */
using System;
using Microsoft.AspNet.SignalR.Client;

namespace CalveTor.Nitrogen.SignalRClient.Contracts.Exceptions
{
    public class SignalRConnectivityException : SignalRException
    {
        public SignalRConnectivityException(string message, ConnectionState connectionState) : base(message, connectionState)
        {
        }

        public SignalRConnectivityException(string message, ConnectionState connectionState, Exception exception) : base(message, connectionState, exception)
        {
        }
    }
}
