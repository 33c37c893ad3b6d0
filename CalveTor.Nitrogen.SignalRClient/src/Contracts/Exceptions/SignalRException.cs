/*
 * An AggregateException that records the hub connection state at the time of failure, set by both
 * constructors, plus a hub message only this assembly can assign. The second constructor also
 * wraps an inner exception.
 */
using System;
using CalveTor.Neon.Common.Messages.Shared;
using Microsoft.AspNet.SignalR.Client;

namespace CalveTor.Nitrogen.SignalRClient.Contracts.Exceptions
{
    public class SignalRException : AggregateException
    {
        public SignalRException(string message, ConnectionState connectionState) : base(message)
        {
            HubConnectionState = connectionState;
        }

        public SignalRException(string message, ConnectionState connectionState, Exception exception) : base(message, exception)
        {
            HubConnectionState = connectionState;
        }

        public ConnectionState HubConnectionState { get; private set; }

        public Message SignalRMessage { get; internal set; }
    }
}
