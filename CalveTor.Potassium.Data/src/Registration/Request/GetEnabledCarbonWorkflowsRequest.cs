/*
 * Asks for the workflows enabled for the person given by PersonId, with the device and app taken
 * from the base request.
 */
using System;

namespace CalveTor.Potassium.Data.Registration.Request
{
    public class GetEnabledCarbonWorkflowsRequest : MobileAppplicationRequest
    {
        public GetEnabledCarbonWorkflowsRequest(string deviceId, MobileApplicationEnum mobileApplicationEnum, Guid personId)
            : base(deviceId, mobileApplicationEnum)
        {
            PersonId = personId;
        }

        public GetEnabledCarbonWorkflowsRequest()
        {
        }

        public Guid PersonId { get; set; }
    }
}
