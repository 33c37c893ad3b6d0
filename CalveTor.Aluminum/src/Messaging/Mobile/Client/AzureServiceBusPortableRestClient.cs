using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Aluminum.Messaging.Mobile.Client
{
	/// <summary>
	/// Client used to communicate with Azure Servicebus Rest Api
	/// </summary>
	public class AzureServiceBusPortableRestClient
	{
		/// <summary>
		/// The timeout for the http client
		/// </summary>
		public TimeSpan SendTimeout
		{
			// Only settable from outside; read solely when building the HttpClient for each send.
			private get;
			set;
		}

		/// <summary>
		/// Gets or sets the send timeout retry count.
		/// </summary>
		/// <value>The send timeout retry count.</value>
		public int SendTimeoutRetryCount
		{
			private get;
			set;
		}

		private string _sasToken;
		private string _queueName;
		private string _baseAddress;
		/// <summary>
		/// Initializes a new instance of the <see cref="AzureServiceBusPortableRestClient"/> class.
		/// </summary>
		/// <param name="baseAddress">The base address.</param>
		/// <param name="queueName">Name of the queue.</param>
		/// <param name="sasToken">The sas token.</param>
		public AzureServiceBusPortableRestClient(string baseAddress, string queueName, string sasToken)
		{
			Validate.Argument(baseAddress, "baseAddress").IsNotNull();
			Validate.Argument(queueName, "queueName").IsNotNull();
			Validate.Argument(sasToken, "sasToken").IsNotNull();

            _sasToken = sasToken;
			_queueName = queueName;
			_baseAddress = baseAddress;
			// Defaults: a 10000 ms budget and 2 attempts, handed to RetryHandler on every send.
			SendTimeout = TimeSpan.FromMilliseconds(10000);
			SendTimeoutRetryCount = 2;
		}

		/// <summary>
		/// Sends the specified message name.
		/// </summary>
		/// <param name="messageName">Name of the message.</param>
		/// <param name="message">The message.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns></returns>
		public async Task<bool> Send(string messageName, DictionaryMessage message, CancellationToken cancellationToken)
		{
            // A new id per call means each retry inside RetryHandler reuses the same id, while
            // separate Send calls never share one.
            var messageId = Guid.NewGuid();
            var resourceName = string.Format(CultureInfo.InvariantCulture, "{0}.request", _queueName);
			var requestUri = string.Format(CultureInfo.InvariantCulture, "https://{0}/{1}/messages", _baseAddress, resourceName);

			// A new HttpClient and handler chain is built per send, so the headers added below
			// apply only to this request and are disposed with it.
			using (var httpClient = GetHttpClientInstance(SendTimeoutRetryCount, SendTimeout))
			{
                httpClient.DefaultRequestHeaders.Add("MessageName", messageName);
                // The id is wrapped in braces inside the JSON string, e.g. "{ \"MessageId\":
                // \"{guid}\"}".
                httpClient.DefaultRequestHeaders.Add("BrokerProperties", "{ \"MessageId\": \"{" + messageId.ToString() + "}\"}");
                var content = new StringContent(Serialize(message), Encoding.UTF8, "text/plain");
                var response = await httpClient.PostAsync(requestUri, content, cancellationToken);
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                // Reached only after RetryHandler has returned a non-success response.
                throw new RequestFailedException(string.Format(CultureInfo.InvariantCulture, "Request failed with ErrorCode:{0}", response.StatusCode));
			}
		}

		private string Serialize(DictionaryMessage message)
		{
			return JsonSerializationHelper.SerializeObject(message);
		}

        private HttpClient GetHttpClientInstance(int retryCount, TimeSpan timeout)
        {
            var client = new HttpClient(new RetryHandler(new HttpClientHandler(), retryCount, timeout));
            // The token is parsed as a full Authorization header value, so it must include its
            // scheme; Parse throws on a malformed value.
            client.DefaultRequestHeaders.Authorization = AuthenticationHeaderValue.Parse(_sasToken);
            return client;
        }
	}
}
