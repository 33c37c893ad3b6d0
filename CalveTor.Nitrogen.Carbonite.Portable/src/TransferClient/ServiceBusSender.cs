/*
 * Validates caller input and forwards each send or request to a new PotassiumClient built from the
 * given ID token, so every call uses that client's defaults of 30 seconds and two attempts.
 * Overloads without a cancellation token pass null, which becomes an uncancellable default token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    public class ServiceBusSender : IServiceBusSender
    {
        public Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message)
        {
            return Send(idToken, requestUri, context, message, null);
        }

        public async Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken)
        {
            // These checks run before any network work; the message itself is not checked here.
            idToken.Argument("idToken").IsNotNullOrWhiteSpace();
            requestUri.Argument("requestUri").IsNotNull();
            context.Argument("context").IsNotNullOrWhiteSpace();

            var potassiumClient = new PotassiumClient(idToken);
            // A non-success response throws RequestFailedException from PotassiumClient, so this
            // returns true or throws.
            return await potassiumClient.Send(requestUri, message, context, cancellationToken ?? default(CancellationToken)).ConfigureAwait(false);
        }

        public Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message)
        {
            return Request(idToken, requestUri, context, message, null);
        }

        public async Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken)
        {
            idToken.Argument("idToken").IsNotNullOrWhiteSpace();
            requestUri.Argument("requestUri").IsNotNull();
            context.Argument("context").IsNotNullOrWhiteSpace();

            var potassiumClient = new PotassiumClient(idToken);
            // May return null if the response body is not a DictionaryMessage.
            return await potassiumClient.Request(requestUri, message, context, cancellationToken ?? default(CancellationToken)).ConfigureAwait(false);
        }
    }
}
