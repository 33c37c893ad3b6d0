/*
 * Contract for the single call that fetches enabled Carbon workflows with an access token.
 */
using System.Threading.Tasks;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;

namespace CalveTor.Potassium.Services.Contracts
{
    public interface IGeneralMobileAppClient
    {
        Task<GetEnabledCarbonWorkflowsResponse> GetEnabledCarbonWorkflowsRequest(GetEnabledCarbonWorkflowsRequest request, string accessToken);
    }
}
