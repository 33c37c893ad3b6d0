/*
 * Contract for Cerium calls: two sign-up steps that take only a request, and five policy and
 * assistance calls that also take an access token. CeriumClient implements it by posting each
 * request to its own route.
 */
using System.Threading.Tasks;
using Syretia.Cerium.Common.Messages.Requests;
using Syretia.Cerium.Common.Messages.Responses;

namespace CalveTor.Potassium.Services.Contracts
{
    public interface ICeriumClient
    {
        Task<RegistrationResponse> Register(RegistrationRequest request);
        Task<SubmitOtpVerificationResponse> SubmitOtpVerification(SubmitOtpVerificationRequest request);
        Task<GetPolicyInformationResponse> GetPolicyInformation(GetPolicyInformationRequest request, string accessToken);
        /// <summary>
        /// Takes the same request type as GetPolicyInformation but returns only the base response.
        /// </summary>
        Task<CeriumResponse> RequestPolicyPdf(GetPolicyInformationRequest request, string accessToken);
        Task<GetAssistanceResponse> RequestAssistance(GetAssistanceRequest request, string accessToken);
        Task<AssistanceRequestStateResponse> GetAssistanceRequestState(AssistanceRequestStateRequest request, string accessToken);
        Task<CancelAssistanceResponse> CancelAssistanceRequest(CancelAssistanceRequest request, string accessToken);
    }
}
