/*
 * Event acknowledging device telemetry: it echoes the device id, the tow operator status and the
 * time the device sent. It derives from Event directly, so unlike service-request events it has no
 * ServiceRequestId.
 */
using System;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages.Events.Provider
{
    public class NotifyTelemetryProcessedByServerEvent : Event
    {
        public NotifyTelemetryProcessedByServerEvent(string deviceId, TowOperatorStatus operatorStatus, DateTime utcDateTimeSentByDevice, Guid correlationId) : base(correlationId)
        {
            DeviceId = deviceId;
            OperatorStatus = operatorStatus;
            UtcDateTimeSentByDevice = utcDateTimeSentByDevice;
        }

        public string DeviceId { get; set; }

        public TowOperatorStatus OperatorStatus { get; set; }

        public DateTime UtcDateTimeSentByDevice { get; set; }
    }
}
