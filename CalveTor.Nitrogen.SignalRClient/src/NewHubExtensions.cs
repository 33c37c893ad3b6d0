/*
 * Extension methods on IHubProxy to send commands, subscribe to events and make request-response
 * calls, each first rejecting a null proxy or message with ArgumentNullException. Commands and
 * requests are invoked under the message's own InvokeName, while event subscriptions use the hub
 * method name InvokeNameHelper derives for the event type.
 */
using System;
using Microsoft.AspNet.SignalR.Client;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Commands;
using CalveTor.Neon.Common.Messages.Events;
using CalveTor.Neon.Common.Messages.Responses;
using CalveTor.Neon.Common.Messages.Requests;
using System.Threading.Tasks;

namespace CalveTor.Nitrogen.SignalRClient
{
    public static class NewHubExtensions
    {
        public static async Task SendCommand<T>(this IHubProxy hubProxy, T command) where T : Command
        {
            if (hubProxy == null) throw new ArgumentNullException(nameof(hubProxy));
            if (command == null) throw new ArgumentNullException(nameof(command));

            // Awaits without capturing the synchronization context, so a hub failure surfaces as
            // an exception from this task.
            await hubProxy.Invoke(command.InvokeName, command).ConfigureAwait(false);
        }

        public static IDisposable OnEvent<T>(this IHubProxy hubProxy, Action<T> e) where T : Event
        {
            if (hubProxy == null) throw new ArgumentNullException(nameof(hubProxy));
            if (e == null) throw new ArgumentNullException(nameof(e));

            var type = typeof(T).Name;
            type = type.Substring(0, type.Length - nameof(Event).Length);
            // Disposing the returned subscription stops delivery of this event to the handler.
            return hubProxy.On(InvokeNameHelper.GetHubMethodName<T>(), e);
        }

        public static async Task<TResponseType> SendRequest<TRequestType, TResponseType>(
            this IHubProxy hubProxy, TRequestType command)
            where TRequestType : Request
            where TResponseType : Response
        {
            if (hubProxy == null) throw new ArgumentNullException(nameof(hubProxy));
            if (command == null) throw new ArgumentNullException(nameof(command));

            // The hub's reply is deserialized to TResponseType by the SignalR client.
            var response =
                await hubProxy.Invoke<TResponseType>(command.InvokeName, command).ConfigureAwait(false);
            return response;
        }
    }
}
