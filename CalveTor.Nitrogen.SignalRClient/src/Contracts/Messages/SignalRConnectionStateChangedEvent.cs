/*
 * Declares a connection-state-changed message class that has no members.
 */
using Microsoft.AspNet.SignalR.Client;

namespace CalveTor.Nitrogen.SignalRClient.Contracts.Messages
{
    public class SignalRConnectionStateChangedEvent
    {

    }
}
