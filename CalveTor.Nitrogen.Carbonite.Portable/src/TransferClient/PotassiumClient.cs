/*
 * Posts a DictionaryMessage as JSON with a bearer token and a Context header, and retries
 * unsuccessful responses. Each call to Request or Send builds a new RetryHandler and HttpClient
 * from the current SendTimeout and SendTimeoutRetryCount, so changing those properties only
 * affects later calls. Both methods throw RequestFailedException on a non-success status. Request
 * also reads the JSON response body back into a DictionaryMessage.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Aluminum.Messaging.Mobile.Client;

namespace CalveTor.Nitrogen.Carbonite.Portable.TransferClient
{
    public class PotassiumClient
    {
        /// <summary>
        /// Bearer token placed in the Authorization header of every HttpClient this instance
        /// creates.
        /// </summary>
        private string _token;

        public PotassiumClient(string token)
        {
            _token = token;
            // Defaults are 30 seconds shared by all attempts of one send and at most 2 attempts;
            // either can be changed before a call.
            SendTimeout = TimeSpan.FromMilliseconds(30000);
            SendTimeoutRetryCount = 2;
        }

        public TimeSpan SendTimeout { get; set; }
        public int SendTimeoutRetryCount { get; set; }

        public async Task<DictionaryMessage> Request(Uri requestUri, DictionaryMessage message, string context, CancellationToken cancellationToken = default)
        {
            using (var retryHandler = new RetryHandler(new HttpClientHandler(), SendTimeoutRetryCount, SendTimeout))
            using (var httpClient = GetHttpClientInstance(retryHandler))
            {
                var content = new StringContent(Serialize(message), Encoding.UTF8, "application/json");
                // The header is added only once because the HttpClient is new for this call and
                // disposed after it.
                httpClient.DefaultRequestHeaders.Add("Context", context);

                var responseMessage = await httpClient.PostAsync(requestUri, content, cancellationToken).ConfigureAwait(false);

                // When every attempt fails, this sees the last attempt's response, because
                // RetryHandler returns a non-success response rather than throwing.
                if (!responseMessage.IsSuccessStatusCode)
                    throw new RequestFailedException(string.Format("Request failed with ErrorCode:{0}", responseMessage.StatusCode));

                using (var responseStream = await responseMessage.Content.ReadAsStreamAsync())
                {
                    // Yields null when the body deserializes to something that is not a
                    // DictionaryMessage.
                    return Deserialize(responseStream);
                }
            }
        }

        public async Task<bool> Send(Uri requestUri, DictionaryMessage message, string context, CancellationToken cancellationToken)
        {
            using (var retryHandler = new RetryHandler(new HttpClientHandler(), SendTimeoutRetryCount, SendTimeout))
            using (var httpClient = GetHttpClientInstance(retryHandler))
            {
                var content = new StringContent(Serialize(message), Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Add("Context", context);
                var responseMessage = await httpClient.PostAsync(requestUri, content, cancellationToken).ConfigureAwait(false);

                if (!responseMessage.IsSuccessStatusCode)
                    throw new RequestFailedException(string.Format("Request failed with ErrorCode:{0}", responseMessage.StatusCode));

                // Never returns false; any failure surfaces as an exception instead.
                return true;
            }
        }

        /// <summary>
        /// Gets the <see cref="HttpClient"/>
        /// </summary>
        /// <param name="retryHandler">the <see cref="RetryHandler"/></param>
        /// <returns>the new instance of <see cref="HttpClient"/></returns>
        private HttpClient GetHttpClientInstance(RetryHandler retryHandler)
        {
            return new HttpClient(retryHandler)
            {
                DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", _token) }
            };
        }

        /// <summary>
        /// Resends the same request until it gets a success status or reaches the attempt limit,
        /// all under one linked cancellation token.
        /// </summary>
        internal class RetryHandler : DelegatingHandler
        {
            private readonly int _retryCount;
            private readonly TimeSpan _perRequestTimeout;

            public RetryHandler(HttpMessageHandler innerHandler, int retryCount, TimeSpan perRequestTimeout)
                : base(innerHandler)
            {
                _retryCount = retryCount;
                _perRequestTimeout = perRequestTimeout;
            }

            protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                // One timeout covers the whole loop, not each attempt. With 30 s and 2 attempts,
                // if the first attempt takes 25 s the second has 5 s left before cancellation.
                // Cancelling the caller's token also cancels through the link.
                cancellationTokenSource.CancelAfter(_perRequestTimeout);
                cancellationToken = cancellationTokenSource.Token;
                HttpResponseMessage response = null;
                // The count is total attempts, not retries, so 2 means at most two sends. A count
                // of zero or less skips the loop, leaves response null and reaches the throw below
                // with an empty error code.
                for (int i = 0; i < _retryCount; i++)
                {
                    response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) break;
                }

                if (response != null)
                    return response;

                throw new RequestFailedException(string.Format("Request failed with ErrorCode:{0}", string.Empty));
            }
        }

        private static DictionaryMessage Deserialize(Stream content)
        {
            var ser = new DataContractJsonSerializer(typeof(DictionaryMessage));
            return ser.ReadObject(content) as DictionaryMessage;
        }

        private static string Serialize(DictionaryMessage message)
        {
            using (var ms = new MemoryStream())
            {
                var reader = new StreamReader(ms);
                var ser = new DataContractJsonSerializer(message.GetType());

                ser.WriteObject(ms, message);
                // Rewind so the reader starts at the beginning of the JSON just written; otherwise
                // ReadToEnd would return an empty string.
                ms.Position = 0;
                return reader.ReadToEnd();
            }
        }        
    }
}
