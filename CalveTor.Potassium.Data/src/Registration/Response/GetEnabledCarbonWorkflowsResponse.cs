/*
 * Returns the enabled workflow nodes as a list, which is null unless the producer assigns one.
 */
using System.Collections.Generic;

namespace CalveTor.Potassium.Data.Registration.Response
{
    public class GetEnabledCarbonWorkflowsResponse : MobileAppplicationResponse
    {
        public List<EnabledCarbonWorkflowDto> EnabledCarbonWorkflows { get; set; }
    }
}
