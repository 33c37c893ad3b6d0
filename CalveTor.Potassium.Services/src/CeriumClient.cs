/*
 * Sends requests to a Cerium service as JSON POSTs and reads each JSON reply back into a typed
 * response object. Each public method picks a route under "cerium/" and a response type, then
 * hands off to Post. Post serializes the request, adds a bearer token if one is given, checks the
 * status code and deserializes the body. One HttpClient is created in the constructor, shared by
 * every call, and released by Dispose. Register and SubmitOtpVerification send no token; the other
 * five calls pass one through.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Syretia.Cerium.Common.Messages.Requests;
using Syretia.Cerium.Common.Messages.Responses;
using CalveTor.Potassium.Services.Contracts;

namespace CalveTor.Potassium.Services
{
    public class CeriumClient : ICeriumClient, IDisposable
    {
        /// <summary>
        /// Joined to each route with a single "/" and no trimming, so base "X" and route
        /// "cerium/register" give "X/cerium/register".
        /// </summary>
        protected readonly string BaseApiUrl;
        /// <summary>
        /// Created once and reused for every request, so per-request settings go on the
        /// HttpRequestMessage rather than on shared default headers.
        /// </summary>
        private readonly HttpClient _httpClient;

        public CeriumClient(string baseApiUrl)
        {
            BaseApiUrl = baseApiUrl;
            _httpClient = new HttpClient();
        }

        /// <summary>
        /// Returns the body deserialized as T. On a non-success status it throws a plain Exception
        /// and never reads the body.
        /// </summary>
        protected async Task<T> Post<T>(CeriumRequest request, string route, string accessToken = null)
        {
            // The bearer header is set only when a non-blank token is passed, on this one request.
            var message = new HttpRequestMessage(HttpMethod.Post, BaseApiUrl + "/" + route)
            {
                Content = new StringContent(Serialize(request), Encoding.UTF8, "application/json")
            };
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            }
            // ConfigureAwait(false) lets the rest of Post resume without the caller's
            // synchronization context.
            var result = await _httpClient.SendAsync(message).ConfigureAwait(false);
            if (!result.IsSuccessStatusCode)
            {
                // The message carries the HttpStatusCode name, so a 404 reads "Request failed with
                // ErrorCode:NotFound".
                throw new Exception($"Request failed with ErrorCode:{result.StatusCode}");
            }
            using (var stream = await result.Content.ReadAsStreamAsync())
            {
                var response = Deserialize<T>(stream);
                return response;
            }
        }

        /// <summary>
        /// Uses the request's runtime type rather than CeriumRequest, so fields of the derived
        /// request class are written too. The serializer writes UTF-8, which matches the
        /// StreamReader's default encoding.
        /// </summary>
        private string Serialize(CeriumRequest request)
        {
            using (var memoryStream = new MemoryStream())
            {
                var reader = new StreamReader(memoryStream);
                var ser = new DataContractJsonSerializer(request.GetType());
                ser.WriteObject(memoryStream, request);
                // The write leaves the position at the end. Without this rewind, ReadToEnd would
                // return an empty string.
                memoryStream.Position = 0;
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Reads the whole stream as one JSON value of type T; the cast holds because the
        /// serializer is built for typeof(T).
        /// </summary>
        private static T Deserialize<T>(Stream content)
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            return (T)ser.ReadObject(content);
        }

        public Task<RegistrationResponse> Register(RegistrationRequest request)
        {
            return Post<RegistrationResponse>(request, "cerium/register");
        }

        public Task<SubmitOtpVerificationResponse> SubmitOtpVerification(SubmitOtpVerificationRequest request)
        {
            return Post<SubmitOtpVerificationResponse>(request, "cerium/submitOtpVerification");
        }

        public Task<GetPolicyInformationResponse> GetPolicyInformation(GetPolicyInformationRequest request, string accessToken)
        {
            return Post<GetPolicyInformationResponse>(request, "cerium/getPolicyInformation", accessToken);
        }

        /// <summary>
        /// Sends the same request type as GetPolicyInformation but reads the reply only as the base
        /// CeriumResponse.
        /// </summary>
        public Task<CeriumResponse> RequestPolicyPdf(GetPolicyInformationRequest request, string accessToken)
        {
            return Post<CeriumResponse>(request, "cerium/requestPolicyPdf", accessToken);
        }

        public Task<GetAssistanceResponse> RequestAssistance(GetAssistanceRequest request, string accessToken)
        {
            return Post<GetAssistanceResponse>(request, "cerium/requestAssistance", accessToken);
        }

        public Task<AssistanceRequestStateResponse> GetAssistanceRequestState(AssistanceRequestStateRequest request, string accessToken)
        {
            return Post<AssistanceRequestStateResponse>(request, "cerium/getAssistanceRequestState", accessToken);
        }

        public Task<CancelAssistanceResponse> CancelAssistanceRequest(CancelAssistanceRequest request, string accessToken)
        {
            return Post<CancelAssistanceResponse>(request, "cerium/cancelAssistanceRequest", accessToken);
        }

        public void Dispose()
        {
            _httpClient?.Dispose();
        }
    }
}
