/*
 * Sealed device request for dispatch preferences, keyed by the device-person link id. The older
 * constructor and its ServiceVehicleId and PersonId properties carry error-flagged Obsolete
 * attributes, so code can build this request only through the three-argument constructor. That
 * constructor puts the correlation id before the link id. There is no parameterless constructor.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public sealed class DispatchPreferenceRequest : DeviceOriginatingRequest
    {
        [Obsolete("2016 - Use ctor with PhysicalDevicePersonLinkId instead", true)]
        public DispatchPreferenceRequest(Guid serviceVehicleId, Guid personId, string deviceId, Guid correlationId)
            : base(deviceId, correlationId)
        {
            ServiceVehicleId = serviceVehicleId;
            PersonId = personId;
        }

        public DispatchPreferenceRequest(string deviceId, Guid correlationId, Guid physicalDevicePersonLinkId)
            : base(deviceId, correlationId)
        {
            PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
        }

        [Obsolete("2016 -Use PhysicalDevicePersonLinkId instead", true)]
        public Guid ServiceVehicleId { get; set; }

        [Obsolete("2016 -Use PhysicalDevicePersonLinkId instead", true)]
        public Guid PersonId { get; set; }

        public Guid PhysicalDevicePersonLinkId { get; set; }
    }
}
