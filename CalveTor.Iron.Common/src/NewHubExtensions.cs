/*
 * Sends and subscribes to Iron message types over a SignalR IHubProxy, deriving each hub method
 * name from the message type. Send and OnEvent both go through GetHubMethodName. It accepts only
 * types assignable to the Iron Command or Event classes and yields Handle plus the simple type
 * name. Any other Message subtype throws InvalidOperationException.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using CalveTor.Iron.Messages;

namespace CalveTor.Iron.Common
{
    public static class NewHubExtensions
    {
        public static async Task Send<T>(this IHubProxy hubProxy, T message) where T : CalveTor.Iron.Messages.Message
        {
            if (hubProxy == null)
                throw new ArgumentNullException(nameof(hubProxy));
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // The name comes from the static type T, not the runtime type of message; a command
            // type named Ping is sent to HandlePing.
            await hubProxy.Invoke(GetHubMethodName<T>(), message )
                          .ConfigureAwait(false);
        }

        public static IDisposable OnEvent<T>(this IHubProxy hubProxy, Action<T> e) where T : CalveTor.Iron.Messages.Message
        {
            if (hubProxy == null)
                throw new ArgumentNullException(nameof(hubProxy));
            if (e == null)
                throw new ArgumentNullException(nameof(e));

            // Disposing the returned subscription stops e from being called.
            return hubProxy.On(GetHubMethodName<T>(), e);
        }

        private static string GetHubMethodName<T>()
        {
            return GetHubMethodName(typeof (T));
        }

        private static string GetHubMethodName(this Type type)
        {
            var commandTypeInfo = typeof (CalveTor.Iron.Messages.Command).GetTypeInfo();
            var evenTypeInfo = typeof (CalveTor.Iron.Messages.Event).GetTypeInfo();
            var typeInfo = type.GetTypeInfo();

            // type.Name drops the namespace, so two types with the same simple name in different
            // namespaces map to the same hub method.
            if( commandTypeInfo.IsAssignableFrom( typeInfo ) || evenTypeInfo.IsAssignableFrom( typeInfo ) )
                return $"Handle{type.Name}";

            throw new InvalidOperationException($"{type.FullName} is not a valid type to get an InvokeName for");
        }
    }
}
