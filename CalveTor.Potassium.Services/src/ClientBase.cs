/*
 * Base class for clients that POST a MobileAppplicationRequest as JSON to a route under a base URL
 * and read a typed reply. Each Post call creates and disposes its own HttpClient, so the base URL
 * is the only state kept between calls. Subclasses supply only the route and the response type.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

using CalveTor.Potassium.Data.Registration.Request;

namespace CalveTor.Potassium.Services
{
    public class ClientBase
    {
        protected readonly string BaseApiUrl;

        public ClientBase(string baseApiUrl)
        {
            BaseApiUrl = baseApiUrl;
        }

        protected async Task<T> Post<T>(MobileAppplicationRequest request, string route, string accessToken = null)
        {
            using (var httpClient = new HttpClient())
            {
                if (!string.IsNullOrWhiteSpace(accessToken))
                {
                    // Safe to set on default headers because this HttpClient lives only for this
                    // one request.
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                }
                var json = new StringContent(Serialize(request), Encoding.UTF8, "application/json");
                var result = await httpClient.PostAsync(BaseApiUrl + "/" + route, json).ConfigureAwait(false);
                if (!result.IsSuccessStatusCode)
                {
                    // Thrown before the body is read; the message carries the status code name.
                    throw new Exception($"Request failed with ErrorCode:{result.StatusCode}");
                }
                using (var stream = await result.Content.ReadAsStreamAsync())
                {
                    T response = Deserialize<T>(stream);
                    return response;
                }
            }
        }

        private string Serialize(MobileAppplicationRequest request)
        {
            using (var memoryStream = new MemoryStream())
            {
                var reader = new StreamReader(memoryStream);
                var ser = new DataContractJsonSerializer(request.GetType());
                ser.WriteObject(memoryStream, request);
                // Rewinds after writing; without it, ReadToEnd would return nothing.
                memoryStream.Position = 0;
                return reader.ReadToEnd();
            }
        }

        private static T Deserialize<T>(Stream content)
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            return (T)ser.ReadObject(content);
        }
    }
}
