/*
 * Contract for sending a DictionaryMessage to a URI with an id token and a context string. Send
 * yields a bool, and Request yields a reply message. Each has an overload that takes a nullable
 * CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    public interface IServiceBusSender
    {
        Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message);

        Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken);

        Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message);

        Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken);
    }
}
