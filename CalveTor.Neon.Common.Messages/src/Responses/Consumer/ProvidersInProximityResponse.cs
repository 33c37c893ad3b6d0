/*
 * Sealed response returning provider locations for a service request. The providers array
 * reference is stored directly, so later changes to the caller's array show through. The type is
 * flagged obsolete with an error.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Responses.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public sealed class ProvidersInProximityResponse : ServiceRequestResponse
    {
        public ProvidersInProximityResponse()
        {
        }

        public ProvidersInProximityResponse(Guid serviceRequestId, ProviderLocationDto[] providers, Guid correlationId)
            : base(serviceRequestId, correlationId)
        {
            Providers = providers;
        }
        public ProviderLocationDto[] Providers { get; set; }
    }
}
