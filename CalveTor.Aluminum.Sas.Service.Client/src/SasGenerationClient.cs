/*
 * Requests shared access signature tokens for blob containers, blobs, Service Bus queues and event
 * hubs from a remote HTTP service. Each public method checks its arguments for null, rejects an
 * account or namespace address that begins with "http", builds a route under the base URI and
 * passes it to one private helper. The helper attaches a bearer token from the token provider,
 * posts an empty body and returns the response text with its double quotes removed, or throws when
 * the status is not a success. The only state is the two readonly fields set by the constructor.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using CalveTor.Beryllium.ArgumentValidation;

namespace CalveTor.Aluminum.Sas.Service.Client
{
    /// <inheritdoc />
    public class SasGenerationClient : ISasGenerationClient
    {
        /// <summary>
        /// Route segment placed between the base URI and the operation name in every request
        /// address.
        /// </summary>
        private const string ServicePath = "SasGeneration";
        private readonly Uri _baseUri;
        private readonly IIdentityTokenProvider _tokenProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="SasGenerationClient" /> class.
        /// </summary>
        /// <param name="baseUri">The base uri to send requests to.</param>
        /// <param name="tokenProvider">The token provider.</param>
        public SasGenerationClient(Uri baseUri, IIdentityTokenProvider tokenProvider)
        {
            _baseUri = baseUri;
            _tokenProvider = tokenProvider;
        }

        /// <inheritdoc />
        public async Task<string> GetBlobStoreContainerSasTokenAsync(
            string accountAddress,
            string blobContainerName,
            BlobStoreAccessRights accessRights)
        {
            Validate.Argument(accountAddress, nameof(accountAddress)).IsNotNull();
            Validate.Argument(blobContainerName, nameof(blobContainerName)).IsNotNull();
            ValidateAddress(accountAddress);

            // The access rights enum is written by its name. The parts are not URL-encoded, so a
            // container name containing "/" adds route segments.
            var fullAddress = $"{_baseUri}{ServicePath}/ProvisionBlobStoreContainerSasToken/{accountAddress}/{blobContainerName}/{accessRights}";

            return await MakeServiceRequest(fullAddress, new StringContent(string.Empty)).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<string> GetBlobStoreBlobSasTokenAsync(
            string accountAddress,
            string blobContainerName,
            string blobName,
            BlobStoreAccessRights accessRights)
        {
            Validate.Argument(accountAddress, nameof(accountAddress)).IsNotNull();
            Validate.Argument(blobContainerName, nameof(blobContainerName)).IsNotNull();
            Validate.Argument(blobName, nameof(blobName)).IsNotNull();
            ValidateAddress(accountAddress);

            var fullAddress = $"{_baseUri}{ServicePath}/ProvisionBlobStoreBlobSasToken/{accountAddress}/{blobContainerName}/{blobName}/{accessRights}";

            return await MakeServiceRequest(fullAddress, new StringContent(string.Empty)).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<string> GetServiceBusSasTokenAsync(
            string namespaceAddress,
            string queueName,
            ServiceBusAccessRights accessRights)
        {
            Validate.Argument(namespaceAddress, nameof(namespaceAddress)).IsNotNull();
            Validate.Argument(queueName, nameof(queueName)).IsNotNull();
            ValidateAddress(namespaceAddress);

            var fullAddress = $"{_baseUri}{ServicePath}/ProvisionServiceBusQueueSasToken/{namespaceAddress}/{queueName}/{accessRights}";

            return await MakeServiceRequest(fullAddress, new StringContent(string.Empty)).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<string> GetServiceBusEventHubSasTokenAsync(
            string namespaceAddress,
            string hubName)
        {
            Validate.Argument(namespaceAddress, nameof(namespaceAddress)).IsNotNull();
            Validate.Argument(hubName, nameof(hubName)).IsNotNull();
            ValidateAddress(namespaceAddress);

            var fullAddress = $"{_baseUri}{ServicePath}/ProvisionEventHubSasToken/{namespaceAddress}/{hubName}";

            return await MakeServiceRequest(fullAddress, new StringContent(string.Empty)).ConfigureAwait(false);
        }

        private static void ValidateAddress(string address)
        {
            if (address.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ArgumentException("Invalid Argument. The uri cannot start with http/s");
            }
        }

        private async Task<string> MakeServiceRequest(
            string fullAddress,
            StringContent stringContent)
        {
            // Because a new client is created for each call, the Authorization header set below
            // applies only to this one request.
            using (var httpClient = new HttpClient())
            {
                // A token is fetched synchronously for every request and is never cached here.
                var accessToken = _tokenProvider.GetIdentityToken();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var result = await httpClient.PostAsync(fullAddress, stringContent).ConfigureAwait(false);

                if (result.IsSuccessStatusCode)
                {
                    var response = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Strips every double quote, not just the outer pair, so a JSON string
                    // response "\"sv=...\"" becomes sv=....
                    return response.Replace("\"", "");
                }

                // Only the status code name goes into the message, as in "Request failed with code
                // : Unauthorized"; the response body is not read.
                throw new HttpRequestException(
                    string.Format(CultureInfo.InvariantCulture, "Request failed with code : {0}", result.StatusCode));
            }
        }
    }
}
