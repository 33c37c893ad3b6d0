/*
 * Implements IGeneralMobileAppClient on ClientBase by mapping its one call to a route under
 * "generalMobileApp/".
 */
using System.Threading.Tasks;
using CalveTor.Potassium.Data.Registration.Request;
using CalveTor.Potassium.Data.Registration.Response;
using CalveTor.Potassium.Services.Contracts;

namespace CalveTor.Potassium.Services
{
    public class GeneralMobileAppClient : ClientBase, IGeneralMobileAppClient
    {
        public GeneralMobileAppClient(string baseApiUrl) : base(baseApiUrl)
        {
        }

        public Task<GetEnabledCarbonWorkflowsResponse> GetEnabledCarbonWorkflowsRequest(GetEnabledCarbonWorkflowsRequest request, string accessToken)
        {
            // A blank or null token is allowed; ClientBase then sends the request without an
            // Authorization header.
            return Post<GetEnabledCarbonWorkflowsResponse>(request, "generalMobileApp/getEnabledCarbonWorkflowsRequest", accessToken);
        }
    }
}
