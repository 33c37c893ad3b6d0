/*
 * Consumer-side request for a service request's state. It adds nothing to the id, location and
 * device fields of ServiceRequestRequest. Unlike its provider counterpart it is not sealed, and
 * its Obsolete error flag blocks source use.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Requests.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public class ServiceRequestStateForConsumerRequest : ServiceRequestRequest
    {
        public ServiceRequestStateForConsumerRequest()
        {
        }

        public ServiceRequestStateForConsumerRequest(Guid serviceRequestId, LocationDto currentLocation, string deviceId,
            Guid correlationId = default(Guid))
            : base(serviceRequestId, currentLocation, deviceId, correlationId)
        {
        }
    }
}
