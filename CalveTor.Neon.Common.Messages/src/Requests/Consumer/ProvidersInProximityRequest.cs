/*
 * Sealed request that names a service type alongside a service request's id and current location,
 * for a providers-in-proximity query. The correlation id is optional and defaults to Guid.Empty.
 * Referencing the class in source is a compile error.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Requests.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public sealed class ProvidersInProximityRequest : ServiceRequestRequest
    {
        public ProvidersInProximityRequest()
        {
        }

        public ProvidersInProximityRequest(Guid serviceTypeId, Guid serviceRequestId, LocationDto currentLocation,
            string deviceId, Guid correlationId=default(Guid))
            : base(serviceRequestId, currentLocation, deviceId, correlationId)
        {
            ServiceTypeId = serviceTypeId;
        }

        public Guid ServiceTypeId { get; set; }
    }
}
