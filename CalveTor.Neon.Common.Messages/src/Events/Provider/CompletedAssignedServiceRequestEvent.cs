/*
 * Sealed service-request event that carries only the request id, device id and correlation id. The
 * error-flagged Obsolete attribute makes any source reference to it a compile error.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    [Obsolete("2016 - Will be replaced by ProviderArrivedAtServiceRequestEvent and ProviderCompletedServiceRequestEvent.", true)]
    public sealed class CompletedAssignedServiceRequestEvent : ServiceRequestEvent
    {
        public CompletedAssignedServiceRequestEvent()
        {
        }

        public CompletedAssignedServiceRequestEvent(Guid serviceRequestId, string deviceId, Guid correlationId)
            : base(serviceRequestId, deviceId, correlationId)
        {
        }
    }
}
