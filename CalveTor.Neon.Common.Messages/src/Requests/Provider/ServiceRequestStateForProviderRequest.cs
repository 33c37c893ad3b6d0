/*
 * Sealed provider-side request for a service request's state. It adds no members, so its type,
 * from which the hub method name is derived, is what sets it apart.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public sealed class ServiceRequestStateForProviderRequest : ServiceRequestRequest
    {
        public ServiceRequestStateForProviderRequest()
        {
        }

        public ServiceRequestStateForProviderRequest(Guid serviceRequestId, LocationDto currentLocation, string deviceId,
            Guid correlationId = default(Guid))
            : base(serviceRequestId, currentLocation, deviceId, correlationId)
        {
        }
    }
}
