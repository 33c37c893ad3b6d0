/*
 * Sealed response listing the available tracking services as key-value DTOs. The array reference
 * is stored as passed, not copied, and the error-flagged Obsolete attribute blocks any source
 * reference.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;
namespace CalveTor.Neon.Common.Messages.Responses.Consumer
{
    [Obsolete("JAN 2018 - Moved from Neon to Cerium", true)]
    public sealed class AvailableServicesResponse : Response
    {
        public AvailableServicesResponse()
        {
        }

        public AvailableServicesResponse(GuidKeyValueDto[] availableTrackingServices, Guid correlationId) : base(
            correlationId)
        {
            AvailableTrackingServices = availableTrackingServices;
        }

        public GuidKeyValueDto[] AvailableTrackingServices { get; set; }
    }
}
