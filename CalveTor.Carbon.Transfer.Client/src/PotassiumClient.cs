/*
 * Posts a DictionaryMessage as UTF-8 JSON to a URI with a bearer token and a "Context" header.
 * Request deserializes the reply into a DictionaryMessage, and Send only confirms success. Each
 * call builds its own RetryHandler and HttpClient and disposes both when it finishes. The handler
 * repeats non-success responses up to SendTimeoutRetryCount attempts under one shared SendTimeout.
 * If the final response still fails, the caller raises RequestFailedException with its status
 * code.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Aluminum.Messaging.Mobile.Client;
using System.Threading;
using System.IO;

namespace CalveTor.Carbon.Transfer.Client
{
    public class PotassiumClient
    {
        /// <summary>
        /// Sent as the bearer credential on every HttpClient this instance creates. It is not
        /// validated.
        /// </summary>
        private string _token;

        /// <summary>
        /// Timespan count for the http client timeout.
        /// </summary>
        public TimeSpan SendTimeout { get; set; }

        /// <summary>
        /// Retry count on receiving client timeout exception.
        /// </summary>
        public int SendTimeoutRetryCount { get; set; }

        public PotassiumClient(string token)
        {
            _token = token;
            // 30000 ms is 30 s. The limit covers all attempts of one call together, not each
            // attempt.
            SendTimeout = TimeSpan.FromMilliseconds(30000);
            // With the default of 2, at most two sends are made in total: one first attempt and
            // one repeat.
            SendTimeoutRetryCount = 2;
        }

        /// <summary>
        /// Serializes the message, posts it and reads the reply. A non-success status from the last
        /// attempt throws, and a successful body is deserialized as DictionaryMessage.
        /// </summary>
        public async Task<DictionaryMessage> Request(Uri requestUri, DictionaryMessage message, string context, CancellationToken cancellationToken)
        {
            using (var httpdClientHandler = new RetryHandler(new HttpClientHandler(), SendTimeoutRetryCount, SendTimeout))
            {
                //Purposely instantiated thus because we want to set timeout on each request that we get.
                //since it's not a singleton instance, we mitigate socket exhaustion.
                using (var httpClient = GetHttpClientInstance(httpdClientHandler))
                {
                    StringContent content = new StringContent(Serialize(message), Encoding.UTF8, "application/json");
                    // The header goes on a client created for this call only, so it never
                    // accumulates across calls.
                    httpClient.DefaultRequestHeaders.Add("Context", context);
                    HttpResponseMessage responseMessage = await httpClient.PostAsync(requestUri, content, cancellationToken);

                    // This is the last attempt's response. For example, with a count of 2, a 500
                    // followed by a 503 reaches here and throws with ServiceUnavailable.
                    if (!responseMessage.IsSuccessStatusCode)
                    {
                        throw new RequestFailedException(String.Format("Request failed with ErrorCode:{0}", responseMessage.StatusCode));
                    }

                    // The reply stream is disposed once deserialization has read it.
                    using (Stream replyStream = await responseMessage.Content.ReadAsStreamAsync())
                    {
                        return Deserialize(replyStream);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same pipeline as Request but ignores the response body. It either returns true
        /// or throws, and never returns false.
        /// </summary>
        public async Task<bool> Send(Uri requestUri, DictionaryMessage message, string context, CancellationToken cancellationToken)
        {
            using (var httpdClientHandler = new RetryHandler(new HttpClientHandler(), SendTimeoutRetryCount, SendTimeout))
            {
                //Purposely instantiated thus because we want to set timeout on each request that we get.
                //since it's not a singleton instance, we mitigate socket exhaustion.
                using (var httpClient = GetHttpClientInstance(httpdClientHandler))
                {
                    StringContent content = new StringContent(Serialize(message), Encoding.UTF8, "application/json");
                    httpClient.DefaultRequestHeaders.Add("Context", context);
                    HttpResponseMessage httpResponse = await httpClient.PostAsync(requestUri, content, cancellationToken);

                    if (!httpResponse.IsSuccessStatusCode)
                    {
                        throw new RequestFailedException(String.Format("Request failed with ErrorCode:{0}", httpResponse.StatusCode));
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// The as cast yields null instead of throwing if the serializer returns something other
        /// than a DictionaryMessage.
        /// </summary>
        private static DictionaryMessage Deserialize(Stream content)
        {
            var serializer = new DataContractJsonSerializer(typeof(DictionaryMessage));
            return serializer.ReadObject(content) as DictionaryMessage;
        }

        /// <summary>
        /// A null message throws at GetType below, because nothing earlier checks it.
        /// </summary>
        private static string Serialize(DictionaryMessage message)
        {
            using (var memStream = new MemoryStream())
            {
                var reader = new StreamReader(memStream);

                // Uses the runtime type, so a derived message writes its own contract, while
                // Deserialize always reads the base DictionaryMessage.
                var serializer = new DataContractJsonSerializer(message.GetType());
                serializer.WriteObject(memStream, message);
                // Rewinds after writing. Without it, ReadToEnd would start at the end and return
                // an empty string.
                memStream.Position = 0;
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Each client gets the bearer header in its defaults, so every request it sends carries
        /// the token.
        /// </summary>
        private HttpClient GetHttpClientInstance(RetryHandler retryHandler)
        {
            return new HttpClient(retryHandler)
            {
                DefaultRequestHeaders =
                {
                    Authorization = new AuthenticationHeaderValue("Bearer", _token)
                }
            };
        }

        /// <summary>
        /// Retry Handler class to additionaly retry sending messages, in addition to associating a timeout on
        /// specific web requests.
        /// </summary>
        internal class RetryHandler : DelegatingHandler
        {
            /// <summary>
            /// Applied once through the linked source, so it bounds the whole loop, not each send.
            /// </summary>
            private readonly TimeSpan _perRequestTimeout;
            /// <summary>
            /// Total number of sends, not extra retries after the first.
            /// </summary>
            private readonly int _retryCount;

            public RetryHandler(HttpMessageHandler innerHandler, int retryCount, TimeSpan perRequestTimeout)
                : base(innerHandler)
            {
                _retryCount = retryCount;
                _perRequestTimeout = perRequestTimeout;
            }

            /// <summary>
            /// Sends the request up to _retryCount times and stops at the first success. It returns
            /// the last response received, success or not.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                //Create a compound token based on the provided token and a timeout token.
                var compoundToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                // The timer starts before the loop. If the first send takes 25 s of the 30 s
                // default, the second has only 5 s left, and cancellation then propagates as an
                // exception from base.SendAsync rather than as the RequestFailedException below.
                compoundToken.CancelAfter(_perRequestTimeout);

                HttpResponseMessage responseMessage = null;

                // A count of 0 skips the loop entirely, so no request is sent and the throw below
                // is reached.
                for (int retryAttempt = 0; retryAttempt < _retryCount; retryAttempt++)
                {
                    //Attempt to send the request
                    responseMessage = await base.SendAsync(request, compoundToken.Token);

                    //If we are successful, return directly.
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        // Non-success responses are repeated immediately with no delay. Exceptions
                        // from base.SendAsync are not caught, so they end the loop at once.
                        break;
                    }
                }

                // Non-null whenever at least one attempt returned, even with a failure status.
                // Only a zero retry count falls through to the throw.
                if (responseMessage != null)
                {
                    return responseMessage;
                }

                //Timeout/Retries exceeded.
                throw new RequestFailedException("Request failed: timeout or retries exceeded.");
            }
        }
    }
}
