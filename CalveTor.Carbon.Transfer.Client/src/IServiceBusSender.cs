/*
 * Declares a sender that delivers a dictionary message, along with an identity token, a target URI
 * and a context string. Send reports success as a flag, while Request waits for a reply message;
 * each has an overload that also takes an optional cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Aluminum.Sas;
using CalveTor.Aluminum.Sas.Service.Client;

namespace CalveTor.Carbon.Transfer.Client
{
    public interface IServiceBusSender
    {
        Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message);

        Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken);

        Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message);

        Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken);
    }
}
