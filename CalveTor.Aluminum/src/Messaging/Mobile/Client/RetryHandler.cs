/*
 * Wraps an inner HTTP handler so a request is sent up to a set number of times, stopping at the
 * first success status; AzureServiceBusPortableRestClient builds it around an HttpClientHandler
 * with its retry count and timeout.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace CalveTor.Aluminum.Messaging.Mobile.Client
{
    internal class RetryHandler : DelegatingHandler
    {
        private TimeSpan _perRequestTimeout;
        private int _retryCount = 3;

        public RetryHandler(HttpMessageHandler innerHandler, int retryCount, TimeSpan perRequestTimeout) : base(innerHandler)
        {
            _retryCount = retryCount;
            _perRequestTimeout = perRequestTimeout;
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
			// One linked token, cancelled by the caller or once the timeout passes, covers every
			// attempt, so the timeout bounds all retries together rather than each one.
			var source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            source.CancelAfter(_perRequestTimeout);
            var token = source.Token;
            HttpResponseMessage response = null;

			// With retryCount 2, a failed first attempt is sent once more; if the last attempt
			// also fails, its response is returned as it is.
			for (var i = 0; i < _retryCount; i++)
            {
                response = await base.SendAsync(request, token);
				if (response.IsSuccessStatusCode)
				{
					break;
				}
			}

			// The response is null here only when retryCount is zero or negative, because the loop
			// then never sends.
			if (response == null)
			{
				throw new RequestFailedException(string.Format(CultureInfo.InvariantCulture, "Request failed with ErrorCode:{0}", string.Empty));
            }

            return response;
        }
	}
}
