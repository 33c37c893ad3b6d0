/*
 * Sealed device request for service definitions, identified by a service vehicle id and a person
 * id. Unlike DispatchPreferenceRequest, these properties are not obsolete, and here the
 * correlation id is required.
 */
using System;
namespace CalveTor.Neon.Common.Messages.Requests.Provider
{
    public sealed class ServiceDefinitionsRequest : DeviceOriginatingRequest
    {
        public ServiceDefinitionsRequest()
        {
        }

        public ServiceDefinitionsRequest(Guid serviceVehicleId, Guid personId,
            string deviceId, Guid correlationId)
            : base(deviceId, correlationId)
        {
            ServiceVehicleId = serviceVehicleId;
            PersonId = personId;
        }

        public Guid ServiceVehicleId { get; set; }
        public Guid PersonId { get; set; }
    }
}
