/*
 * Wraps a SignalR IHubProxy so Neon messages are sent and received by name. Commands and requests
 * are invoked under the InvokeName they carry, while event subscriptions take their hub method
 * name from InvokeNameHelper for the event type. Each method rejects a null proxy or payload
 * before touching the hub.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using CalveTor.Neon.Common.Helpers;
using CalveTor.Neon.Common.Messages.Commands;
using CalveTor.Neon.Common.Messages.Events;
using CalveTor.Neon.Common.Messages.Requests;
using CalveTor.Neon.Common.Messages.Responses;

namespace CalveTor.Iron.Common
{
    public static class HubExtensions
    {
        public static async Task SendCommand<T>(this IHubProxy hubProxy, T command) where T : Command
        {
            if (hubProxy == null)
                throw new ArgumentNullException("hubProxy");
            if (command == null)
                throw new ArgumentNullException("command");

            // The command goes to the hub as its single argument; ConfigureAwait(false) keeps the
            // continuation off any captured context.
            await hubProxy.Invoke(command.InvokeName, new object[] { command })
                          .ConfigureAwait(false);
        }

        public static IDisposable OnEvent<T>(this IHubProxy hubProxy, Action<T> e) where T : Event
        {
            if (hubProxy == null)
                throw new ArgumentNullException("hubProxy");
            if (e == null)
                throw new ArgumentNullException("e");

            // Returns the subscription from On; disposing it stops e from being called.
            return hubProxy.On(InvokeNameHelper.GetHubMethodName<T>(), e);
        }

        public static async Task<TResponseType> SendRequest<TRequestType, TResponseType>(this IHubProxy hubProxy,
            TRequestType command)
            where TRequestType : Request where TResponseType : Response
        {
            if (hubProxy == null)
                throw new ArgumentNullException("hubProxy");
            if (command == null)
                throw new ArgumentNullException("command");

            // Invoke<TResponseType> converts the hub's return value into TResponseType, which is
            // then returned.
            return await hubProxy.Invoke<TResponseType>(command.InvokeName, new object[] { command })
                                 .ConfigureAwait(false);
        }
    }
}
