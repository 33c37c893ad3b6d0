/*
 * Posts a UTF-8 JSON payload to one event hub's messages endpoint over HTTPS. The Authorization
 * header carries the SAS token given at construction, and each send creates and disposes its own
 * HttpClient.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CalveTor.Aluminum.Sas
{
    /// <summary>
    /// Sends messages to an event hub over its REST interface, signed with a SAS token.
    /// </summary>
    public class EventHubSasClient
    {
        private readonly string _sasToken;
        private readonly string _serviceNamespace;
        private readonly string _hubName;

        public EventHubSasClient(string sasToken, string serviceNamespace, string hubName)
        {
            _sasToken = sasToken;
            _serviceNamespace = serviceNamespace;
            _hubName = hubName;
        }

        public async Task<HttpResponseMessage> SendMessageAsync(string payload)
        {
            using (var httpClient = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, $"https://{_serviceNamespace}.servicebus.windows.net/{_hubName}/messages")
                {
                    Content = new StringContent(payload, Encoding.UTF8, "application/json")
                };
                // The token is added as given, without the header parser checking its format.
                request.Headers.TryAddWithoutValidation("Authorization", _sasToken);
                return await httpClient.SendAsync(request).ConfigureAwait(false);
            }
        }
    }
}
