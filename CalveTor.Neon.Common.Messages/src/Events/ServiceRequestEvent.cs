/*
 * Abstract base that adds the service request id and device id to events. The parameterless
 * constructor leaves them at Guid.Empty and null, to be filled in later by assignment.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Events
{
    public abstract class ServiceRequestEvent : Event
    {
        protected ServiceRequestEvent()
        {
        }

        protected ServiceRequestEvent(Guid serviceRequestId, string deviceId, Guid correlationId)
            : base(correlationId)
        {
            ServiceRequestId = serviceRequestId;
            DeviceId = deviceId;
        }

        public Guid ServiceRequestId { get; set; }

        public string DeviceId { get; set; }
    }
}
