/*
 * Abstract base for requests about one service request, adding its id and the caller's current
 * location to the device id. The correlation id is optional and falls back to Guid.Empty before it
 * reaches the base.
 */
using System;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Requests
{
    public abstract class ServiceRequestRequest : DeviceOriginatingRequest
    {
        public ServiceRequestRequest()
        {
        }

        public ServiceRequestRequest(Guid serviceRequestId, LocationDto currentLocation, string deviceId,
            Guid correlationId = default(Guid))
            : base(deviceId, correlationId)
        {
            ServiceRequestId = serviceRequestId;
            CurrentLocation = currentLocation;
        }

        public Guid ServiceRequestId { get; set; }

        public LocationDto CurrentLocation { get; set; }
    }
}
