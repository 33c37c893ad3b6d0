/*
 * Validates the identity token, request URI and context, then sends or requests a
 * DictionaryMessage through a new PotassiumClient that uses the identity token as its bearer
 * credential. The short overloads pass a null cancellation token, which becomes the default token
 * that never cancels. Because a fresh client is built per call, the client's defaults always
 * apply: two attempts within 30 s.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Aluminum.Messaging.Messages;

namespace CalveTor.Carbon.Transfer.Client
{
    public class ServiceBusSender :IServiceBusSender
    {
        public Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message)
        {
            return this.Send(idToken, requestUri, context, message, null);
        }

        public async Task<bool> Send(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken)
        {
            // The message is not checked here. A null message fails later in PotassiumClient's
            // serializer.
            Validate.Argument(idToken).IsNotNullOrWhiteSpace()
                .AndArgument(requestUri).IsNotNull()
                .AndArgument(context).IsNotNullOrWhiteSpace();

            // A new client per call means SendTimeout and SendTimeoutRetryCount cannot be changed
            // through this class.
            var potassiumClient = new PotassiumClient(idToken);
            // GetValueOrDefault turns a null token into CancellationToken.None.
            return await potassiumClient.Send(requestUri, message, context, cancellationToken.GetValueOrDefault());
        }

        public Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message)
        {
            return this.Request(idToken, requestUri, context, message, null);
        }

        public async Task<DictionaryMessage> Request(string idToken, Uri requestUri, string context, DictionaryMessage message, CancellationToken? cancellationToken)
        {
            Validate.Argument(idToken).IsNotNullOrWhiteSpace()
                .AndArgument(requestUri).IsNotNull()
                .AndArgument(context).IsNotNullOrWhiteSpace();

            var potassiumClient = new PotassiumClient(idToken);
            // Same flow as Send, but returns the deserialized reply, which can be null if the body
            // does not deserialize as a DictionaryMessage.
            return await potassiumClient.Request(requestUri, message, context, cancellationToken.GetValueOrDefault());
        }
    }
}
